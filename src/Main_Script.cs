/*
 * Runs the game's menu, HUD and session state from one component that also uses the camera on its
 * own object. Each Update first puts back the base button textures, refreshes the HUD text, level
 * and reticule, then casts a ray from the mouse and picks an action by the name of the object hit,
 * with hover and click textures and actions on the release frame. The menuActive and gamePaused
 * flags drive the rest: sliding menu buttons on or off screen, showing the HUD and minimap, and
 * setting Time.timeScale. OnGUI draws the options and upgrade panels, other scripts report through
 * addPoints, setMoney, gameOver and gameWon, and resetGame returns all state to its start values.
 */
using UnityEngine;

public class Main_Script : MonoBehaviour {

	private Ray ray;
	private RaycastHit hit;
	/// <summary>
	/// Grows by 0.0001 on every frame the oldest message fades, so the fade speeds up; starting
	/// from alpha 1 it takes about 142 frames, since 0.0001 × n(n−1)/2 first reaches 1 near n =
	/// 142.
	/// </summary>
	private float alphaMod;
	private bool gamePaused = false;
	private int points = 0;
	private int money = 0;
	private int highScore = 0;
	/// <summary>
	/// Points earned since the last level-up; addPoints raises it along with points, and
	/// UpdateLevel sets it back to 0.
	/// </summary>
	private int levelTracker = 0;
	private bool options; // true if the options tool bars are active
	private int quality = 0;
	/// <summary>
	/// Whole seconds shown on the HUD, always the floor of timer.
	/// </summary>
	private float time = 0;
	private float timer;
	
	public GameObject playerPrefab;
	public Transform playerSpawn;
	public GameObject text3DPrefab;
	
	// Primary Buttons and their transforms on/off...
	public GameObject infoTextBackGround;
	public GameObject playButton;
	public GameObject controlsButton;
	public GameObject optionsButton;
	public GameObject creditsButton;
	public GameObject upgradesButton;
	public GameObject playButtonTrans;
	public GameObject controlsButtonTrans;
	public GameObject optionsButtonTrans;
	public GameObject creditsButtonTrans;
	public Texture2D playButtonTexture;
	public Texture2D controlsButtonTexture;
	public Texture2D optionsButtonTexture;
	public Texture2D creditsButtonTexture;
	public Texture2D upgradesButtonTexture;
	public Texture2D playButtonTextureOver;
	public Texture2D controlsButtonTextureOver;
	public Texture2D optionsButtonTextureOver;
	public Texture2D creditsButtonTextureOver;
	public Texture2D upgradesButtonTextureOver;
	public Texture2D playButtonTextureClick;
	public Texture2D controlsButtonTextureClick;
	public Texture2D optionsButtonTextureClick;
	public Texture2D creditsButtonTextureClick;
	public Texture2D upgradesButtonTextureClick;
	public TextMesh level_3DText;
	public TextMesh points_3DText;
	public TextMesh money_3DText;
	public TextMesh highScore_3DText;
	public TextMesh time_3DText;
	/// <summary>
	/// Message queue filled by create3DText: slot 0 holds the newest and slot 4 the oldest, which
	/// is the one Update fades out.
	/// </summary>
	public GameObject[] text3D = new GameObject[5];
	public Transform menuOnPlay;
	public Transform menuOnControls;
	public Transform menuOnOptions;
	public Transform menuOnCredits;
	public Transform menuOffPlay;
	public Transform menuOffControls;
	public Transform menuOffOptions;
	public Transform menuOffCredits;
	/// <summary>
	/// True while the main menu shows; it hides the HUD, minimap, reticule planes and upgrades
	/// button and shows the cursor, and the Play, Retry and Menu clicks switch it.
	/// </summary>
	private bool menuActive = true;
	
	// Black retcile and its transforms on/off...
	public GameObject horizontalReticuleBar;
	public GameObject verticuleReticuleBar;
	public GameObject reticuleCenter;
	public GameObject horizontalReticuleBarPlane;
	public GameObject verticuleReticuleBarPlane;
	public GameObject reticuleCenterPlane;
	
