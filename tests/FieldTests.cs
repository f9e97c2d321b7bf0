/*
 * Plays a started round through the host's text commands and checks the field in the live scene.
 * Each test starts from the fresh game that Play's constructor builds. It advances frames with Do
 * and WaitFor, then reads back transforms, clone counts, player fields and the lines Show prints.
 * Enemies, shots and drops come from Place and Shoot, which clone the spawner's prefabs straight
 * into the scene, so their counts do not wait on the wave timer. Clone counts are exact because
 * Clones matches only live objects named after their prefab plus "(Clone)", and a Destroy removes
 * its object only at the end of a frame.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The round on the field: the player's tank, its guns, the waves, the enemies, shots and drops.
/// </summary>
public class FieldTests : Play {

	/// <summary>
	/// The facing on the ground is +z turned by the transform's rotation, so a quarter turn with D
	/// gives (1, 0, 0).
	/// </summary>
	static Vector3 Forward(Transform turned) {
		return turned.rotation * new Vector3(0, 0, 1);
	}

	[Fact]
	public void TankDrivesSteersAndStaysInsideTheBoundaries() {
		StartRound();
		Transform tank = Player.transform;
		Do("hold W", "wait 30");
		// Thirty frames of W bring the tank to about z 23.4. Over the same frames the tread
		// texture scrolls to 0.3, and the camera keeps the tank's z.
		Assert.Equal(23.4f, tank.position.z, 1);
		Assert.Equal(0.3f, Player.tankTreads.renderer.material.GetTextureOffset("_MainTex").y, 2);
		Assert.Equal(tank.position.z, host.camera.transform.position.z);
		Do("release W", "wait 1");
		float before = tank.position.z;
		Do("wait 1");
		float step = tank.position.z - before;
		Do("wait 1");
		// Once W is released the tank coasts and slows. If one coasting frame moves it s, the next
		// moves it 0.8 s; for example, 1.0 then 0.8 units.
		Assert.Equal(step * 0.8f, tank.position.z - before - step, 3);
		// A and D turn 2 degrees a frame, the other way round in reverse.
		foreach ((string keys, float x, float z) in new[] { ("hold D", 1f, 0f), ("release D\nhold A", 0f, 1f), ("hold S", 1f, 0f), ("release A\nhold D", 0f, 1f) }) {
			// Forty-five frames make 90 degrees, so the facing alternates between +x and +z. Going
			// forward, D then A; with S held, A then D.
			Do(keys.Split('\n'));
			Do("wait 45");
			Assert.Equal(x, Forward(tank).x, 3);
			Assert.Equal(z, Forward(tank).z, 3);
		}
		float reversing = tank.position.z;
		Do("wait 10");
		// S and D are still held, so ten frames in reverse take the tank more than 5 units back
		// along z.
		Assert.True(tank.position.z < reversing - 5);
		Do("release S D", "wait 1");
		Assert.Equal(tank.position.x, host.camera.transform.position.x);
		Do("hold W", "wait 600", "release W", "wait 30");
		// After 600 frames of W and 30 of coasting, the boundary has held the tank between z 440
		// and 450.
		Assert.InRange(tank.position.z, 440, 450);
		Do("move 600 300", "wait 100");
		Assert.Equal(1, Forward(Player.tankTurret.transform).x, 2);
		// With the mouse at pixel 600 300, the turret settles on +x within 100 frames, and the
		// reticule sits 50 units past the camera in x.
		Assert.Equal(host.camera.transform.position.x + 50, main.reticuleCenter.transform.position.x, 3);
	}

	[Fact]
	public void TreadPrintsFallEveryNineUnitsAndFadeAway() {
		StartRound();
		Do("hold W", "wait 40", "release W");
		// The z of each print still live after 40 frames, in scene order.
		float[] printed = Clones("TankTreadPrints").Select(p => p.transform.position.z).ToArray();
		Assert.True(printed.Length >= 3);
		// Prepending the first print's z measures its gap from z 0. Every print then lies 9 to
		// 10.1 units past the one before it.
		Assert.All(printed.Zip(printed.Skip(1), (a, b) => b - a).Prepend(printed[0]), gap => Assert.InRange(gap, 9, 10.1f));
		Do("wait 100");
		// A hundred frames on, the oldest print's child has faded below 0.6 alpha. A hundred more
		// frames remove every print.
		Assert.True(Clones("TankTreadPrints")[0].GetComponent<TankTread_Script>().child.renderer.material.color.a < 0.6f);
		Do("wait 100");
		Assert.Empty(Clones("TankTreadPrints"));
	}

	[Fact]
	public void MainGunFiresOnlyWithAFullReloadBar() {
		StartRound();
		// The first click fires at once, and the reload bar reads 150. A second click within 6
		// frames fires nothing. The gun flash is still on then and goes out one frame later.
		Do("click 400 500");
		Assert.Single(Clones("Projectile"));
		Transform bar = Player.reloadBar.transform;
		Assert.Equal(150, bar.localScale.z);
		Do("click 400 500", "wait 6");
		Assert.Single(Clones("Projectile"));
		Assert.True(Player.tankGunFlash.active);
		Do("wait 1");
		Assert.False(Player.tankGunFlash.active);
		// Twelve frames after the first shot, a click fires again. A click at 700 540 opens the
		// shop instead of firing.
		Do("wait 5", "click 400 500");
		Assert.Equal(2, Clones("Projectile").Length);
		Do("wait 20", "click 700 540");
		Assert.Equal(2, Clones("Projectile").Length);
	}

	[Fact]
	public void ReloadBarCapsAtFullAndFiresFromFifteenFramesOn() {
		StartRound();
		Transform bar = Player.reloadBar.transform;
		// Fifteen frames pass between the first shot and the second hold. The bar has grown to
		// 2100, fourteen steps of 150, which is short of full, so nothing fires.
		Do("hold Mouse0", "wait 1", "release Mouse0", "wait 13", "hold Mouse0", "wait 1");
		Assert.Equal(2100, bar.localScale.z);
		Assert.Single(Clones("Projectile"));
		Do("release Mouse0", "wait 1");
		// One more step would make 2250, but the bar stops at 2150. With the bar full, the held
		// button fires on the next frame.
		Assert.Equal(2150, bar.localScale.z);
		Assert.Equal(-51, bar.localPosition.z);
		Do("hold Mouse0", "wait 1");
		Assert.Equal(2, Clones("Projectile").Length);
		Player.upgradePlayer("primary");
		Player.upgradePlayer("primary");
		Do("release Mouse0", "wait 50");
		// Two primary upgrades still leave the full bar at 2150.
		Assert.Equal(2150, bar.localScale.z);
	}

	[Fact]
	public void MachineGunFiresOnceThenInBurstsThenWhileHeld() {
		StartRound();
		// One click spans two frames. A second click straight after it fires nothing; a click ten
		// frames later fires again.
		string[] rightClick = { "hold Mouse1", "wait 1", "release Mouse1", "wait 1" };
		Do(rightClick);
		Do(rightClick);
		Assert.Single(Clones("Bullet"));
		Do("wait 10");
		Do(rightClick);
		Assert.Equal(2, Clones("Bullet").Length);
		Player.upgradePlayer("secondary");
		Do("wait 10");
		Do(rightClick);
		// With one secondary upgrade, a single click fires a burst: three bullets within five
		// frames, taking the count from 2 to 5.
		Do("wait 5");
		Assert.Equal(5, Clones("Bullet").Length);
		Player.upgradePlayer("secondary");
		Do("hold Mouse1", "wait 31", "release Mouse1", "wait 10");
		// After a second upgrade, holding for 31 frames adds four more bullets, from 5 to 9.
		Assert.Equal(9, Clones("Bullet").Length);
	}

	[Fact]
	public void WavesComeEveryTwentySecondsWithAnEnemyALevel() {
		// No wave comes in the menu. After Play there are no enemies for 290 frames, then one by
		// frame 310, spawned 480 to 500 units from the origin.
		Do("wait 400");
		Assert.Empty(Enemies());
		StartRound();
		Do("wait 290");
		Assert.Empty(Enemies());
		Do("wait 20");
		Assert.InRange(Distance(Assert.Single(Enemies()).transform.position, new Vector3(0, 0, 0)), 480, 500);
		Spawner.destroyEnemies();
		// Ten points lift the level to 2, so the wave about 1190 frames later brings two enemies.
		main.addPoints(10);
		Do("wait 1170");
		Assert.Empty(Enemies());
		Do("wait 20");
		Assert.Equal(2, Enemies().Length);
		// A retry (pause, then click 500 120) takes the level back to 1, so the first wave after
		// it has a single enemy.
		Do("wait 600", "hold P", "wait 1", "release P", "click 500 120", "wait 1190");
		Assert.Empty(Enemies());
		Do("wait 20");
		Assert.Single(Enemies());
	}

	[Fact]
	public void EnemyKindsFollowDifficultyAndLevel() {
		// The first pass reaches level 5 on the difficulty that 440 315 picks and expects no
		// helicopter. The second reaches level 6 on the Hard click 500 315 and expects one. Each
		// pass restarts the host to choose in options first.
		foreach ((string difficulty, int level, bool helicopters) in new[] { ("click 440 315", 5, false), ("click 500 315", 6, true) }) {
			Restart();
			Do("wait 80", "click 100 320", difficulty);
			StartRound();
			// The points grow each step (10, 13, 16, 20 and so on), with a frame after each so the
			// level can update.
			for (int points = 10; main.getLevel() < level; points = (int)(points * 1.2f) + 1) {
				main.addPoints(points);
				Do("wait 1");
			}
			var kinds = new System.Collections.Generic.HashSet<string>();
			// Four waves come, the first 300 frames in and the rest 1200 apart, each with one
			// enemy per level. Clearing every wave keeps the counts from piling up.
			for (int wave = 0; wave < 4; wave++) {
				Do(wave == 0 ? "wait 300" : "wait 1200");
				Assert.Equal(level, Enemies().Length);
				kinds.UnionWith(Enemies().Select(e => e.name));
				Spawner.destroyEnemies();
			}
			Assert.Equal(helicopters, kinds.Contains("EnemyHelicopter(Clone)"));
		}
	}

	[Fact]
	public void JeepChasesThenCirclesFiringBullets() {
		StartRound();
		// Placed at z -150, the jeep covers 60 units in 60 frames. Its health bar stays 14 to 16
		// units ahead of it in z.
		GameObject jeep = Place(Spawner.enemyJeep, 0, -150);
		Do("wait 60");
		Assert.InRange(jeep.transform.position.z, -91, -89);
		Assert.InRange(BarPosition().z - jeep.transform.position.z, 14, 16);
		Do("wait 300");
		// After 300 more frames, the jeep keeps 30 to 60 units from the tank, has fired bullets
		// marked EnemyJeep, and has hurt the player.
		Assert.InRange(Distance(jeep.transform.position, Player.transform.position), 30, 60);
		Assert.Contains(Clones("Bullet"), b => b.GetComponent<Projectile_Script>().getFiredFrom() == "EnemyJeep");
		Assert.True(Player.playerHealth < 100);
	}

	Vector3 BarPosition() {
		// Fails unless exactly one enemy health bar is live.
		return Assert.Single(Clones("EnemyHealthBar")).transform.position;
	}

	[Fact]
	public void EnemyTankStopsAtFiftyUnitsAndFiresShells() {
		StartRound();
		GameObject tank = Place(Spawner.enemyTank, 0, -80);
		// The tank fires its first shell within 200 frames, by which time it has stopped near z
		// -50 with its gun flash on.
		WaitFor(() => Clones("Projectile").Length > 0, 200);
		Assert.Equal("EnemyTank", Clones("Projectile")[0].GetComponent<Projectile_Script>().getFiredFrom());
		Assert.True(tank.GetComponent<EnemyTank_Script>().tankGunFlash.active);
		Vector3 stopped = tank.transform.position;
		Assert.InRange(stopped.z, -50.5f, -49.5f);
		Do("wait 15");
		// It stays put for 15 frames. The one shell costs 10 health, which the health bar shows as
		// a 0.9 x scale.
		Assert.Equal(stopped, tank.transform.position);
		Assert.Equal(90, Player.playerHealth);
		Assert.Equal(0.9f, Player.healthBar.transform.localScale.x, 3);
	}

	[Fact]
	public void HelicopterFiresMissilesFromEitherSideThenBulletsUpClose() {
		StartRound();
		GameObject helicopter = Place(Spawner.enemyHelicopter, 0, -80);
		// While the tank drives forward, the helicopter fires only missiles: the first one right
		// of x 3, a later one left of x -3.
		Do("hold W");
		WaitFor(() => Clones("Missile").Length > 0, 70);
		Assert.True(Clones("Missile")[0].transform.position.x > 3);
		WaitFor(() => Clones("Missile").Any(m => m.transform.position.x < -3), 70);
		Assert.Empty(Clones("Bullet"));
		Do("release W");
		// Once the tank stops, bullets marked EnemyHelicopter come within 200 frames, with the
		// helicopter 40 to 60 units away.
		WaitFor(() => Clones("Bullet").Any(b => b.GetComponent<Projectile_Script>().getFiredFrom() == "EnemyHelicopter"), 200);
		Assert.InRange(Distance(helicopter.transform.position, Player.transform.position), 40, 60);
	}

	[Fact]
	public void ShotsFlyDamageAndExpire() {
		StartRound();
		GameObject missiles = Spawner.enemyHelicopter.GetComponent<EnemyHelicopter_Script>().projectile;
		GameObject bullets = Spawner.enemyJeep.GetComponent<EnemyJeep_Script>().bulletPrefab;
		GameObject shells = Spawner.enemyTank.GetComponent<EnemyTank_Script>().projectile;
		// Three shots fly along +z from z -40, -80 and -120. One frame moves the shell 4 units.
		Shoot(shells, "EnemyTank", "Shell", 0, -40);
		Shoot(missiles, "EnemyHelicopter", "Missile", 0, -80);
		Shoot(bullets, "EnemyJeep", "Bullet", 0, -120);
		Do("wait 1");
		Assert.Equal(-36, Clones("Projectile")[0].transform.position.z);
		Do("wait 40");
		// All three hit within 40 frames: the shell for 10, the missile for 20, the bullet for 2.
		// The shell and the missile leave explosions; the bullet leaves none.
		Assert.Equal(100 - 10 - 20 - 2, Player.playerHealth);
		Assert.Equal(2, Clones("Explosion").Length);
		// A player shell at x 100 meets nothing. It lives 100 frames and explodes on the 101st.
		Shoot(shells, "Player", "Shell", 100, 0);
		Do("wait 100");
		Assert.Single(Clones("Projectile"));
		Do("wait 1");
		Assert.Empty(Clones("Projectile"));
		Assert.Equal(3, Clones("Explosion").Length);
	}

	[Fact]
	public void ShotsSpareTheirOwnKind() {
		// In the menu there is no tank to chase, so the enemies hold still.
		GameObject jeep = Place(Spawner.enemyJeep, 0, 60);
		GameObject tank = Place(Spawner.enemyTank, 0, 120);
		// The jeep bullet fired from z 40 passes the jeep at 60, whose bar still shows 10, and
		// reaches the tank at 120, whose bar shows 38.
		Shoot(Spawner.enemyJeep.GetComponent<EnemyJeep_Script>().bulletPrefab, "EnemyJeep", "Bullet", 0, 40);
		Do("wait 30");
		Assert.Equal(10, BarHealth(jeep));
		Assert.Equal(38, BarHealth(tank));
		StartRound();
		// A player bullet fired from behind the player's tank flies through it without cost.
		Shoot(Player.bulletPrefab, "Player", "Bullet", 0, -20);
		Do("wait 20");
		Assert.Equal(100, Player.playerHealth);
	}

	[Fact]
	public void KillsScoreLeaveMoneyAndRaiseTheLevel() {
		StartRound();
		GameObject jeep = Place(Spawner.enemyJeep, 0, 300);
		GameObject tank = Place(Spawner.enemyTank, 300, 0);
		GameObject helicopter = Place(Spawner.enemyHelicopter, -300, 0);
		Do("wait 1");
		// The player shell, fired 20 units behind the jeep, kills it; direct damage kills the tank
		// and the helicopter.
		Shoot(Player.projectilePrefab as GameObject, "Player", "Shell", 0, 280);
		Do("wait 10");
		tank.GetComponent<EnemyTank_Script>().DoDamage(40);
		helicopter.GetComponent<EnemyHelicopter_Script>().DoDamage(60);
		Do("wait 1");
		Assert.Empty(Enemies());
		Assert.Empty(Clones("EnemyHealthBar"));
		Assert.Equal(3, Clones("Money").Length);
		// Two frames let the messages and the HUD update. The messages list newest first, and
		// Money stays 0 because no drop is picked up.
		Do("wait 2");
		string[] screen = Show();
		Assert.Contains("Messages: Heli Killed | Tank Killed | Jeep Killed", screen);
		Assert.StartsWith("HUD: Level: 2 | Score: 30 | Money: 0", screen[0]);
	}

	[Fact]
	public void PickupsAddMoneyAndHealthAndTheChestIsTaken() {
		StartRound();
		GameObject jeep = Spawner.enemyJeep;
		Player.playerHealth = 85;
		// The tank drives over money at z 15 and health at 30 and 45. The first health pack lifts
		// 85 to 95, and money reaches 10.
		Place(jeep.GetComponent<EnemyJeep_Script>().moneyPrefab, 0, 15);
		Place(jeep.GetComponent<EnemyJeep_Script>().healthPrefab, 0, 30);
		Place(jeep.GetComponent<EnemyJeep_Script>().healthPrefab, 0, 45);
		Do("hold W", "wait 35");
		Assert.Equal(95, Player.playerHealth);
		Assert.Equal(10, main.getMoney());
		// The second health pack stops at 100 rather than 105. Nothing tagged Clear is left except
		// tread prints.
		Do("wait 20");
		Assert.Equal(100, Player.playerHealth);
		Assert.DoesNotContain(GameObject.FindGameObjectsWithTag("Clear"), o => o.name != "TankTreadPrints(Clone)");
		Do("release W", "hold S", "wait 150");
		// After 150 frames in reverse, no object named TreasureChest remains.
		Assert.Null(GameObject.Find("TreasureChest"));
	}

	[Fact]
	public void HitsHurtLessWithArmourAndDeathEndsTheRound() {
		StartRound();
		Player.upgradePlayer("armor");
		Player.upgradePlayer("armor");
		Shoot(Spawner.enemyHelicopter.GetComponent<EnemyHelicopter_Script>().projectile, "EnemyHelicopter", "Missile", 0, -40);
		Do("wait 20");
		// Two armour upgrades cut a 20-point missile to a third, leaving 100 - 6.667. The body
		// shows the level-three armour texture.
		Assert.Equal(100 - 20 / 3f, Player.playerHealth, 3);
		Assert.Equal(Player.level3TankArmor, Player.tankBody.renderer.material.mainTexture);
		Player.DoDamage(300);
		Do("wait 2");
		// After 300 damage, within two frames the tank is gone, the game-over screen shows, and
		// time stops.
		Assert.Null(Player);
		Assert.Contains("Showing: game over", Show());
		Assert.Equal(0, Time.timeScale);
	}

	[Fact]
	public void PauseFreezesTheFieldUntilPAgainButNotInTheShop() {
		StartRound();
		GameObject jeep = Place(Spawner.enemyJeep, 0, -300);
		// Pause comes after 20 frames of driving and a shot, so a jeep, a shell and a tread print
		// are all in motion.
		Do("hold W", "wait 20", "click 400 500", "hold P", "wait 1", "release P", "wait 1");
		Assert.Contains("Showing: paused", Show());
		Transform print = Clones("TankTreadPrints")[0].GetComponent<TankTread_Script>().child.transform;
		Vector3 jeepAt = jeep.transform.position, shellAt = Clones("Projectile")[0].transform.position, tankAt = Player.transform.position;
		float printAlpha = print.renderer.material.color.a;
		string hud = Show()[0];
		// These 400 frames run past the first wave, which comes by frame 310, yet no wave arrives.
		// Nothing moves, fades or counts.
		Do("wait 400");
		Assert.Equal(jeepAt, jeep.transform.position);
		Assert.Equal(shellAt, Clones("Projectile")[0].transform.position);
		Assert.Equal(tankAt, Player.transform.position);
		Assert.Equal(printAlpha, print.renderer.material.color.a);
		Assert.Equal(hud, Show()[0]);
		Assert.Single(Enemies());
		// Pressing P again closes the pause, and the jeep moves on. In the shop, holding P for two
		// frames leaves the shop open and time stopped.
		Do("release W", "hold P", "wait 1", "release P", "wait 1");
		Assert.Contains("Showing: ", Show());
		Assert.NotEqual(jeepAt, jeep.transform.position);
		Do("click 700 540", "hold P", "wait 2");
		Assert.Contains("Showing: upgrades", Show());
		Assert.Equal(0, Time.timeScale);
	}

	[Fact]
	public void MessagesStackFiveAndTheOldestFades() {
		StartRound();
		// Of six messages only the newest five show. The oldest shown is fifth, at (-95, 0, -45).
		for (int i = 1; i <= 6; i++) {
			main.create3DText("Message " + i);
		}
		Do("wait 1");
		Assert.Contains("Messages: Message 6 | Message 5 | Message 4 | Message 3 | Message 2", Show());
		Assert.Equal(new Vector3(-95, 0, -45), main.text3D[4].transform.localPosition);
		// That message fades over the next 100 frames and is gone by 150, leaving four.
		Do("wait 100");
		Assert.InRange(main.text3D[4].renderer.material.color.a, 0.01f, 0.6f);
		Do("wait 50");
		Assert.Contains("Messages: Message 6 | Message 5 | Message 4 | Message 3", Show());
	}
}
