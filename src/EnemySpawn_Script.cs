using UnityEngine;

public class EnemySpawn_Script : MonoBehaviour {

	private float radius = 500.0f;
	private float time = 15.0f;
	private int numEnemies = 1;
	private int currentLev = 1;
	private float spawnTimer;
	private int difficulty;
	private int enemyTypeUpperBound = 1;

    public GameObject enemyJeep;
    public GameObject enemyTank;
    public GameObject enemyHelicopter;

    /* Use this for initialization */
    void Start () {
		
	}
	
	/* Update is called once per frame */
	void Update () {
		GameObject main = GameObject.Find("Main Camera");
		currentLev = main.GetComponent<Main_Script>().getLevel();
		difficulty = main.GetComponent<Main_Script>().getDifficulty();
		if (!main.GetComponent<Main_Script>().getMenuActive() && !main.GetComponent<Main_Script>().getGamePaused()){
            time = time + Time.deltaTime;
            // Waves are 20 seconds apart. time starts at 15, so the first wave comes about 5
            // seconds in, but resets set it to 0 and later waves take the full 20.
            spawnTimer = Mathf.Floor(time);

            if (spawnTimer >= 20)
            {
                SpawnEnemies();
                resetTimers();
            }
        }
	}

    /* Spawn x amount of enemies around the perimeter of the playfield */
    void SpawnEnemies()
    {
        // The wave size equals the level number, capped at 6 enemies.
        if (currentLev < 6 )
        {
            numEnemies = currentLev;
        }
        else
        {
            numEnemies = 6;
        }

        // A roll below 4 gives a jeep, 4 to 9 a tank and 10 or more a helicopter. For example,
        // difficulty 1 at level 3 gives a bound of 6, so only jeeps and tanks appear. Difficulty 0
        // at level 1 gives a bound of 1, so only jeeps.
        enemyTypeUpperBound = (difficulty + 1) * currentLev;
        for (int i = 0; i < numEnemies; i++)
        {
            // Enemies are spaced evenly on a 500 unit circle around the world origin. With 4
            // enemies they sit at 0, 90, 180 and 270 degrees.
            float angle = i * Mathf.PI * 2f / numEnemies;
            Vector3 pos = new Vector3(Mathf.Cos(angle), 0, Mathf.Sin(angle)) * radius;
            int enemyType = Random.Range(0, enemyTypeUpperBound);
            if(enemyType < 4)
            {
                Instantiate(enemyJeep, pos, Quaternion.identity);
            }
            else if(enemyType >= 4 && enemyType < 10)
            {
                Instantiate(enemyTank, pos, Quaternion.identity);
            }
            else
            {
                Instantiate(enemyHelicopter, pos, Quaternion.identity);
            }
            
        }
    }

    /* Reset timer to track enemy spawns */
    void resetTimers()
    {
        time = 0;
        spawnTimer = 0;
    }

    /* Reset variables to track new enemy spawn */
    public void resetEnemySpawn()
    {
        time = 0;
        spawnTimer = 0;
        numEnemies = 1;
        currentLev = 1;
    }

    /* Destroy any enemy that's left when a new level loads */
    public void destroyEnemies()
    {
        /* Finds all objects with tag Enemy and checks if they're a tank, jeep, or helicopter and destroys them*/
        GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
        foreach (GameObject enemy in enemies)
        {
            // Matching relies on the Unity clone name, so enemies tagged Enemy with any other name
            // are left in place.
            switch(enemy.name)
            {
                case "EnemyJeep(Clone)":
                    enemy.GetComponent<EnemyJeep_Script>().DestroySelf();
                    break;
                case "EnemyTank(Clone)":
                    enemy.GetComponent<EnemyTank_Script>().DestroySelf();
                    break;
                case "EnemyHelicopter(Clone)":
                    enemy.GetComponent<EnemyHelicopter_Script>().DestroySelf();
                    break;
            }
        }
        
    }
}
