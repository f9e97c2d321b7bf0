using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The scene is shared state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test plays a new game through example/'s host, from an emptied scene and no saved score.
/// </summary>
public abstract class Play {

	protected Host host;
	protected Main_Script main;

	protected Play() {
		File.Delete("PlayerPrefs.txt");
		Restart();
	}

	protected void Restart() {
		host = new Host();
		main = host.camera.GetComponent<Main_Script>();
	}

	protected EnemySpawn_Script Spawner {
		get { return main.GetComponent<EnemySpawn_Script>(); }
	}

	protected static Player_Script Player {
		get { return GameObject.Find("PlayerTank(Clone)")?.GetComponent<Player_Script>(); }
	}

	protected void Do(params string[] commands) {
		foreach (string command in commands) {
			Assert.Equal(string.Empty, host.Run(command));
		}
	}

	// Runs frames until seen, at most the given number.
	protected void WaitFor(System.Func<bool> seen, int frames) {
		while (!seen()) {
			Assert.True(frames-- > 0, "not seen in time");
			Do("wait 1");
		}
	}

	// The lines that show prints.
	protected string[] Show() {
		return host.Run("show").Split('\n');
	}

	// The menu slides in, then a click on Play.
	protected void StartRound() {
		Do("wait 80", "click 100 480", "wait 1");
	}

	protected static GameObject[] Clones(string name) {
		return Scene.Live().Where(o => o.name == name + "(Clone)").ToArray();
	}

	protected static GameObject[] Enemies() {
		return GameObject.FindGameObjectsWithTag("Enemy");
	}

	// A clone of the prefab on the ground, facing +z, as a spawn or a drop places it.
	protected static GameObject Place(GameObject prefab, float x, float z) {
		return (GameObject)Object.Instantiate(prefab, new Vector3(x, 0, z), Quaternion.identity);
	}

	// A shot as a shooter fires it, flying along +z from z.
	protected static Projectile_Script Shoot(GameObject prefab, string firedFrom, string type, float x, float z) {
		var shot = Place(prefab, x, z).GetComponent<Projectile_Script>();
		shot.setFiredFrom(firedFrom);
		shot.setTypeOfProjectile(type);
		return shot;
	}

	// Distance on the ground, as the scripts measure it.
	protected static float Distance(Vector3 a, Vector3 b) {
		return Mathf.Sqrt(Mathf.Pow(a.x - b.x, 2) + Mathf.Pow(a.z - b.z, 2));
	}

	// An enemy's health, as its health bar (15 above it, health / 0.125 wide) shows it.
	protected static float BarHealth(GameObject enemy) {
		GameObject bar = Clones("EnemyHealthBar").OrderBy(b => Distance(b.transform.position, enemy.transform.position + new Vector3(0, 0, 15))).First();
		return bar.transform.localScale.x * 0.125f;
	}
}