	// Planes and their individual private/public bools...
	public GameObject controlsPlane;
	public GameObject creditsPlane;
	public GameObject optionsPlane;
	public GameObject upgradesPlane;
	public GameObject miniMapContainer;
	public GameObject playerHealthBar;
	public GameObject playerReloadBar;
	public Camera miniMapCamera;
	public GameObject gameOverScreen;
	public GameObject gameWonScreen;
	public GameObject gamePausedScreen;
	public GameObject blackBackground;
	public GameObject splashScreen;
	/// <summary>
	/// Cleared once the splash reaches full alpha, so its fade-in runs once; resetGame later sets
	/// the splash alpha directly instead of turning this back on.
	/// </summary>
	public bool splashScreenAppear = true;
	public bool upgradesOn = false;

	// Upgrade/reset options and their textures and transforms.
	public Texture2D menuButtonTexture;
	public Texture2D menuButtonTextureOver;
	public Texture2D menuButtonTextureClicked;
	public Texture2D retryButtonTexture;
	public Texture2D retryButtonTextureOver;
	public Texture2D retryButtonTextureClicked;
	public GameObject menuButtonGameWon;
	public GameObject menuButtonGameOver;
	public GameObject retryButtonGameWon;
	public GameObject retryButtonGameOver;
	public GameObject menuButtonGamePaused;
	public GameObject retryButtonGamePaused;
	private int level = 1;
	/// <summary>
	/// Units per frame given to MoveTowards, so the menu slide ignores Time.timeScale and frame
	/// time.
	/// </summary>
	private float menuSpeed = 1.0f;
	private float levelThreshold = 10.0f;

	// Audio for the button clicks
	public AudioSource music;
	public AudioSource buttonClick;
	/// <summary>
	/// Slider value from 0 to 1; each Update plays the click at this volume and the music at half
	/// of it.
	/// </summary>
	private float soundVolumne = 0.25f;

	// Bar options at the bottom of the GUI.
	private int difficulty = 1;
	private string[] difficulties = new string[3] {"Easy","Medium","Hard"};
	private string[] qualities = new string[2] {"Low","High"};

	// These values will determine the initial price and cost of each upgrade.
	private int primWeaponUpgradeCost = 40;
	/// <summary>
	/// These start prices must match the ones resetGame restores, or a new game would begin at
	/// different prices.
	/// </summary>
	private int secndWeaponUpgradeCost = 30;
	private int armorUpgradeCost = 30;
	
	// Use this for initialization
	void Start () {
		
		playButtonTrans.transform.renderer.material.mainTexture = playButtonTexture;
		controlsButtonTrans.transform.renderer.material.mainTexture = controlsButtonTexture;
		optionsButtonTrans.transform.renderer.material.mainTexture = optionsButtonTexture;
		creditsButtonTrans.transform.renderer.material.mainTexture = creditsButtonTexture;
		upgradesButton.transform.renderer.material.mainTexture = upgradesButtonTexture;
		playButton.transform.position = menuOffPlay.position;
		controlsButton.transform.position = menuOffControls.position;
		optionsButton.transform.position = menuOffOptions.position;
		creditsButton.transform.position = menuOffCredits.position;
		controlsPlane.active = false;
		creditsPlane.active = false;
		optionsPlane.active = false;
		upgradesPlane.active = false;
		gameOverScreen.SetActiveRecursively(false);
		gameWonScreen.SetActiveRecursively(false);
		gamePausedScreen.SetActiveRecursively(false);
		splashScreen.transform.renderer.material.color = new Color(splashScreen.transform.renderer.material.color.r, splashScreen.transform.renderer.material.color.g, splashScreen.transform.renderer.material.color.b, 0);
		highScore = PlayerPrefs.GetInt("newScore");
	}
	
