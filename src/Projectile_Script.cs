/*
 * Moves a fired shell, missile or bullet straight ahead and damages an enemy or player tank it
 * touches, unless that kind of tank fired it. The firer sets the type and origin right after
 * instantiation. Start then turns the type into a damage value, Update moves the projectile and
 * times it out, and KillSelf removes it, adding an explosion for the heavier rounds.
 */
using UnityEngine;

public class Projectile_Script : MonoBehaviour
{
    public string firedFrom = string.Empty;
    public string typeOfProjectile = string.Empty;
    public GameObject explosionPS;
    public AudioSource explosion;

    /// <summary>
    /// Frames counted while unpaused; after 100 the projectile removes itself.
    /// </summary>
    private int deathTimer = 0;
    private float damageToDo;

    // Use this for initialization
    void Start()
    {
        // Damage by type: Shell 10, Missile 20, Bullet 2. Any other type leaves damageToDo at 0.
        switch (typeOfProjectile)
        {
            case "Shell":
                damageToDo = 10.0f;
                break;
            case "Missile":
                damageToDo = 20.0f;
                break;
            case "Bullet":
                damageToDo = 2.0f;
                break;
        }
    }

    // Update is called once per frame
    void Update()
    {
		GameObject gameController = GameObject.Find("Main Camera");
		
        if (Time.timeScale > 0)
        {
            // Moves 4 units per frame along its own forward axis, so it travels about 400 units
            // before the 100-frame timer ends it.
            transform.Translate(0, 0, 4);
            deathTimer++;
            if (deathTimer > 100)
            {
                KillSelf();
            }
        }
		explosion.volume = gameController.GetComponent<Main_Script>().getSoundVolumne();
    }

    void OnTriggerEnter(Collider collision)
    {
        /*
        COLLISION OUTCOMES:
            Tanks -> Damage tank
        */
        if (collision.transform.name == "EnemyTank(Clone)" && firedFrom != "EnemyTank")
        {
            // Destroy is deferred, so damageToDo is still valid for the DoDamage call that follows
            // KillSelf.
            KillSelf();
            
            collision.gameObject.GetComponent<EnemyTank_Script>().DoDamage(damageToDo);
        }
        if (collision.transform.name == "EnemyJeep(Clone)" && firedFrom != "EnemyJeep")
        {
            KillSelf();
            collision.gameObject.GetComponent<EnemyJeep_Script>().DoDamage(damageToDo);
        }
        if (collision.transform.name == "EnemyHelicopter(Clone)" && firedFrom != "EnemyHelicopter")
        {
            KillSelf();
            collision.gameObject.GetComponent<EnemyHelicopter_Script>().DoDamage(damageToDo); 
        }
        if (collision.transform.name == "PlayerTank(Clone)" && firedFrom != "Player")
        {
            KillSelf();
            collision.gameObject.GetComponent<Player_Script>().DoDamage(damageToDo);
        }
    }

    public void KillSelf()
    {
        // Only shells and missiles leave an explosion effect and sound; bullets just disappear.
        if (typeOfProjectile == "Shell" || typeOfProjectile == "Missile") {   
			Instantiate(explosionPS, transform.position, transform.rotation);
			explosion.Play();
		}
        Destroy(transform.gameObject);
    }

    public string getFiredFrom()
    {
        return firedFrom;
    }

    public string getTypeOfProjectile()
    {
        return typeOfProjectile;
    }

    public void setFiredFrom(string firedFrom)
    {
        this.firedFrom = firedFrom;
    }

    public void setTypeOfProjectile(string typeOfProjectile)
    {
        this.typeOfProjectile = typeOfProjectile;
    }
}
