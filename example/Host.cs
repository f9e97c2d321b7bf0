/*
 * Host builds the whole scene once, as its camera field is initialised, then turns each text
 * command into changes to Input's state and calls to Scene.Frame. A move only sets the cursor and
 * runs no frame. Held keys stay held through every later frame until released, and only click and
 * wait advance time. Show reads back the HUD, messages, GUI.drawn, active panels, on-screen
 * buttons and clones, so a session is a run of commands with show wherever the state is wanted.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

/// <summary>
/// Plays the game from typed commands, one a line: move X Y, hold NAME..., release NAME...,
/// click X Y, wait N and show. Pixels have their origin bottom left, as the engine's mousePosition.
/// </summary>
public class Host {

	public readonly GameObject camera = Game.Build();

	// Runs one command and gives what it prints.
	public string Run(string line) {
		// Repeated spaces are dropped, so a blank line gives no words and prints nothing.
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) {
			return string.Empty;
		}
		switch (words[0]) {
		// A wrong word count or an unreadable number fails the guard and falls through to the
		// can't read reply.
		case "move" when words.Length == 3 && Pixel(words, out Vector3 pixel):
			Input.mousePosition = pixel;
			return string.Empty;
		case "click" when words.Length == 3 && Pixel(words, out Vector3 pixel):
			// The press and the release each get their own frame. GUI.Button reports a click only
			// when the button is up now and was held in the frame before.
			Input.mousePosition = pixel;
			Input.SetKey(KeyCode.Mouse0, true);
			Scene.Frame();
			Input.SetKey(KeyCode.Mouse0, false);
			Scene.Frame();
			return string.Empty;
		// The guard covers both words. Keys change only after every name has been read, so one bad
		// name leaves all keys as they were.
		case "hold" or "release" when words.Length > 1 && Keys(words, out List<KeyCode> keys):
			keys.ForEach(key => Input.SetKey(key, words[0] == "hold"));
			return string.Empty;
		// wait 0 is accepted and runs no frame; a negative or non-integer count is not read.
		case "wait" when words.Length == 2 && int.TryParse(words[1], out int frames) && frames >= 0:
			for (int i = 0; i < frames; i++) {
				Scene.Frame();
			}
			return string.Empty;
		case "show" when words.Length == 1:
			return Show();
		}
		return "can't read: " + line + Environment.NewLine;
	}

	static bool Pixel(string[] words, out Vector3 pixel) {
		// The non-short-circuit & runs both parses, so x and y are both definitely assigned for
		// the Vector3 below, which && would not guarantee for y. InvariantCulture makes 12.5 read
		// the same in any locale.
		bool read = float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float x) & float.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out float y);
		pixel = new Vector3(x, y, 0);
		return read;
	}

	// Key names as the engine's KeyCode, with Up, Down, Left and Right for the arrows.
	static bool Keys(string[] words, out List<KeyCode> keys) {
		keys = new List<KeyCode>();
		foreach (string name in words.Skip(1)) {
			// This reads as (neither form parses) or (the value is not defined). Up fails as is
			// and succeeds as UpArrow, while 42 parses as a number but is not a defined KeyCode,
			// so it is refused.
			if (!Enum.TryParse(name, out KeyCode key) && !Enum.TryParse(name + "Arrow", out key) || !Enum.IsDefined(key)) {
				return false;
			}
			keys.Add(key);
		}
		return true;
	}

	// What a player would see.
	string Show() {
		Main_Script main = camera.GetComponent<Main_Script>();
		var screen = new StringBuilder();
		TextMesh[] hud = { main.level_3DText, main.points_3DText, main.money_3DText, main.highScore_3DText, main.time_3DText };
		// Empty HUD texts are left out, so an unset row adds nothing to the line.
		screen.AppendLine("HUD: " + string.Join(" | ", hud.Select(text => text.text).Where(text => text != string.Empty)));
		screen.AppendLine("Messages: " + string.Join(" | ", main.text3D.Where(message => message != null).Select(message => message.GetComponent<TextMesh>().text)));
		// GUI rects are in pixels from the top left, unlike the bottom-left pixels that move and
		// click take.
		foreach (KeyValuePair<Rect, string> drawn in GUI.drawn) {
			screen.AppendLine(string.Format("GUI at ({0}, {1}, {2}, {3}): {4}", drawn.Key.x, drawn.Key.y, drawn.Key.width, drawn.Key.height, drawn.Value));
		}
		var panels = new Dictionary<string, GameObject> {
			{ "controls", main.controlsPlane }, { "credits", main.creditsPlane }, { "options", main.optionsPlane }, { "upgrades", main.upgradesPlane },
			{ "game over", main.gameOverScreen }, { "game won", main.gameWonScreen }, { "paused", main.gamePausedScreen },
		};
		// A panel is listed only when it and every parent are active.
		screen.AppendLine("Showing: " + string.Join(", ", panels.Where(panel => panel.Value.activeInHierarchy).Select(panel => panel.Key)));
		screen.AppendLine(string.Format(CultureInfo.InvariantCulture, "Splash {0:0.00}, black background {1:0.00}", main.splashScreen.renderer.material.color.a, main.blackBackground.renderer.material.color.a));
		Camera view = camera.camera;
		// Any live object with a collider and a parent is listed while its centre is on the 800 by
		// 600 screen, in the same pixels that click takes. Play_Btn at x -150 is pixel x -200 and
		// so is left out; at x -75 it prints as pixel 100 480.
		IEnumerable<string> buttons = Scene.Live().Where(o => o.GetComponent<Collider>() != null && o.transform.parent != null).Select(o => (o.name, view.WorldToScreenPoint(o.transform.position)))
			.Where(button => button.Item2.x >= 0 && button.Item2.x <= 800 && button.Item2.y >= 0 && button.Item2.y <= 600).Select(button => button.name + " at pixel " + Math.Round(button.Item2.x) + " " + Math.Round(button.Item2.y));
		screen.AppendLine("Buttons: " + string.Join(", ", buttons));
		screen.AppendLine("Cursor: " + (Screen.showCursor ? "shown" : "hidden"));
		// The player is found by its clone name. Root objects ending in (Clone), other than the
		// player, are listed after it.
		GameObject player = GameObject.Find("PlayerTank(Clone)");
		if (player != null) {
			screen.AppendLine(string.Format(CultureInfo.InvariantCulture, "Player at {0}, health {1:0.#}", player.transform.position, player.GetComponent<Player_Script>().playerHealth));
		}
		foreach (GameObject clone in Scene.Live().Where(o => o.transform.parent == null && o.name.EndsWith("(Clone)") && o != player)) {
			screen.AppendLine(clone.name + " at " + clone.transform.position);
		}
		return screen.ToString();
	}
}