	/// <summary>
	/// The base textures are put back first so that a hover or click texture set later in the same
	/// frame lasts only while the ray stays on that button.
	/// </summary>
	void Update () {
		
		playButtonTrans.transform.renderer.material.mainTexture = playButtonTexture;
		controlsButtonTrans.transform.renderer.material.mainTexture = controlsButtonTexture;
		optionsButtonTrans.transform.renderer.material.mainTexture = optionsButtonTexture;
		creditsButtonTrans.transform.renderer.material.mainTexture = creditsButtonTexture;
		upgradesButton.transform.renderer.material.mainTexture = upgradesButtonTexture;
		menuButtonGameOver.transform.renderer.material.mainTexture = menuButtonTexture;
		retryButtonGameOver.transform.renderer.material.mainTexture = retryButtonTexture;
		menuButtonGameWon.transform.renderer.material.mainTexture = menuButtonTexture;
		retryButtonGameWon.transform.renderer.material.mainTexture = retryButtonTexture;
		menuButtonGamePaused.transform.renderer.material.mainTexture = menuButtonTexture;
		retryButtonGamePaused.transform.renderer.material.mainTexture = retryButtonTexture;
		UpdateHUDText();
		UpdateLevel();
		UpdateReticule();
		music.volume = soundVolumne * 0.5f;
		buttonClick.volume = soundVolumne;
		
		// Splash Screen Appears...
		if (splashScreen.transform.renderer.material.color.a < 1 && splashScreenAppear) {
			// Adds 0.01 alpha per frame, so from the 0 set in Start the splash is fully visible
			// after about 100 frames.
			splashScreen.transform.renderer.material.color = new Color(splashScreen.transform.renderer.material.color.r, splashScreen.transform.renderer.material.color.g, splashScreen.transform.renderer.material.color.b, splashScreen.transform.renderer.material.color.a + 0.01f);
		}
		else {
			// Also reached on the first frame alpha hits 1, which stops the fade-in from running
			// again.
			splashScreenAppear = false;
		}
		
		// Raycast to check if button is falling in view.
		ray = camera.ScreenPointToRay (Input.mousePosition);
		// Buttons are matched by object name, so renaming one in the scene leaves its case
		// unreached.
		if (Physics.Raycast (ray, out hit, 1000)) {
			switch (hit.transform.name) {
			case "Play_Btn":
			if (menuActive) {
				playButtonTrans.transform.renderer.material.mainTexture = playButtonTextureOver;
				// GetMouseButton is true while held and GetMouseButtonUp only on the release
				// frame, when the button is no longer held, so the click texture shows during the
				// press and the action fires once on release.
				if (Input.GetMouseButton(0)) {
					playButtonTrans.transform.renderer.material.mainTexture = playButtonTextureClick;
				}
				else if (Input.GetMouseButtonUp(0)) {
					// Leaving the menu starts the slide-off and the splash and black background
					// fades further down, and the player is spawned at once.
					menuActive = false;
					gamePaused = false;
					SpawnPlayer();
					controlsPlane.active = false;
					creditsPlane.active = false;
					optionsPlane.active = false;
					options = false;
					buttonClick.Play();
				}
			}
			break;
			case "Controls_Btn":
			if (menuActive) {
				controlsButtonTrans.transform.renderer.material.mainTexture = controlsButtonTextureOver;
				if (Input.GetMouseButton(0)) {
					controlsButtonTrans.transform.renderer.material.mainTexture = controlsButtonTextureClick;
				}
				else if (Input.GetMouseButtonUp(0)) {
					// Controls and credits toggle; opening one closes the other panels and clears
					// options so the OnGUI option widgets vanish with their plane.
					if (controlsPlane.active) {
						controlsPlane.active = false;
					}
					else {
						controlsPlane.active = true;
						creditsPlane.active = false;
						optionsPlane.active = false;
						options = false;
					}
					buttonClick.Play();
				}
			}
			break;
			case "Options_Btn":
			if (menuActive) {
				optionsButtonTrans.transform.renderer.material.mainTexture = optionsButtonTextureOver;
				if (Input.GetMouseButton(0)) {
					optionsButtonTrans.transform.renderer.material.mainTexture = optionsButtonTextureClick;
				}
				else if (Input.GetMouseButtonUp(0)) {
					// The options flag, not optionsPlane.active, decides this toggle, and the same
					// flag gates the widgets drawn in OnGUI.
					if (options == false) {
						options = true;
						optionsPlane.active = true;
						controlsPlane.active = false;
						creditsPlane.active = false;
					}
					else {
						options = false;
						optionsPlane.active = false;
					}
					buttonClick.Play();
				}
			}
			break;
			case "Credits_Btn":
			if (menuActive) {
				creditsButtonTrans.transform.renderer.material.mainTexture = creditsButtonTextureOver;
				if (Input.GetMouseButton(0)) {
					creditsButtonTrans.transform.renderer.material.mainTexture = creditsButtonTextureClick;
				}
				else if (Input.GetMouseButtonUp(0)) {
					if (creditsPlane.active) {
						creditsPlane.active = false;
					}
					else {
						creditsPlane.active = true;
						controlsPlane.active = false;
						optionsPlane.active = false;
						options = false;
					}
					buttonClick.Play();
				}
			}
			break;
			case "Menu":
			// The game over, game won and paused screens each have a Menu button sharing one name,
			// so all three copies change texture together.
			menuButtonGameOver.transform.renderer.material.mainTexture = menuButtonTextureOver;
			menuButtonGameWon.transform.renderer.material.mainTexture = menuButtonTextureOver;
			menuButtonGamePaused.transform.renderer.material.mainTexture = menuButtonTextureOver;
			if (Input.GetMouseButton(0)) {
				menuButtonGameOver.transform.renderer.material.mainTexture = menuButtonTextureClicked;
				menuButtonGameWon.transform.renderer.material.mainTexture = menuButtonTextureClicked;
				menuButtonGamePaused.transform.renderer.material.mainTexture = menuButtonTextureClicked;
			}
			else if (Input.GetMouseButtonUp(0)) {
				// resetGame does not touch menuActive, so it is set afterwards to bring the menu
				// back.
				resetGame();
				menuActive = true;
				buttonClick.Play();
			}
			break;
			case "Retry":
			retryButtonGameOver.transform.renderer.material.mainTexture = retryButtonTextureOver;
			retryButtonGameWon.transform.renderer.material.mainTexture = retryButtonTextureOver;
			retryButtonGamePaused.transform.renderer.material.mainTexture = retryButtonTextureOver;
			if (Input.GetMouseButton(0)) {
				retryButtonGameOver.transform.renderer.material.mainTexture = retryButtonTextureClicked;
				retryButtonGameWon.transform.renderer.material.mainTexture = retryButtonTextureClicked;
				retryButtonGamePaused.transform.renderer.material.mainTexture = retryButtonTextureClicked;
			}
			else if (Input.GetMouseButtonUp(0)) {
				// Retry resets and spawns a fresh player straight away, without going through the
				// menu.
				resetGame();
				menuActive = false;
				gamePaused = false;
				SpawnPlayer();
				buttonClick.Play();
			}
			break;
			case "Upgrades_Btn":
			upgradesButton.transform.renderer.material.mainTexture = upgradesButtonTextureOver;
			if (Input.GetMouseButton(0)) {
				upgradesButton.transform.renderer.material.mainTexture = upgradesButtonTextureClick;
			}
			else if (Input.GetMouseButtonUp(0) && !gamePausedScreen.active && !gameOverScreen.active) {
				if (upgradesPlane.active) {
					upgradesPlane.active = false;
					gamePaused = false;
					upgradesOn = false;
				}
				else {
					upgradesPlane.active = true;
					gamePaused = true;
					upgradesOn = true;
				}
				buttonClick.Play();
			}
			break;
			}
			
			// This fade sits inside the raycast branch, so the oldest message only fades on frames
			// where the mouse ray hits a collider.
			if (text3D[4] != null) {
				text3D[4].transform.renderer.material.color = new Color(text3D[4].transform.renderer.material.color.r, text3D[4].transform.renderer.material.color.g, text3D[4].transform.renderer.material.color.b, text3D[4].transform.renderer.material.color.a - alphaMod);
				alphaMod += 0.0001f;
				if (text3D[4].transform.renderer.material.color.a <= 0) {
					// Unity's == treats a destroyed object as null, so the slot reads as empty on
					// later frames.
					Destroy(text3D[4].gameObject);
				}
			}
		}
		
		if (menuActive) {
			// Both branches run every frame, so a menu toggled mid-slide turns back from wherever
			// it is.
			playButton.transform.position = Vector3.MoveTowards(playButton.transform.position, menuOnPlay.position, menuSpeed);
			controlsButton.transform.position = Vector3.MoveTowards(controlsButton.transform.position, menuOnControls.position, menuSpeed);
			optionsButton.transform.position = Vector3.MoveTowards(optionsButton.transform.position, menuOnOptions.position, menuSpeed);
			creditsButton.transform.position = Vector3.MoveTowards(creditsButton.transform.position, menuOnCredits.position, menuSpeed);
			upgradesButton.active = false;
		}
		else {
			playButton.transform.position = Vector3.MoveTowards(playButton.transform.position, menuOffPlay.position, menuSpeed);
			controlsButton.transform.position = Vector3.MoveTowards(controlsButton.transform.position, menuOffControls.position, menuSpeed);
			optionsButton.transform.position = Vector3.MoveTowards(optionsButton.transform.position, menuOffOptions.position, menuSpeed);
			creditsButton.transform.position = Vector3.MoveTowards(creditsButton.transform.position, menuOffCredits.position, menuSpeed);
			if (splashScreen.transform.renderer.material.color.a > 0) {
				splashScreen.transform.renderer.material.color = new Color(splashScreen.transform.renderer.material.color.r, splashScreen.transform.renderer.material.color.g, splashScreen.transform.renderer.material.color.b, splashScreen.transform.renderer.material.color.a - 0.1f);
			}
			if (blackBackground.transform.renderer.material.color.a > 0) {
				blackBackground.transform.renderer.material.color = new Color(blackBackground.transform.renderer.material.color.r, blackBackground.transform.renderer.material.color.g, blackBackground.transform.renderer.material.color.b, blackBackground.transform.renderer.material.color.a - 0.01f);
			}
			upgradesButton.active = true;
		}
		
		if (gamePaused == true) {
			// Other scripts can call setGamePaused; the new value reaches Time.timeScale only
			// here, on the next Update.
			Time.timeScale = 0;
		}
		else {
			Time.timeScale = 1;
		}
		
		if (menuActive) {
			infoTextBackGround.active = false;
			miniMapContainer.active = false;
			playerHealthBar.active = false;
			playerReloadBar.active = false;
			miniMapCamera.enabled = false;
			Screen.showCursor = true;
		}
		else {
			infoTextBackGround.active = true;
			miniMapContainer.active = true;
			playerHealthBar.active = true;
			playerReloadBar.active = true;
			miniMapCamera.enabled = true;
			Screen.showCursor = false;
		}
		
		// Update highscore
		if (points > highScore) {
			// Saved under "newScore", the key Start reads, on every frame the score beats the
			// stored best.
			highScore = points;
			PlayerPrefs.SetInt("newScore", highScore);
		}
		
		if (!menuActive && !gamePaused) {
			// Time counts only during unpaused play; resetGame sets both timer and time back to 0.
			timer += Time.deltaTime;
			time = Mathf.Floor(timer);
		}
	}
	
