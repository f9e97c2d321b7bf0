/*
 * Drives the player's tank each frame: keyboard input moves and steers it, the mouse buttons fire
 * a reloading main shell and a secondary bullet weapon, and the mouse position aims the turret.
 * The secondary weapon's firing pattern depends on its upgrade level. Update handles input,
 * movement, tread effects, pausing and boundary clamping, and LateUpdate then aims the turret and
 * moves the camera over the tank. Health, reload progress and weapon state live in fields shared
 * by Update, the fire methods and upgradePlayer. Several steps read shared settings and game state
 * from Main_Script on the "Main Camera" object, pickups arrive through OnTriggerEnter, and damage
 * arrives through DoDamage.
 */
using UnityEngine;

public class Player_Script : MonoBehaviour {
	
    public Camera camera;
	public GameObject tankTurret;
	public GameObject tankTreads;
	public Transform projectileSpawn;
	public Transform bulletSpawn;
	public Object projectilePrefab;
	public GameObject bulletPrefab;
	public GameObject tankGunFlash;
	public GameObject tankTreadPrints;
    public GameObject healthBar;
    public GameObject reloadBar;
    public GameObject upperBoundary;
    public GameObject lowerBoundary;
    public GameObject rightBoundary;
    public GameObject leftBoundary;
    public GameObject tankBody;
    public Texture2D level2TankArmor;
    public Texture2D level3TankArmor;
	public AudioSource fire_01;
	public AudioSource fire_02;
	public AudioSource hitSound;
	public AudioSource pickUp_01;
	public AudioSource pickUp_02;
	
    private float velocity = 0f;
    /// <summary>
    /// Divisor applied in DoDamage; upgradePlayer raises it by one at armor levels 2 and 3, so
    /// incoming damage is divided by 1, 2 or 3.
    /// </summary>
    private float damageMod = 1f;
    private float textureOffset = 0f;
    /// <summary>
    /// Frames left for the gun flash to stay visible; FireProjectile sets it to 10 and Update
    /// counts it down by one per frame.
    /// </summary>
    private int gunFlashVisible = 0;
	
    /// <summary>
    /// Position where the last tread print was placed, compared with the current position to space
    /// prints 9 units apart.
    /// </summary>
    private Vector3 previousPos;
    /// <summary>
    /// Position at the end of the previous Update, restored when the tank crosses a boundary.
    /// </summary>
    private Vector3 lastPos;
    private Vector3 originalScale;

    private Ray ray;
    private RaycastHit hit;

    public float playerHealth = 100.0f;
    /// <summary>
    /// Amount added to the reload bar's z scale per frame; primary upgrades raise it to 200 and
    /// then 250.
    /// </summary>
    public float reloadSpeed = 150.0f;
    public int primWeaponLevel = 1;
    public int secndWeaponLevel = 1;
    public int armorLevel = 1;
    /// <summary>
    /// Frames before another right click is accepted at secondary levels 1 and 2.
    /// </summary>
    private int secondaryWeaponDelayCounter = 0;
    /// <summary>
    /// Bullets fired so far in the current level 2 burst.
    /// </summary>
    private int secondaryWeaponCounter = 0;
    /// <summary>
    /// Frames between bullets while the button is held at secondary level 3.
    /// </summary>
    private int secondaryWeaponIntermediateCounter = 0;
    private bool fireSecondaryWeapon = false;
    

	// Use this for initialization
	void Start () {
        //Find RPG camera in the scene;
        GameObject gameController = GameObject.Find("Main Camera");
        // Replaces any camera assigned in the Inspector; this camera is used every frame for mouse
        // raycasts and turret aiming, and it follows the tank.
        camera = gameController.camera;

        healthBar = GameObject.Find("PlayerHealthPlane"); //Get HealthBar from scene
        healthBar.transform.localScale = new Vector3(1f, 1f, 1f); //Set initial healthBarLenght to 100%

        reloadBar = GameObject.Find("ReloadBar"); //Find reloadBar located on upgradesMenu

        previousPos = transform.position; //Initial pos of tank (used to calculate when to print tackTreadPrints
        upperBoundary = GameObject.Find("UpperBoundary");         //find and set all boundaries
        lowerBoundary = GameObject.Find("LowerBoundary");
        rightBoundary = GameObject.Find("RightBoundary");
        leftBoundary = GameObject.Find("LeftBoundary");
	}
	
