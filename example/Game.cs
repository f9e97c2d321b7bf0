/*
 * Build starts with Scene.Clear and then lays out every object the scripts reach through their
 * public fields, returning the main camera that Host keeps. Small helpers do the repeated work.
 * Make creates a named object at a position local to its parent, Box adds a sized collider, Paint
 * adds a renderer, and Prefab tags an object and passes it to Scene.MakePrefab. The shared prefabs
 * (explosion, shots, money, health pack, health bar, treads) are built before the player and enemy
 * prefabs whose scripts store them. Each script field is filled right after its component is
 * added.
 */
using System.Reflection;
using UnityEngine;

/// <summary>
/// Builds the scene and prefabs that the scripts look up, as the engine's scene file would: the
/// camera with the menu, HUD and screens as its children, the field, and the prefabs. The camera
/// shows 200 x 150 units on the 800 x 600 screen, 4 pixels a unit.
/// </summary>
public static class Game {

	public static GameObject Build() {
		Scene.Clear();
		GameObject camera = Make("Main Camera", null, 0, 75, 0);
		// With orthographicSize 75 the Camera maps 75 / 300 = 0.25 units to a pixel. The camera is
		// never rotated, so a child at local (x, y, z) lands at pixel (400 + 4x, 300 + 4z), and
		// its y only sets its height below the camera at world y 75.
		camera.AddComponent<Camera>().orthographicSize = 75;
		Main_Script main = camera.AddComponent<Main_Script>();
		EnemySpawn_Script spawn = camera.AddComponent<EnemySpawn_Script>();
		// These are two separate AudioSources on one object. The fields keep them apart, since
		// GetComponent would give only the first.
		main.music = camera.AddComponent<AudioSource>();
		main.buttonClick = camera.AddComponent<AudioSource>();
		// Each public Texture2D field of Main_Script gets a blank texture named after that field,
		// so none of them stays null, and a new field of that type is filled without changing this
		// method.
		foreach (FieldInfo field in typeof(Main_Script).GetFields()) {
			if (field.FieldType == typeof(Texture2D)) {
				field.SetValue(main, new Texture2D { name = field.Name });
			}
		}

		// The menu buttons slide from x -150, outside the view, to x -75 (pixel 100).
		main.playButton = MenuButton(camera, "Play", 45, out main.playButtonTrans, out main.menuOnPlay, out main.menuOffPlay);
		// Play at z 45 is pixel y 480. Each later button is 20 units (80 pixels) lower, down to
		// Credits at pixel y 240.
		main.controlsButton = MenuButton(camera, "Controls", 25, out main.controlsButtonTrans, out main.menuOnControls, out main.menuOffControls);
		main.optionsButton = MenuButton(camera, "Options", 5, out main.optionsButtonTrans, out main.menuOnOptions, out main.menuOffOptions);
		main.creditsButton = MenuButton(camera, "Credits", -15, out main.creditsButtonTrans, out main.menuOnCredits, out main.menuOffCredits);
		// Unlike the four menu buttons, Upgrades has no on and off markers and no painted child:
		// the button itself is painted.
		main.upgradesButton = Paint(Box("Upgrades_Btn", camera, 75, -20, 60, 30, 2, 10));
		// The four panels share one spot at world y 50, 5 units further from the camera than the
		// buttons at y 55.
		main.controlsPlane = Paint(Make("ControlsPlane", camera, 0, -25, 0));
		main.creditsPlane = Paint(Make("CreditsPlane", camera, 0, -25, 0));
		main.optionsPlane = Paint(Make("OptionsPlane", camera, 0, -25, 0));
		main.upgradesPlane = Paint(Make("UpgradesPlane", camera, 0, -25, 0));
		// The three end screens are built alike, each with its own Menu and Retry boxes (see
		// EndScreen for where they land).
		main.gameOverScreen = EndScreen(camera, "GameOverScreen", out main.menuButtonGameOver, out main.retryButtonGameOver);
		main.gameWonScreen = EndScreen(camera, "GameWonScreen", out main.menuButtonGameWon, out main.retryButtonGameWon);
		main.gamePausedScreen = EndScreen(camera, "GamePausedScreen", out main.menuButtonGamePaused, out main.retryButtonGamePaused);
		// The splash at world y 45 sits one unit nearer the camera than the black background at y
		// 44.
		main.splashScreen = Paint(Make("SplashScreen", camera, 0, -30, 0));
		main.blackBackground = Paint(Make("BlackBackground", camera, 0, -31, 0));
		// Only the background's colour is set, to opaque black. The splash keeps its material's
		// starting colour, and Host prints both alphas.
		main.blackBackground.renderer.material.color = new Color(0, 0, 0, 1);

		// The HUD holds five TextMesh rows at local x -95. LevelText at z 70 lands at pixel (20,
		// 580), and each later row is 5 units (20 pixels) lower, down to TimeText at pixel y 500.
		GameObject hud = Make("HUD", camera, 0, -10, 0);
		main.level_3DText = Text(hud, "LevelText", 70);
		main.points_3DText = Text(hud, "ScoreText", 65);
		main.money_3DText = Text(hud, "MoneyText", 60);
		main.highScore_3DText = Text(hud, "HighScoreText", 55);
		main.time_3DText = Text(hud, "TimeText", 50);
		main.infoTextBackGround = Paint(Make("InfoTextBackground", camera, -80, -12, 60));
		main.miniMapContainer = Paint(Make("MiniMapContainer", camera, 80, -12, -55));
		// As a child at local origin, the minimap camera sits where the main camera is. Its size
		// of 500 gives 500 / 300 units a pixel, about 1333 by 1000 units over the screen, which
		// spans the boundaries at 450 either side.
		main.miniMapCamera = Make("MiniMapCamera", camera, 0, 0, 0).AddComponent<Camera>();
		main.miniMapCamera.orthographicSize = 500;
		// Each bar is an empty holder with its painted plane as a child, so moving or turning the
		// holder carries the plane with it.
		main.playerHealthBar = Make("PlayerHealthBar", camera, 0, -12, -70);
		Paint(Make("PlayerHealthPlane", main.playerHealthBar, 0, 0, 0));
		main.playerReloadBar = Make("PlayerReloadBar", camera, 60, -12, 0);
		Paint(Make("ReloadBar", main.playerReloadBar, 0, 0, -51)).transform.localScale = new Vector3(1, 1, 2150);
		// The reticule's two bars and its centre start at the same spot as three separate objects,
		// each with its own painted child.
		main.horizontalReticuleBar = Make("HorizontalReticuleBar", camera, 0, -65, 0);
		main.horizontalReticuleBarPlane = Paint(Make("HorizontalReticuleBarPlane", main.horizontalReticuleBar, 0, 0, 0));
		main.verticuleReticuleBar = Make("VerticalReticuleBar", camera, 0, -65, 0);
		main.verticuleReticuleBarPlane = Paint(Make("VerticalReticuleBarPlane", main.verticuleReticuleBar, 0, 0, 0));
		main.reticuleCenter = Make("ReticuleCenter", camera, 0, -65, 0);
		main.reticuleCenterPlane = Paint(Make("ReticuleCenterPlane", main.reticuleCenter, 0, 0, 0));

		// The field: a ground under everything, as a terrain would be, so the cursor's ray hits it.
		Paint(Box("Ground", null, 0, -5, 0, 4000, 2, 4000));
		// These four markers have no collider, so rays pass them. The 4000-unit ground box,
		// spanning y -6 to -4, reaches well past them on every side.
		Make("UpperBoundary", null, 0, 0, 450);
		Make("LowerBoundary", null, 0, 0, -450);
		Make("RightBoundary", null, 450, 0, 0);
		Make("LeftBoundary", null, -450, 0, 0);
		// The chest lies 40 units behind the player spawn at the origin, at pixel (400, 140) on
		// the main camera.
		Paint(Box("TreasureChest", null, 0, 0, -40, 6, 4, 6));
		main.playerSpawn = Make("PlayerSpawn", null, 0, 0, 0).transform;

		// Prefabs.
		GameObject explosion = Prefab(Paint(Make("Explosion", null, 0, 0, 0)), "Clear");
		// Shells, missiles and bullets are three shot prefabs that all use the one explosion
		// prefab made above.
		GameObject shell = Shot("Projectile", explosion);
		GameObject missile = Shot("Missile", explosion);
		GameObject bullet = Shot("Bullet", explosion);
		GameObject money = Prefab(Paint(Box("Money", null, 0, 0, 0, 4, 4, 4)), "Clear");
		GameObject healthPack = Prefab(Paint(Box("HealthPack", null, 0, 0, 0, 4, 4, 4)), "Clear");
		// This single health bar prefab is shared by all three enemy prefabs below.
		GameObject healthBar = Prefab(Paint(Make("EnemyHealthBar", null, 0, 0, 0)), "Untagged");
		GameObject prints = Make("TankTreadPrints", null, 0, 0, 0);
		// The tread prefab's script gets its painted print, a child one unit lower.
		prints.AddComponent<TankTread_Script>().child = Paint(Make("TreadPrint", prints, 0, -1, 0));
		Prefab(prints, "Clear");
		GameObject message = Paint(Make("Text3D", null, 0, 0, 0));
		message.AddComponent<TextMesh>();
		// Messages carry a TextMesh, which Host's Show reads from each entry of main.text3D.
		main.text3DPrefab = Prefab(message, "Untagged");

		// The turret is a child one unit up, and the spawn points and gun flash are children of
		// the turret, so they follow its turn. ProjectileSpawn is 10 units ahead, BulletSpawn is 2
		// to the side of it, and the flash is one unit further out.
		GameObject tank = Box("PlayerTank", null, 0, 0, 0, 8, 4, 8);
		Player_Script player = tank.AddComponent<Player_Script>();
		player.fire_01 = tank.AddComponent<AudioSource>();
		player.fire_02 = tank.AddComponent<AudioSource>();
		player.hitSound = tank.AddComponent<AudioSource>();
		player.pickUp_01 = tank.AddComponent<AudioSource>();
		player.pickUp_02 = tank.AddComponent<AudioSource>();
		player.tankTurret = Paint(Make("Turret", tank, 0, 1, 0));
		player.projectileSpawn = Make("ProjectileSpawn", player.tankTurret, 0, 0, 10).transform;
		player.bulletSpawn = Make("BulletSpawn", player.tankTurret, 2, 0, 10).transform;
		player.tankGunFlash = Paint(Make("GunFlash", player.tankTurret, 0, 0, 11));
		player.tankTreads = Paint(Make("Treads", tank, 0, -1, 0));
		player.tankBody = Paint(Make("Body", tank, 0, 0, 0));
		player.projectilePrefab = shell;
		player.bulletPrefab = bullet;
		player.tankTreadPrints = prints;
		// These two textures are made by hand, as the reflection loop above fills only
		// Main_Script.
		player.level2TankArmor = new Texture2D { name = "Level2TankArmor" };
		player.level3TankArmor = new Texture2D { name = "Level3TankArmor" };
		// The tank is built after shell, bullet and prints, so the fields set above already point
		// at those prefabs.
		main.playerPrefab = Prefab(tank, "Untagged");

		// Each enemy is tagged Enemy and stored on the spawner that shares the camera. Jeep and
		// tank are 8 by 4 by 8, the helicopter 10 by 4 by 10.
		GameObject jeep = Enemy("EnemyJeep", 8);
		EnemyJeep_Script jeepScript = jeep.AddComponent<EnemyJeep_Script>();
		jeepScript.turret = Paint(Make("Turret", jeep, 0, 1, 0));
		jeepScript.bulletPrefab = bullet;
		jeepScript.healthBarPrefab = healthBar;
		jeepScript.moneyPrefab = money;
		jeepScript.healthPrefab = healthPack;
		jeepScript.fire_01 = jeep.AddComponent<AudioSource>();
		spawn.enemyJeep = Prefab(jeep, "Enemy");

		GameObject enemyTank = Enemy("EnemyTank", 8);
		EnemyTank_Script tankScript = enemyTank.AddComponent<EnemyTank_Script>();
		tankScript.turret = Paint(Make("Turret", enemyTank, 0, 1, 0));
		// Unlike the player's, this projectileSpawn holds the GameObject rather than its
		// Transform.
		tankScript.projectileSpawn = Make("ProjectileSpawn", tankScript.turret, 0, 0, 10);
		tankScript.tankGunFlash = Paint(Make("GunFlash", tankScript.turret, 0, 0, 11));
		tankScript.treads = Paint(Make("Treads", enemyTank, 0, -1, 0));
		tankScript.treadPlane = Paint(Make("TreadPlane", enemyTank, 0, -1, 0));
		tankScript.projectile = shell;
		tankScript.healthBarPrefab = healthBar;
		tankScript.moneyPrefab = money;
		tankScript.healthPrefab = healthPack;
		tankScript.fire_02 = enemyTank.AddComponent<AudioSource>();
		spawn.enemyTank = Prefab(enemyTank, "Enemy");

		GameObject helicopter = Enemy("EnemyHelicopter", 10);
		EnemyHelicopter_Script helicopterScript = helicopter.AddComponent<EnemyHelicopter_Script>();
		helicopterScript.rotorBlades = Paint(Make("RotorBlades", helicopter, 0, 2, 0));
		// The missile spawns mirror each other at x 4 and -4, 8 units ahead, with the bullet spawn
		// between them.
		helicopterScript.missileSpawnR = Make("MissileSpawnR", helicopter, 4, 0, 8).transform;
		helicopterScript.missileSpawnL = Make("MissileSpawnL", helicopter, -4, 0, 8).transform;
		helicopterScript.bulletSpawn = Make("BulletSpawn", helicopter, 0, 0, 8).transform;
		helicopterScript.projectile = missile;
		helicopterScript.bulletPrefab = bullet;
		helicopterScript.healthBarPrefab = healthBar;
		helicopterScript.moneyPrefab = money;
		helicopterScript.healthPrefab = healthPack;
		helicopterScript.fire_01 = helicopter.AddComponent<AudioSource>();
		helicopterScript.fire_02 = helicopter.AddComponent<AudioSource>();
		spawn.enemyHelicopter = Prefab(helicopter, "Enemy");
		// The caller gets the camera, which carries Main_Script and EnemySpawn_Script.
		return camera;
	}