	// OnGUI for sliders and options that are active within the menu.
	void OnGUI () {

		if (options) {
			// Holds the toolbar index from before GUI.Toolbar can change it, so the comparison
			// below catches a click made in this pass.
			int preQuality = quality;
			
			GUI.Label(new Rect(250, 225, 100, 25), "Volumne");
			GUI.Label(new Rect(250, 275, 100, 25), "Difficulty");
			GUI.Label(new Rect(250, 325, 100, 25), "Quality");
			
			soundVolumne = GUI.HorizontalSlider(new Rect(350, 225, 100, 25), soundVolumne, 0, 1);
			difficulty = GUI.Toolbar(new Rect(350, 275, 180, 20), difficulty, difficulties);
			quality = GUI.Toolbar(new Rect(350, 325, 180, 20), quality, qualities);
			if (quality < preQuality) {
				// Each toolbar step moves QualitySettings two levels, so Low to High calls
				// IncreaseLevel twice; quality starts at 0 whatever level the project is at.
				QualitySettings.DecreaseLevel();
				QualitySettings.DecreaseLevel();
			}
			else if (quality > preQuality) {
				QualitySettings.IncreaseLevel();
				QualitySettings.IncreaseLevel();
			}
		}
		
		// Buttons, labels, and costs for the 3 upgrades.
		if (upgradesOn) {
			// The lookup expects the name Unity gives a clone of a prefab named PlayerTank, and
			// this panel needs that player to exist while upgradesOn is true.
			GameObject player = GameObject.Find("PlayerTank(Clone)");
			
			if (GUI.Button(new Rect(200, 225, 100, 25), "Upgrade")) {
				// An upgrade is bought only below level 3 and when money covers the price, which
				// then rises: primary costs 40, then 120, then 200, and secondary or armor 30,
				// then 100, then 170.
				if (player.GetComponent<Player_Script>().primWeaponLevel < 3 && money >= primWeaponUpgradeCost) {
					player.GetComponent<Player_Script>().upgradePlayer("primary");
					money -= primWeaponUpgradeCost;
					primWeaponUpgradeCost += 80;
					buttonClick.Play();
				}
			}
			if (GUI.Button(new Rect(200, 300, 100, 25), "Upgrade")) {
				if (player.GetComponent<Player_Script>().secndWeaponLevel < 3 && money >= secndWeaponUpgradeCost) {
					player.GetComponent<Player_Script>().upgradePlayer("secondary");
					money -= secndWeaponUpgradeCost;
					secndWeaponUpgradeCost += 70;
					buttonClick.Play();
				}
			}
			if (GUI.Button(new Rect(200, 375, 100, 25), "Upgrade")) {
				if (player.GetComponent<Player_Script>().armorLevel < 3 && money >= armorUpgradeCost) {
					player.GetComponent<Player_Script>().upgradePlayer("armor");
					money -= armorUpgradeCost;
					armorUpgradeCost += 70;
					buttonClick.Play();
				}
			}
			
			// Labels show the next price until a level reaches 3, then Fully Leveled.
			if (player.GetComponent<Player_Script>().primWeaponLevel < 3) {
				GUI.Label(new Rect (325, 225, 150, 25), "Primary Weapon:   $" + primWeaponUpgradeCost);
			}
			else {
				GUI.Label(new Rect (325, 225, 200, 25), "Primary Weapon:   Fully Leveled");
			}
			if (player.GetComponent<Player_Script>().secndWeaponLevel < 3) {
				GUI.Label(new Rect (325, 300, 150, 25), "Secondary Weapon: $" + secndWeaponUpgradeCost);
			}
			else {
				GUI.Label(new Rect (325, 300, 250, 25), "Secondary Weapon:   Fully Leveled");
			}
			if (player.GetComponent<Player_Script>().armorLevel < 3) {
				GUI.Label(new Rect (325, 375, 150, 25), "Armor:            $" + armorUpgradeCost);
			}
			else {
				GUI.Label(new Rect (325, 375, 200, 25), "Armor:   Fully Leveled");
			}
			
			GUI.Label(new Rect(200, 250, 100, 25), "-Reload Speed");
			GUI.Label(new Rect(200, 325, 100, 25), "-Bullets Fired");
			GUI.Label(new Rect(200, 400, 100, 25), "-Armor Strength");
		}
	}
	
