/*
 * Runs one enemy helicopter each frame: it spins the rotor, keeps a floating health bar over
 * itself, turns toward the player tank, and picks a speed and a weapon from how far away the tank
 * is. Close in it fires bullets, and farther out it fires missiles from alternating launchers.
 * Callers lower health through DoDamage, and the next Update then calls KillSelf, which scores
 * through Main_Script and leaves drops, while DestroySelf removes the helicopter with no reward.
 */
using UnityEngine;

public class EnemyHelicopter_Script : MonoBehaviour {

	private float health = 60.0f;
	private GameObject player;
	private float distFromPlayer;
	private float rotorSpeed = 1000.0f;
	private float speed=0.0f;
	private bool rightMissile = true;
	private int pointValue = 15;
	private float timer = 0.0f;
	private float time = 0.0f;
    private GameObject healthBar;

    public GameObject rotorBlades;
    public GameObject projectile;
    public GameObject bulletPrefab;
    public Transform missileSpawnR;
    public Transform missileSpawnL;
    public Transform bulletSpawn;
    public GameObject healthBarPrefab;
    public GameObject moneyPrefab;
    public GameObject healthPrefab;
    public AudioSource fire_01;
    public AudioSource fire_02;
    /* Start is called once before the first execution of Update after the MonoBehaviour is created */
    void Start () {
        // The bar is a separate object, not a child, so Update must move it every frame and both
        // KillSelf and DestroySelf destroy it too.
        healthBar = Instantiate(healthBarPrefab, transform.position, transform.rotation) as GameObject;
	}
	
	/* Update is called once per frame */
	void Update () {
        GameObject main = GameObject.Find("Main Camera");

        fire_01.volume = main.GetComponent<Main_Script>().getSoundVolumne();
        fire_02.volume = main.GetComponent<Main_Script>().getSoundVolumne();
        rotorBlades.transform.Rotate(Vector3.up * Time.deltaTime * rotorSpeed);

        healthBar.transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z + 15);
        // Width is health times 8, so full health of 60 gives 480, and the bar shrinks as DoDamage
        // lowers health.
        healthBar.transform.localScale = new Vector3(health / 0.125f, healthBar.transform.localScale.y, healthBar.transform.localScale.z);
        player = GameObject.Find("PlayerTank(Clone)");
        
        if (player != null && Time.timeScale > 0)
        {
            // Distance is measured in the XZ plane only, so the helicopter's height does not count
            // toward the range bands below.
            distFromPlayer = Mathf.Sqrt(Mathf.Pow((player.transform.position.x - transform.position.x), 2) + Mathf.Pow((player.transform.position.z - transform.position.z), 2));
            timer = timer + Time.deltaTime;
            time = Mathf.Floor(timer);
            // Slerp clamps its fraction at 1, so after 50 seconds of game time the helicopter
            // faces the player at once each frame instead of turning gradually.
            transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(player.transform.position - transform.position), Time.time * 0.02f);

            // Beyond 60 speed rises by 0.05 per frame, within 50 it falls and goes negative to
            // about -0.7 so the helicopter backs off, and otherwise it decays by 20% per frame;
            // beyond 60 at the cap the decay branch runs, so 0.9 drops to 0.72 and climbs back.
            if (distFromPlayer > 60 && speed < 0.9f)
            {
                speed = speed + 0.05f;
            }
            else if (distFromPlayer <= 50 && speed > -0.7f)
            {
                speed = speed - 0.05f;
            }
            else
            {
                speed = speed * 0.8f;
            }

            // Time is floored, so both branches wait a full second between shots; the timer keeps
            // running out of range, so the first shot on entering range can come at once.
            if (distFromPlayer <= 60)
            {
                if (time >= 0.5)
                {
                    FireBullet();
                    time = 0.0f;
                    timer = 0.0f;
                }
            }
            else if (distFromPlayer > 60 && distFromPlayer <= 100 && time >= 1)
            {
                Fire();
                time = 0.0f;
                timer = 0.0f;
            }
            transform.Translate(0, 0, speed);
        }
        
        if(health <= 0)
        {
            KillSelf();
        }
	}

	void OnCollisionEnter(Collision collision){
		
	}

    /* Fires a missile from the right or left launcher depending on the value of rightMissile */
    public void Fire()
    {
        // The flag flips before each spawn, so launchers alternate, starting on the right.
        if (rightMissile)
        {
            rightMissile = false;
            GameObject missileClone = Instantiate(projectile, missileSpawnR.position, missileSpawnR.rotation) as GameObject;
            missileClone.GetComponent<Projectile_Script>().setFiredFrom("EnemyHelicopter");
            missileClone.GetComponent<Projectile_Script>().setTypeOfProjectile("Missile");
        }
        else
        {
            rightMissile = true;
            GameObject missileClone = Instantiate(projectile, missileSpawnL.position, missileSpawnL.rotation) as GameObject;
            missileClone.GetComponent<Projectile_Script>().setFiredFrom("EnemyHelicopter");
            missileClone.GetComponent<Projectile_Script>().setTypeOfProjectile("Missile");
        }
        fire_02.Play();
    }

    /* Fires bullets at player character */
    public void FireBullet()
    {
        GameObject bulletClone = Instantiate(bulletPrefab, bulletSpawn.position, bulletSpawn.rotation) as GameObject;
        bulletClone.GetComponent<Projectile_Script>().setFiredFrom("EnemyHelicopter");
        bulletClone.GetComponent<Projectile_Script>().setTypeOfProjectile("Bullet");
        fire_01.Play();
    }

    /* Destroys the helicopter and the healthbar*/
    public void KillSelf()
    {
        Destroy(healthBar);
        // Destroy takes effect at the end of the frame, so transform.position below still holds
        // the helicopter's last position.
        Destroy(this.gameObject);

        /* Add to the player's score */
        GameObject main = GameObject.Find("Main Camera");
        main.GetComponent<Main_Script>().create3DText("Heli Killed");
        main.GetComponent<Main_Script>().addPoints(pointValue);

        /* Leave some money behind */
        Instantiate(moneyPrefab, transform.position, new Quaternion(0, 0, 0, 0));

        /* 1 in 2 chance to leave behind an extra life */
        int upgradeChance = Random.Range(1, 3);
        // Random.Range with ints excludes the upper bound, so upgradeChance is 1 or 2 and the
        // extra life drops half the time.
        if (upgradeChance == 1)
        {
            Instantiate(healthPrefab, new Vector3(transform.position.x, transform.position.y, transform.position.z + 5), new Quaternion(0, 0, 0, 0));
        }
    }

    /* Destroy the main object and the healthbar */
    public void DestroySelf()
    {
        Destroy(this.gameObject);
        Destroy(healthBar);
    }

    /* Called whenever the character is damaged */
    public void DoDamage (float damage)
    {
        health = health - damage;
    }
}