	// Update is called once per frame
	void Update () {
        //Sound volume
        GameObject gameController = GameObject.Find("Main Camera");
		// Volumes are copied from Main_Script every frame, even while paused, so a change to the
		// setting reaches all five sources on the next frame.
		fire_01.volume = gameController.GetComponent<Main_Script>().getSoundVolumne();
		fire_02.volume = gameController.GetComponent<Main_Script>().getSoundVolumne();
		hitSound.volume = gameController.GetComponent<Main_Script>().getSoundVolumne();
		pickUp_01.volume = gameController.GetComponent<Main_Script>().getSoundVolumne();
		pickUp_02.volume = gameController.GetComponent<Main_Script>().getSoundVolumne();
		
		// Gameplay runs only while time is unpaused; the pause toggle and boundary checks further
		// down run regardless, which is what lets P unpause.
		if (Time.timeScale > 0) {
            UpdateHealthBar();
            UpdateReloadBar();

			ray = camera.ScreenPointToRay(Input.mousePosition); //For web
            // hit keeps what the mouse ray struck, and its transform is null on a miss. The
            // Upgrades_Btn checks use it so that clicks on the upgrades button don't fire.
            Physics.Raycast(ray, out hit, 1000);

            if (Input.GetMouseButtonDown(0)) { //Left Click
                // The shell fires only when the reload bar is near full. Example with reloadSpeed
                // 150: FireProjectile zeroes the bar and UpdateReloadBar adds 150 per frame. After
                // 15 frames the bar reaches 2250 and is clamped to 2150.
                if (reloadBar.transform.localScale.z >= 2140) //check if ReloadBar is fully recharged
                {
                    if (hit.transform != null && hit.transform.name == "Upgrades_Btn")
                    {
                    }
                    else
				    {
				        FireProjectile();
				    }
                }
			}

            switch (secndWeaponLevel)
            {
                case 1: //SecondaryWeapon(1): MachineGun(rightclick)
                    // Level 1 fires one bullet per click, then waits 10 frames before the next
                    // click counts. The delay is set even when the click lands on the upgrades
                    // button.
                    if (secondaryWeaponDelayCounter == 0 && Input.GetMouseButtonDown(1))
                    {
                        if(hit.transform != null && hit.transform.name == "Upgrades_Btn") { }
					    else {FireBullet();}
                        secondaryWeaponDelayCounter = 10;
                    }
                    break;
                case 2: //SecondaryWeapon(2): 3 bullet burst(rightClick)  
                    if (secondaryWeaponDelayCounter == 0 && Input.GetMouseButtonDown(1))
                    {
						if(hit.transform != null && hit.transform.name == "Upgrades_Btn") { }
					    else {fireSecondaryWeapon = true;}
                        
                        secondaryWeaponDelayCounter = 20;
                    }
                    // Trace of a level 2 burst: the click frame fires bullet 1, the next two
                    // frames fire bullets 2 and 3, and the fourth frame resets the counter and
                    // flag. Because the delay is set to 20 and counted down in the same frame, the
                    // next burst can start 20 frames after the click.
                    if (fireSecondaryWeapon && secondaryWeaponCounter < 3)
                    {
                        FireBullet();
                        secondaryWeaponCounter++;
                    }
                    else
                    {
                        secondaryWeaponCounter = 0;
                        fireSecondaryWeapon = false;
                    }
                    break;
                case 3: //SecondaryWeapon(3): MachineGun(press rightclick and hold)
                    // Level 3 fires one bullet every 10 frames while the button is held, timed by
                    // the intermediate counter.
                    if (Input.GetMouseButton(1)) 
                    {
						if(hit.transform != null && hit.transform.name == "Upgrades_Btn") { }
					    else {fireSecondaryWeapon = true;}
                    }
                    else
                    {
                        fireSecondaryWeapon = false;
                    }
                    if (fireSecondaryWeapon && secondaryWeaponIntermediateCounter == 0)
                    {
                        FireBullet();
                        secondaryWeaponIntermediateCounter = 10;
                    }
                    break;
            }
            
            // Both counters are decremented after the weapon logic and stop at zero, so a value
            // set this frame is already one lower at the end of the frame.
            if(secondaryWeaponDelayCounter != 0)
            {
                secondaryWeaponDelayCounter--;
            }
            if (secondaryWeaponIntermediateCounter != 0)
            {
                secondaryWeaponIntermediateCounter--;
            }
			
            //Acceleration going up
            if ((Input.GetKey(KeyCode.W) || Input.GetKey(KeyCode.UpArrow)) && velocity < 1f)
            {
                velocity += 0.1f;
			}
            //Acceleration going down
			else if ((Input.GetKey(KeyCode.S) || Input.GetKey(KeyCode.DownArrow)) && velocity > -1f)
            {
                velocity -= 0.1f;
			}
            //Freewheel
			else if(!Input.GetKey(KeyCode.W) || !Input.GetKey(KeyCode.UpArrow)) {
				if(!Input.GetKey(KeyCode.S) || !Input.GetKey(KeyCode.DownArrow)) {
                    velocity *= 0.8f;
				}
			}
			
            //Rotate left
			if(Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.LeftArrow)) {
				// Turning reverses when moving backward, so steering behaves like a reversing
				// vehicle; each frame turns 2 degrees.
				if(velocity >= 0f) {
					transform.Rotate(Vector3.down * 2);
				}
                else if (velocity < 0) 
                {
					transform.Rotate(Vector3.up * 2);
				} 
			}
            //Rotate right
			else if(Input.GetKey(KeyCode.D) || Input.GetKey(KeyCode.RightArrow)) {
				if(velocity >= 0f) {
					transform.Rotate(Vector3.up * 2);
				}
                else if (velocity < 0) 
                {
					transform.Rotate(Vector3.down * 2);
				}
			}
			
            //TankTread animations
			if(Input.GetKey(KeyCode.W) || Input.GetKey(KeyCode.UpArrow)) {
				textureOffset += 0.01f;
                tankTreads.renderer.material.SetTextureOffset("_MainTex", new Vector2(0, textureOffset));
			}
            else if (Input.GetKey(KeyCode.S) || Input.GetKey(KeyCode.DownArrow))
            {
				textureOffset -= 0.01f;
                tankTreads.renderer.material.SetTextureOffset("_MainTex", new Vector2(0, textureOffset));
			}
			else if(Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.LeftArrow) || Input.GetKey(KeyCode.D) || Input.GetKey(KeyCode.RightArrow)) {
				if(velocity <= 0f) {
					textureOffset += 0.01f;
                    tankTreads.renderer.material.SetTextureOffset("_MainTex", new Vector2(0, textureOffset));
				}
			}
			