	//This function spawns the player wherever the playerSpawn object is in the scene.
	public void SpawnPlayer() {
		// No reference to the spawned tank is kept; OnGUI and resetGame find it again by name.
		Instantiate(playerPrefab, playerSpawn.position, playerSpawn.rotation);
	}
	
	// Creates a 3DText display. It photo bombs the HUD like a champ.
	public void create3DText(string text) {
		// The message is created at the HUD and parented to it, so the localPosition set below is
		// relative to the HUD.
		GameObject obj = Instantiate(text3DPrefab, GameObject.Find("HUD").transform.position, new Quaternion(90, 0, 0, 90)) as GameObject;
		TextMesh objTextMesh = obj.GetComponent<TextMesh>();
		objTextMesh.transform.parent = GameObject.Find("HUD").transform;
		objTextMesh.text = text;
		// The current oldest is destroyed before the shift, because the shift overwrites slot 4
		// and would lose the last reference.
		if (text3D[4] != null) {
			Destroy(text3D[4]);
		}
		for (int i = 4; i > 0; i--) {
			text3D[i] = text3D[i - 1];
		}
		text3D[0] = obj;
		// The message now in slot 4 starts its fade slowly again.
		alphaMod = 0;
		for (int i = 0; i < 5; i++) {
			if (text3D[i] != null) {
				// Slots sit 5 units apart along local z: slot 0 at −65, slot 4 at −45.
				text3D[i].transform.localPosition = new Vector3(-95, 0, -65 + (i * 5));
			}
		}
		
	}
	
