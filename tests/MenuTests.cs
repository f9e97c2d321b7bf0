/*
 * Checks the menu, options, shop, HUD and end-of-round screens. It clicks at the pixel points that
 * Show's Buttons and GUI lines report, then reads main's fields and the printed lines. The retry
 * and game-won screens are reached through pause or main.gameWon, with retry at 500 120 and menu
 * at 300 120.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The menu, options, shop, HUD, score and the screens that end or restart a round.
/// </summary>
public class MenuTests : Play {

	[Fact]
	public void MenuSlidesInWhileTheSplashFadesIn() {
		Do("wait 1");
		// One frame in, the Play button has moved one unit from menuOffPlay. By frame 80 each
		// button is at its on spot and the splash is at 0.8 alpha.
		Assert.Equal(main.menuOffPlay.position.x + 1, main.playButton.transform.position.x, 3);
		Do("wait 79");
		Assert.Equal(main.menuOnPlay.position, main.playButton.transform.position);
		Assert.Equal(main.menuOnCredits.position, main.creditsButton.transform.position);
		Assert.Equal(0.8f, main.splashScreen.renderer.material.color.a, 2);
		string[] screen = Show();
		Assert.Contains("HUD: ", screen);
		Assert.Contains("Buttons: Play_Btn at pixel 100 480, Controls_Btn at pixel 100 400, Options_Btn at pixel 100 320, Credits_Btn at pixel 100 240", screen);
		Assert.Contains("Cursor: shown", screen);
	}

	[Fact]
	public void PlaySpawnsTheTankAndShowsTheHud() {
		StartRound();
		Assert.Equal(main.playerSpawn.position, Player.transform.position);
		// The HUD time starts at 0 and reads 2 after 120 frames. By then the cursor is hidden, the
		// menu has slid back out, and the splash and black background have faded to nothing.
		Assert.Contains("HUD: Level: 1 | Score: 0 | Money: 0 | High Score: 0 | Time: 0", Show());
		Do("wait 120");
		string[] screen = Show();
		Assert.Contains("HUD: Level: 1 | Score: 0 | Money: 0 | High Score: 0 | Time: 2", screen);
		Assert.Contains("Cursor: hidden", screen);
		Assert.Equal(main.menuOffPlay.position, main.playButton.transform.position);
		Assert.True(main.splashScreen.renderer.material.color.a <= 0 && main.blackBackground.renderer.material.color.a <= 0);
	}

	[Fact]
	public void ControlsAndCreditsToggleTheirPanelAndCloseTheOthers() {
		// Controls is at 100 400 and Credits at 100 240. A second click on Credits closes it and
		// leaves Showing empty.
		Do("wait 80", "click 100 400");
		Assert.Contains("Showing: controls", Show());
		Do("click 100 240");
		Assert.Contains("Showing: credits", Show());
		Do("click 100 240");
		Assert.Contains("Showing: ", Show());
		// Opening Options and then Controls closes Options, so none of its GUI lines remain.
		Do("click 100 320", "click 100 400");
		string[] screen = Show();
		Assert.Contains("Showing: controls", screen);
		Assert.DoesNotContain(screen, line => line.StartsWith("GUI"));
	}

	[Fact]
	public void OptionsSetVolumeDifficultyAndQuality() {
		int quality = QualitySettings.GetQualityLevel();
		Do("wait 80", "click 100 320");
		string[] screen = Show();
		Assert.Contains("Showing: options", screen);
		Assert.Contains("GUI at (250, 225, 100, 25): Volumne", screen);
		Assert.Contains("GUI at (350, 275, 180, 20): Easy | *Medium* | Hard", screen);
		// The three clicks set the volumes, then difficulty 2, then raise quality by 2. Clicks at
		// 380 315 and 395 265 take them back to difficulty 0 and the starting quality.
		Do("click 400 362", "click 500 315", "click 485 265");
		Assert.Equal(0.25f, main.music.volume);
		Assert.Equal(0.5f, main.buttonClick.volume);
		Assert.Equal(2, main.getDifficulty());
		Assert.Equal(quality + 2, QualitySettings.GetQualityLevel());
		Do("click 380 315", "click 395 265");
		Assert.Equal(0, main.getDifficulty());
		Assert.Equal(quality, QualitySettings.GetQualityLevel());
		// Starting a round carries the 0.5 volume to the tank's fire sound.
		Do("click 100 480", "wait 1");
		Assert.Equal(0.5f, Player.fire_01.volume);
	}

	[Fact]
	public void ShopPausesAndSellsUpgradesForMoney() {
		StartRound();
		// The shop at 700 540 stops time. A primary click with no money leaves the level at 1.
		Do("click 700 540");
		Assert.Contains("Showing: upgrades", Show());
		Assert.Equal(0, Time.timeScale);
		Do("click 250 362");
		Assert.Equal(1, Player.primWeaponLevel);
		main.setMoney(100);
		// 100 buys one level of each, at 40, 30 and 30, leaving 0. The primary upgrade shows as
		// reloadSpeed 200, and the next one costs 120.
		Do("click 250 362", "click 250 287", "click 250 212");
		Assert.Equal(0, main.getMoney());
		Assert.Equal(200, Player.reloadSpeed);
		Assert.Equal(2, Player.secndWeaponLevel);
		Assert.Equal(Player.level2TankArmor, Player.tankBody.renderer.material.mainTexture);
		Assert.Contains("GUI at (325, 225, 150, 25): Primary Weapon:   $120", Show());
		Do("click 700 540");
		Assert.Contains("Showing: ", Show());
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void UpgradePricesRiseAndStopAtLevelThree() {
		StartRound();
		main.setMoney(1000);
		// With 1000, the second levels cost 40, 30 and 30 and the third 120, 100 and 100. Clicks
		// past level three charge nothing, so 1000 - 420 = 580 is left.
		Do("click 700 540", "click 250 362", "click 250 287", "click 250 212");
		string[] screen = Show();
		Assert.Contains("GUI at (325, 225, 150, 25): Primary Weapon:   $120", screen);
		Assert.Contains("GUI at (325, 300, 150, 25): Secondary Weapon: $100", screen);
		Assert.Contains("GUI at (325, 375, 150, 25): Armor:            $100", screen);
		Do("click 250 362", "click 250 287", "click 250 212");
		Assert.Equal(1000 - 40 - 30 - 30 - 120 - 100 - 100, main.getMoney());
		Do("click 250 362", "click 250 287", "click 250 212");
		screen = Show();
		Assert.Contains("GUI at (325, 225, 200, 25): Primary Weapon:   Fully Leveled", screen);
		Assert.Contains("GUI at (325, 375, 200, 25): Armor:   Fully Leveled", screen);
		Assert.Equal(3, Player.primWeaponLevel);
		Assert.Equal(1000 - 40 - 30 - 30 - 120 - 100 - 100, main.getMoney());
		// Closing the shop, then a retry from the pause, brings the shop's prices back to 40, 30
		// and 30.
		Do("click 700 540", "hold P", "wait 1", "release P", "click 500 120", "wait 1", "click 700 540");
		screen = Show();
		Assert.Contains("GUI at (325, 225, 150, 25): Primary Weapon:   $40", screen);
		Assert.Contains("GUI at (325, 300, 150, 25): Secondary Weapon: $30", screen);
		Assert.Contains("GUI at (325, 375, 150, 25): Armor:            $30", screen);
	}

	[Fact]
	public void LevelRisesAtEachThresholdAgainstTheWholePoints() {
		StartRound();
		// Points add up: 11 reaches level 2, 22 stays there, 23 reaches 3, 37 stays, 38 reaches 4.
		foreach ((int points, int level) in new[] { (11, 2), (11, 2), (1, 3), (14, 3), (1, 4) }) {
			main.addPoints(points);
			Do("wait 2");
			Assert.Equal(level, main.getLevel());
		}
		Assert.StartsWith("HUD: Level: 4 | Score: 38", Show()[0]);
	}

	[Fact]
	public void RetryAndMenuClearTheRoundAndStartAgain() {
		StartRound();
		Place(Spawner.enemyJeep, 0, -300);
		main.addPoints(10);
		main.setMoney(50);
		for (int i = 0; i < 5; i++) {
			main.create3DText("Message " + i);
		}
		// The round gets prints, a shell, a jeep, a money drop, messages, points and money, so
		// retry has each kind of thing to clear.
		Do("hold W", "wait 30", "release W", "click 400 500", "wait 60");
		Object.Instantiate(Spawner.enemyJeep.GetComponent<EnemyJeep_Script>().moneyPrefab, new Vector3(0, 0, 200), Quaternion.identity);
		Assert.NotEmpty(Clones("TankTreadPrints"));
		Assert.NotEmpty(Clones("Projectile"));
		Do("hold P", "wait 1", "release P", "click 500 120", "wait 1");
		// Retry keeps the 10 points as the high score and puts a single tank back at the spawn.
		Assert.Contains("HUD: Level: 1 | Score: 0 | Money: 0 | High Score: 10 | Time: 0", Show());
		Assert.Contains("Messages: ", Show());
		Assert.Empty(Enemies());
		Assert.Empty(Clones("EnemyHealthBar"));
		Assert.Empty(GameObject.FindGameObjectsWithTag("Bullet"));
		Assert.Empty(GameObject.FindGameObjectsWithTag("Clear"));
		Assert.Equal(main.playerSpawn.position, Assert.Single(Clones("PlayerTank")).transform.position);

		main.create3DText("After retry");
		// Menu from the pause removes the tank and clears the messages. After 80 frames the
		// buttons and cursor are back.
		Do("hold P", "wait 1", "release P", "click 300 120", "wait 80");
		Assert.Null(Player);
		Assert.Contains("Messages: ", Show());
		Assert.Contains("Buttons: Play_Btn at pixel 100 480, Controls_Btn at pixel 100 400, Options_Btn at pixel 100 320, Credits_Btn at pixel 100 240", Show());
		Assert.Contains("Cursor: shown", Show());
	}

	[Fact]
	public void HighScoreFollowsTheScoreAndSurvivesARestart() {
		StartRound();
		main.addPoints(7);
		Do("wait 2");
		Assert.Contains("High Score: 7", Show()[0]);
		// Restart builds a new host without deleting PlayerPrefs.txt, so the high score of 7 is
		// still there.
		Restart();
		StartRound();
		Assert.Contains("HUD: Level: 1 | Score: 0 | Money: 0 | High Score: 7 | Time: 0", Show());
	}

	[Fact]
	public void GameWonScreenOffersRetryAndMenu() {
		StartRound();
		main.gameWon();
		Assert.Contains("Showing: game won", Show());
		// Retry on the game-won screen closes it and keeps a tank. After a second win, opening the
		// shop and then clicking menu closes both, removes the tank and makes the menu active.
		Do("click 500 120", "wait 1");
		Assert.Contains("Showing: ", Show());
		Assert.NotNull(Player);
		main.gameWon();
		Do("click 700 540", "click 300 120", "wait 1");
		Assert.Contains("Showing: ", Show());
		Assert.False(main.upgradesOn);
		Assert.Null(Player);
		Assert.True(main.getMenuActive());
	}
}