            //Tank moving forward
			transform.Translate(0f, 0f, velocity);
			
            //Gunflash visiblity
			if(gunFlashVisible > 0) {
				tankGunFlash.active = true;
				gunFlashVisible--;
			} else {
				tankGunFlash.active = false;
			}

            //Calculate distance traveled
            float TrackwayDistance = Mathf.Sqrt(Mathf.Pow(transform.position.x - previousPos.x, 2) + Mathf.Pow(transform.position.z - previousPos.z, 2));
            if (TrackwayDistance >= 9.0f) //Check if we have traveled 9 units
            {
                Instantiate(tankTreadPrints, transform.position, transform.rotation); //set TankTreadPrints at players current position

                previousPos = transform.position; //calculate new distance
                TrackwayDistance = 0f;
            }
            // UpdateHealthBar has already clamped health at 0 this frame, so health that DoDamage
            // pushed below zero reaches this check and ends the game through KillSelf.
            if (playerHealth <= 0)
            {
                KillSelf();
            }
        }

        //Pause
        if (Input.GetKeyDown(KeyCode.P) && !gameController.GetComponent<Main_Script>().upgradesOn)
        {
            if (gameController.GetComponent<Main_Script>().getGamePaused() == false)
            {
                gameController.GetComponent<Main_Script>().setGamePaused(true);
                gameController.GetComponent<Main_Script>().gamePausedScreen.SetActiveRecursively(true);
            }
            else {
                gameController.GetComponent<Main_Script>().setGamePaused(false);
                gameController.GetComponent<Main_Script>().gamePausedScreen.SetActiveRecursively(false);
            }
        }

        //Make sure player can't leave battlefield
        if (transform.position.z > upperBoundary.transform.position.z) {
            transform.position = lastPos;
        }
        else if (transform.position.z < lowerBoundary.transform.position.z) {
            transform.position = lastPos;
        }
        if (transform.position.x > rightBoundary.transform.position.x) {
            transform.position = lastPos;
        }
        else if (transform.position.x < leftBoundary.transform.position.x) {
            transform.position = lastPos;
        }
        lastPos = transform.position;
	}

    void LateUpdate()
    {
       //Set turret aiming direction
        if (Time.timeScale > 0) { 
            // The mouse point is flattened to y 0 so the turret turns only around the vertical
            // axis. Slerp covers 6% of the remaining angle each frame, so the turret trails behind
            // the cursor.
            Vector3 autoAimPosition = camera.ScreenToWorldPoint(Input.mousePosition);
            Vector3 targetPos = new Vector3(autoAimPosition.x, 0, autoAimPosition.z);
            Vector3 direction = targetPos - transform.position;
            tankTurret.transform.rotation = Quaternion.Slerp(tankTurret.transform.rotation, Quaternion.LookRotation(direction.normalized), 0.06f);

            //Move camera so that it stays in the same position as the tank
            camera.transform.position = new Vector3(transform.position.x, camera.transform.position.y, transform.position.z);
        }
    }

	//Pickups(HealthPacks/Money/TreasureChest)
	void OnTriggerEnter (Collider collision) {
		GameObject gameController;
		// Instantiated pickups are matched by their default "(Clone)" names. Health and money each
		// add 10, and the chest is removed with no reward.
		switch(collision.transform.name) {
			case "HealthPack(Clone)":
				playerHealth += 10;
				Destroy (collision.gameObject);
				pickUp_02.Play();
				break;
			case "Money(Clone)":
				gameController = GameObject.Find("Main Camera");
				gameController.GetComponent<Main_Script>().setMoney(gameController.GetComponent<Main_Script>().getMoney () + 10);
				Destroy (collision.gameObject);
				pickUp_01.Play();
				break;
			case "TreasureChest":
				Destroy(collision.gameObject);
				break;
		}
	}

    //Fires tanks shell
    public void FireProjectile()
    {
        // Zeroing the bar's z scale restarts the reload that Update checks before allowing the
        // next shell.
        reloadBar.transform.localScale = new Vector3(reloadBar.transform.localScale.x, reloadBar.transform.localScale.y, 0);
        GameObject newProjectile = Instantiate(projectilePrefab, projectileSpawn.position, projectileSpawn.rotation) as GameObject;
        // Setting firedFrom keeps the projectile from damaging the player. The type set here is
        // read in the projectile's Start, which Unity runs after this call returns, so it still
        // decides the damage.
        newProjectile.GetComponent<Projectile_Script>().setFiredFrom("Player");
        newProjectile.GetComponent<Projectile_Script>().setTypeOfProjectile("Shell");
        gunFlashVisible = 10;
		fire_02.Play();
    }

    //Fires tanks bullet
    public void FireBullet()
    {
        // Bullets need no reload; their rate is limited only by the counters in Update.
        GameObject newBullet = Instantiate(bulletPrefab, bulletSpawn.position, bulletSpawn.rotation) as GameObject;
        newBullet.GetComponent<Projectile_Script>().setFiredFrom("Player");
        newBullet.GetComponent<Projectile_Script>().setTypeOfProjectile("Bullet");
		fire_01.Play();
    }

    //Upgrades tank based on type and level
    public void upgradePlayer(string upgradeType)
    {
        // Each call raises one level by one. Primary levels 2 and 3 set reloadSpeed to 200 and
        // 250. Armor levels 2 and 3 swap the body texture and add 1 to damageMod. Any other level
        // value changes only the counter.
        switch (upgradeType)
        {
            case "primary": //Primary weapons (Shells) upgrade
                primWeaponLevel++; 
                switch(primWeaponLevel) {
                    case 2:
                        reloadSpeed = 200f;
                        break;
                    case 3:
                        reloadSpeed = 250f;
                        break;
                }
                break;
            case "secondary": //Secondary weapons (Bullets) upgrade
                secndWeaponLevel++;
                break;
            case "armor": //Armor upgrade
                armorLevel++;
                switch(armorLevel) {
                    case 2:
                        tankBody.transform.renderer.material.mainTexture = level2TankArmor;
                        damageMod += 1f;
                        break;
                    case 3:
                        tankBody.transform.renderer.material.mainTexture = level3TankArmor;
                        damageMod += 1f;
                        break;
                }
                break;
        }
    }

    //Take damage
    public void DoDamage(float damage)
    {
        // Example: a shell deals 10, so at armor level 3 (damageMod 3) health drops by about 3.33.
        playerHealth -= damage/damageMod;
		hitSound.Play();
    }

    //Set players healthbar
    public void UpdateHealthBar()
    {
        // Clamps health to 0..100, which also caps health packs at full. The bar's x is then
        // scaled to health/100, so 45 health gives 0.45.
        if (playerHealth > 100.0f)
        {
            playerHealth = 100.0f;
        }
        else if (playerHealth < 0)
        {
            playerHealth = 0;
        }
        healthBar.transform.localScale = new Vector3(playerHealth/100, healthBar.transform.localScale.y, healthBar.transform.localScale.z);
    }

    //Set players reload bar
    public void UpdateReloadBar()
    {
        // The offset is computed from the scale before this frame's increase and moves the bar
        // from -70.5 when empty toward -51 when full. Example: a z scale of 0 gives -49 - 21.5 =
        // -70.5.
        float reloadOffset = -49 - ((2150 - reloadBar.transform.localScale.z)/100);

        if (reloadBar.transform.localScale.z < 2150)
        {
            reloadBar.transform.localScale = new Vector3(reloadBar.transform.localScale.x, reloadBar.transform.localScale.y, reloadBar.transform.localScale.z + reloadSpeed);
            reloadBar.transform.localPosition = new Vector3(reloadBar.transform.localPosition.x , reloadBar.transform.localPosition.y, reloadOffset);
        }
        // Overshoot is clamped to exactly 2150 and the bar is pinned at -51, keeping it at the
        // full value the firing check in Update expects.
        if (reloadBar.transform.localScale.z >= 2150)
        {
            reloadBar.transform.localScale = new Vector3(reloadBar.transform.localScale.x, reloadBar.transform.localScale.y, 2150);
            reloadBar.transform.localPosition = new Vector3(reloadBar.transform.localPosition.x , reloadBar.transform.localPosition.y, -51);
        }
    }

    public void KillSelf()
    {
        // Destroy takes effect at the end of the frame, so the calls below still run.
        Destroy(transform.gameObject); //Kill the tank
        GameObject gameController = GameObject.Find("Main Camera");
        gameController.GetComponent<Main_Script>().gameOver(); //Go to game over
        gameController.GetComponent<Main_Script>().setGamePaused(true); //Pause all play sounds
    }
}
