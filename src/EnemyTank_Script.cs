/*
 * Runs one enemy tank each frame: it keeps a health bar above itself, aims its turret at the
 * player tank and drives toward it until it is within 50 units. It then stops and fires shells on
 * a frame counter. Each shot shows a muzzle flash for a few frames, and zero health leads to
 * KillSelf, which scores through Main_Script and leaves drops.
 */
using UnityEngine;

public class EnemyTank_Script : MonoBehaviour {

	private GameObject player;
	private float distFromPlayer;
	private float health = 40;
	private GameObject healthBar;
	private int fireTimer = 0;
	private int gunFlashVisible = 0;
	private int pointValue = 10;

    public GameObject projectile;
    public GameObject turret;
    public GameObject treads;
    public GameObject treadPlane;
    public GameObject healthBarPrefab;
    public GameObject moneyPrefab;
    public GameObject projectileSpawn;
    public GameObject healthPrefab;
    public GameObject tankGunFlash;
    public AudioSource fire_02;

	/* Use this for initialization */
	void Start () {
        healthBar = Instantiate(healthBarPrefab, transform.position, transform.rotation) as GameObject;
    }
	
	/* Update is called once per frame */
	void Update () {
        GameObject main = GameObject.Find("Main Camera");
        fire_02.volume = main.GetComponent<Main_Script>().getSoundVolumne();

        player = GameObject.Find("PlayerTank(Clone)");

        // The health bar, movement, firing and the death check all pause when the time scale is
        // zero, but the gun-flash countdown below does not.
        if (Time.timeScale > 0)
        {
            healthBar.transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z + 15);
            // Width is health times 8, so full health of 40 gives 320.
            healthBar.transform.localScale = new Vector3(health / 0.125f, healthBar.transform.localScale.y, healthBar.transform.localScale.z);

            if (player != null)
            {
                distFromPlayer = Mathf.Sqrt(Mathf.Pow((player.transform.position.x - transform.position.x), 2) + Mathf.Pow((player.transform.position.z - transform.position.z), 2));
                // Turret and hull Slerp fractions grow with Time.time and clamp at 1, so after 25
                // and 50 seconds respectively they turn fully each frame.
                turret.transform.rotation = Quaternion.Slerp(turret.transform.rotation, Quaternion.LookRotation(player.transform.position - transform.position), Time.time * .04f);

                // At 50 or more the tank drives toward the player at 0.5 units per frame; the else
                // branch is reached only when it is closer than 50, where it stands and fires.
                if (distFromPlayer >= 50)
                {
                    transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(player.transform.position - transform.position), Time.time * .02f);
                    transform.Translate(0, 0, .5f);
                }
                else if (distFromPlayer < 100)
                {
                    // fireTimer counts only in-range frames, and the increment follows the reset,
                    // so from 0 the first shot comes on the 32nd frame and then one every 31
                    // frames.
                    if (fireTimer > 30)
                    {
                        fireTimer = 0;
                        Fire();
                    }
                    fireTimer += 1;
                }
            }

            if (health <= 0)
            {
                KillSelf();
            }
        }

        // Fire sets the counter to 10 before this check and the decrement, so the flash shows for
        // 10 frames, starting with the frame of the shot.
        if (gunFlashVisible == 0)
        {
            tankGunFlash.active = false;
        }
        else
        {
            tankGunFlash.active = true;
        }

        if (gunFlashVisible > 0)
        {
            gunFlashVisible = gunFlashVisible - 1;
        }
		
	}

    /* Fires a projectile from projectile spawn location */
    public void Fire()
    {
        GameObject fireClone = Instantiate(projectile, projectileSpawn.transform.position, projectileSpawn.transform.rotation)as GameObject;
        fireClone.GetComponent<Projectile_Script>().setFiredFrom("EnemyTank");
        fireClone.GetComponent<Projectile_Script>().setTypeOfProjectile("Shell");
        fire_02.Play();
        gunFlashVisible = 10;
    }

    /* Destroys the tank and the healthbar*/
    public void KillSelf()
    {
        Destroy(healthBar);
        Destroy(this.gameObject);

        /* Add to the player's score */
        GameObject main = GameObject.Find("Main Camera");
        main.GetComponent<Main_Script>().create3DText("Tank Killed");
        main.GetComponent<Main_Script>().addPoints(pointValue);

        /* Leave some money behind */
        Instantiate(moneyPrefab, transform.position, new Quaternion(0, 0, 0, 0));

        /* 1 in 5 chance to leave behind an extra life */
        int upgradeChance = Random.Range(1, 6);
        // The values run from 1 to 5, so the extra life drops one time in five.
        if (upgradeChance == 1)
        {
            Instantiate(healthPrefab, new Vector3(transform.position.x, transform.position.y, transform.position.z + 5), new Quaternion(0, 0, 0, 0));
        }
    }

    /* Destroy the main object and the healthbar */
    public void DestroySelf()
    {
        // Unlike KillSelf, this gives no points and leaves nothing behind.
        Destroy(this.gameObject);
        Destroy(healthBar);
    }

    /* Called whenever the character is damaged */
    public void DoDamage(float damage)
    {
        health = health - damage;
    }
}
