/*
 * Runs one enemy jeep each frame: it keeps a floating health bar above itself, aims its turret at
 * the player tank and steers toward it. Within 50 units it circles the player and fires a bullet
 * every 20 frames. When health from DoDamage reaches zero, KillSelf scores through Main_Script and
 * leaves drops.
 */
using UnityEngine;

public class EnemyJeep_Script : MonoBehaviour {

	private float distFromPlayer;
    private GameObject player;
	private int fireTimer =0;
	private float health = 10;
    private GameObject healthBar;
	private int pointValue = 5;

    public GameObject turret;
    public GameObject bulletPrefab;
    public GameObject healthBarPrefab;
    public GameObject moneyPrefab;
    public GameObject healthPrefab;
    public AudioSource fire_01;

	/* Use this for initialization */
	void Start () {
        healthBar = Instantiate(healthBarPrefab, transform.position, transform.rotation) as GameObject;
	}
	
	/* Update is called once per frame */
	void Update () {
        GameObject main = GameObject.Find("Main Camera");
        
        fire_01.volume = main.GetComponent<Main_Script>().getSoundVolumne();
        // The counter counts frames, not seconds, and keeps counting out of range, so a shot can
        // come as soon as the jeep closes in.
        fireTimer = fireTimer + 1;
		player = GameObject.Find("PlayerTank(Clone)");

        healthBar.transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z + 15);
        // Width is health times 8, so full health of 10 gives 80.
        healthBar.transform.localScale = new Vector3(health / 0.125f, healthBar.transform.localScale.y, healthBar.transform.localScale.z);

		if(player != null && Time.timeScale > 0)
        {
			distFromPlayer = Mathf.Sqrt (Mathf.Pow ((player.transform.position.x - transform.position.x), 2) + Mathf.Pow ((player.transform.position.z - transform.position.z), 2));
			// The turret turns 8% of the remaining angle each frame, whatever the frame time.
			turret.transform.rotation = Quaternion.Slerp(turret.transform.rotation, Quaternion.LookRotation (player.transform.position - transform.position), .08f);
		   
			if (distFromPlayer <= 50) {
				Vector3 perpDir = transform.position - player.transform.position;
				// Crossing the vector from the player with world up gives a horizontal direction
				// at right angles to the line to the player, so steering toward it makes the jeep
				// circle the player at one unit per frame.
				perpDir = Vector3.Cross (perpDir, new Vector3 (0, 1, 0));
				transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation (perpDir), .04f);

				transform.Translate(0,0,1f);

				if (fireTimer >= 20) {
					FireProjectile ();
					fireTimer = 0;
				}
			} else {
				transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(player.transform.position - transform.position), .04f);
				transform.Translate(0,0,1f);


			}
		}

        if(health <= 0)
        {
            KillSelf();
        }
	}

    /* Destroys the jeep and the healthbar*/
    public void KillSelf()
    {
        Destroy(healthBar);
        // Destruction is deferred to the end of the frame, so the drops below can still read the
        // jeep's position.
        Destroy(this.gameObject);

        /* Add to the player's score */
        GameObject main = GameObject.Find("Main Camera");
        main.GetComponent<Main_Script>().create3DText("Jeep Killed");
        main.GetComponent<Main_Script>().addPoints(pointValue);

        /* Leave some money behind */
        Instantiate(moneyPrefab, transform.position, new Quaternion(0, 0, 0, 0));

        /* 1 in 10 chance to leave behind an extra life */
        int upgradeChance = Random.Range(1, 11);
        // The values run from 1 to 10, so the extra life drops one time in ten.
        if (upgradeChance == 1)
        {
            Instantiate(healthPrefab, new Vector3(transform.position.x, transform.position.y, transform.position.z + 5), new Quaternion(0, 0, 0, 0));
        }
    }

    /* Destroy the main object and the healthbar with no leftovers */
    public void DestroySelf()
    {
        // Unlike KillSelf, this gives no points and leaves nothing behind.
        Destroy(this.gameObject);
        Destroy(healthBar);
    }

    /* Fires a projectile from turret spawn */
    public void FireProjectile(){
        GameObject projectileClone = Instantiate(bulletPrefab, turret.transform.position, turret.transform.rotation) as GameObject;
        projectileClone.GetComponent<Projectile_Script>().setFiredFrom("EnemyJeep");
        projectileClone.GetComponent<Projectile_Script>().setTypeOfProjectile("Bullet");
        fire_01.Play();
    }

    /* Called whenever the character is damaged */
    public void DoDamage (float damage)
    {
        health = health - damage;
    }
}