	// Updates the HUD of the game.
	public void UpdateHUDText() {
		// In the menu the HUD texts are blanked to empty strings rather than hidden.
		if (!menuActive) {
			level_3DText.text = "Level: " + level;
			points_3DText.text = "Score: " + points;
			highScore_3DText.text = "High Score: " + highScore;
			time_3DText.text = "Time: " + time;
			money_3DText.text = "Money: " + money;
		}
		else {
			level_3DText.text = string.Empty;
			points_3DText.text = string.Empty;
			highScore_3DText.text = string.Empty;
			time_3DText.text = string.Empty;
			money_3DText.text = string.Empty;
		}
	}
	
	// Increaes the level by 1 when threshold is met.
	public void UpdateLevel() {
		// Checked once per Update, so at most one level is gained per frame even when a large
		// award carries the tracker past several thresholds.
		if (levelTracker >= levelThreshold) {
			level++;
			levelTracker = 0;
			// The threshold grows by 20% per level: 10, 12, 14.4, 17.28 and so on. levelTracker is
			// an int compared against a float, so level 4 takes 15 more points, since 14 is below 14.4.
			// Points beyond the threshold are dropped because the tracker goes back to 0, not to
			// the surplus.
			levelThreshold *= 1.2f;
		}
	}
	
	// Update the possition of the reticules and make them active/inactive depending on if the menu is active.
	public void UpdateReticule() {
		// The mouse is turned into a world point and only its x and z are kept, with height fixed
		// at 10; the vertical bar takes the mouse x at the camera's z and the horizontal bar the
		// mouse z at the camera's x, so both cross at the cursor.
		Vector3 temp = camera.ScreenToWorldPoint(Input.mousePosition);
		reticuleCenter.transform.position = new Vector3 (temp.x, 10, temp.z);
		verticuleReticuleBar.transform.position = new Vector3 (temp.x, 10, camera.transform.position.z);
		horizontalReticuleBar.transform.position = new Vector3 (camera.transform.position.x, 10, temp.z);

		if (!menuActive) {
			// Only the plane objects are switched; the bar positions above still update during the
			// menu.
			verticuleReticuleBarPlane.active = true;
			horizontalReticuleBarPlane.active = true;
			reticuleCenterPlane.active = true;
		}
		else {
			verticuleReticuleBarPlane.active = false;
			horizontalReticuleBarPlane.active = false;
			reticuleCenterPlane.active = false;
		}
	}
	