	/// <summary>
	/// The parent is set first and localPosition after it, so x, y and z are relative to the
	/// parent. A null parent leaves the object at the root, with these as world coordinates.
	/// </summary>
	static GameObject Make(string name, GameObject parent, float x, float y, float z) {
		var made = new GameObject(name);
		made.transform.parent = parent?.transform;
		made.transform.localPosition = new Vector3(x, y, z);
		return made;
	}

	/// <summary>
	/// The collider's size is in world units centred on the object: a box at y -5 with height 2
	/// spans y -6 to -4.
	/// </summary>
	static GameObject Box(string name, GameObject parent, float x, float y, float z, float width, float height, float depth) {
		GameObject box = Make(name, parent, x, y, z);
		box.AddComponent<Collider>().size = new Vector3(width, height, depth);
		return box;
	}

	/// <summary>
	/// It returns its argument so calls can nest inside Make, Box and Prefab.
	/// </summary>
	static GameObject Paint(GameObject made) {
		made.AddComponent<Renderer>();
		return made;
	}

	/// <summary>
	/// The tag is set before the object goes to Scene.MakePrefab. The same object is returned so
	/// the caller can store it.
	/// </summary>
	static GameObject Prefab(GameObject prefab, string tag) {
		prefab.tag = tag;
		Scene.MakePrefab(prefab);
		return prefab;
	}

	/// <summary>
	/// The button starts at x -150, where its off marker stays, and the on marker at x -75 shares
	/// its y and z. The collider stays on the button, and only the _BtnTrans child is painted.
	/// </summary>
	static GameObject MenuButton(GameObject camera, string label, float z, out GameObject trans, out Transform on, out Transform off) {
		GameObject button = Box(label + "_Btn", camera, -150, -20, z, 30, 2, 10);
		trans = Paint(Make(label + "_BtnTrans", button, 0, 0, 0));
		on = Make(label + "_On", camera, -75, -20, z).transform;
		off = Make(label + "_Off", camera, -150, -20, z).transform;
		return button;
	}

	/// <summary>
	/// Menu and Retry end at camera-local (-25, -15, -45) and (25, -15, -45), which is pixel (300,
	/// 120) and (500, 120).
	/// </summary>
	static GameObject EndScreen(GameObject camera, string name, out GameObject menu, out GameObject retry) {
		GameObject screen = Paint(Make(name, camera, 0, -15, 0));
		menu = Paint(Box("Menu", screen, -25, 0, -45, 30, 2, 10));
		retry = Paint(Box("Retry", screen, 25, 0, -45, 30, 2, 10));
		return screen;
	}

	static TextMesh Text(GameObject hud, string name, float z) {
		return Make(name, hud, -95, 0, z).AddComponent<TextMesh>();
	}

	/// <summary>
	/// Each shot is a painted 4 by 2 by 4 box tagged Bullet. Its script gets its own explosion
	/// sound and the shared explosion prefab.
	/// </summary>
	static GameObject Shot(string name, GameObject explosion) {
		GameObject shot = Paint(Box(name, null, 0, 0, 0, 4, 2, 4));
		Projectile_Script script = shot.AddComponent<Projectile_Script>();
		script.explosion = shot.AddComponent<AudioSource>();
		script.explosionPS = explosion;
		return Prefab(shot, "Bullet");
	}

	/// <summary>
	/// Width and depth are both size and height is fixed at 4, e.g. 8 gives 8 by 4 by 8.
	/// </summary>
	static GameObject Enemy(string name, float size) {
		return Paint(Box(name, null, 0, 0, 0, size, 4, size));
	}
}