	// Adds points to the total points and additional points to the tracker of the 'level'.
	public void addPoints(int pointsToAdd) {
		// Both totals move by the same amount; Update compares points with the high score on its
		// next run.
		points += pointsToAdd;
		levelTracker += pointsToAdd;
	}
	
	// Show's the game over screen.
	public void gameOver() {
		// Only shows the screen; leaving it is done through the Menu and Retry buttons handled in
		// Update.
		gameOverScreen.SetActiveRecursively(true);
	}
	
	// Shows the game won screen.
	public void gameWon() {
		gameWonScreen.SetActiveRecursively(true);
	}
	
	// Resets the game.
	public void resetGame() {
		// Needs an EnemySpawn_Script on this same object; the object, which carries the camera
		// used for raycasts, is then moved back to (0, 75, 0).
		GetComponent<EnemySpawn_Script>().destroyEnemies();
		transform.position = new Vector3(0, 75, 0);
		gameOverScreen.SetActiveRecursively(false);
		gameWonScreen.SetActiveRecursively(false);
		gamePausedScreen.SetActiveRecursively(false);
		upgradesPlane.active = false;
		upgradesOn = false;
		gamePaused = false;
		// Splash and black background go back to full alpha, and Update fades them again once play
		// starts.
		splashScreen.transform.renderer.material.color = new Color(splashScreen.transform.renderer.material.color.r, splashScreen.transform.renderer.material.color.g, splashScreen.transform.renderer.material.color.b, 1);
		blackBackground.transform.renderer.material.color = new Color(blackBackground.transform.renderer.material.color.r, blackBackground.transform.renderer.material.color.g, blackBackground.transform.renderer.material.color.b, 1);
		
		// Destroy takes effect at the end of the frame, so objects with the "Clear" and "Bullet"
		// tags still exist for the rest of it.
		GameObject[] clearArray = GameObject.FindGameObjectsWithTag ("Clear");
		foreach (GameObject current in clearArray) {
			Destroy(current);
		}
		
		GameObject[] bulArray = GameObject.FindGameObjectsWithTag ("Bullet");
		foreach (GameObject current in bulArray) {
			Destroy(current);
		}
		
		// These values must match the field initializers so that a reset game plays like a fresh
		// one.
		level = 1;
		levelTracker = 0;
		levelThreshold = 10.0f;
		points = 0;
		money = 0;
		primWeaponUpgradeCost = 40;
		secndWeaponUpgradeCost = 30;
		armorUpgradeCost = 30;
		GetComponent<EnemySpawn_Script>().resetEnemySpawn();
		
		// Destroys all text currently on the screen, if it exists.
		for (int i = 0; i < 5; i++) {
			if (text3D[i] != null) {
				// Slots are not set to null here; Unity's null check reports them empty once they
				// are destroyed.
				Destroy(text3D[i]);
			}
		}
		
		// Destroys the player, if it exists.
		GameObject player = GameObject.Find("PlayerTank(Clone)");
		if (player != null) {
			Destroy(player);
		}
		
		// Resets the time...
		time = 0;
		timer = 0;
	}
	
	// All Setters and Getters
	public bool getGamePaused () {
		// These accessors let other scripts read and change the state; a change to gamePaused or
		// menuActive takes effect in the next Update.
		return gamePaused;
	}
	
	public void setGamePaused(bool gamePaused) {
		this.gamePaused = gamePaused;
	}
	
	public int getLevel() {
		return level;
	}
	
	public bool getMenuActive() {
		return menuActive;
	}
	
	public void setMenuActive(bool active) {
		menuActive = active;
	}

	public int getMoney() {
		return money;
	}

	public void setMoney(int money) {
		// Replaces the total rather than adding to it, so callers pass the new sum.
		this.money = money;
	}

	public float getSoundVolumne() {
		return soundVolumne;
	}
	
	public int getDifficulty() {
		// Index into difficulties from the options toolbar: 0 Easy, 1 Medium (the default), 2
		// Hard.
		return difficulty;
	}
}
