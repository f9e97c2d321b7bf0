// Stand-in for the Unity engine: time, input, screen, quality, saved settings, raycasts and the
// immediate-mode GUI. The host sets the held keys and the cursor before each frame, and reads what
// GUI drew in the last one.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine {

	public static class Time {

		public static float timeScale = 1;

		// Frames are a fixed 1/60 s of scaled time.
		public static float deltaTime {
			get { return timeScale / 60f; }
		}

		public static float time { get; internal set; }
	}

	public enum KeyCode { W, A, S, D, P, UpArrow, DownArrow, LeftArrow, RightArrow, Mouse0, Mouse1 }

	public static class Input {

		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
		static HashSet<KeyCode> heldBefore = new HashSet<KeyCode>();

		// Pixels, origin bottom left; the host moves it.
		public static Vector3 mousePosition { get; set; }

		public static void SetKey(KeyCode key, bool down) {
			if (down) {
				held.Add(key);
			}
			else {
				held.Remove(key);
			}
		}

		public static bool GetKey(KeyCode key) {
			return held.Contains(key);
		}

		public static bool GetKeyDown(KeyCode key) {
			return held.Contains(key) && !heldBefore.Contains(key);
		}

		public static bool GetMouseButton(int button) {
			return GetKey(KeyCode.Mouse0 + button);
		}

		public static bool GetMouseButtonDown(int button) {
			return GetKeyDown(KeyCode.Mouse0 + button);
		}

		public static bool GetMouseButtonUp(int button) {
			return !held.Contains(KeyCode.Mouse0 + button) && heldBefore.Contains(KeyCode.Mouse0 + button);
		}

		internal static void EndFrame() {
			heldBefore = new HashSet<KeyCode>(held);
		}

		internal static void Reset() {
			held.Clear();
			heldBefore.Clear();
			mousePosition = new Vector3(0, 0, 0);
		}
	}

	public static class Screen {
		public static bool showCursor = true;
	}

	public static class QualitySettings {

		static int level;

		public static int GetQualityLevel() {
			return level;
		}

		public static void IncreaseLevel() {
			level = System.Math.Min(level + 1, 5);
		}

		public static void DecreaseLevel() {
			level = System.Math.Max(level - 1, 0);
		}
	}

	// Kept as key=value lines in a small file in the working folder, so they survive a restart.
	public static class PlayerPrefs {

		const string File = "PlayerPrefs.txt";

		static Dictionary<string, int> Load() {
			return System.IO.File.Exists(File) ? System.IO.File.ReadAllLines(File).Select(line => line.Split('=')).ToDictionary(pair => pair[0], pair => int.Parse(pair[1], CultureInfo.InvariantCulture)) : new Dictionary<string, int>();
		}

		public static int GetInt(string key) {
			return Load().GetValueOrDefault(key);
		}

		public static void SetInt(string key, int value) {
			Dictionary<string, int> prefs = Load();
			prefs[key] = value;
			System.IO.File.WriteAllLines(File, prefs.Select(pair => pair.Key + "=" + pair.Value));
		}
	}

	public static class Physics {

		// The nearest live Collider that the ray enters within maxDistance.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) {
			hitInfo = new RaycastHit();
			foreach (Collider box in Scene.LiveColliders()) {
				float enter = Enter(ray, box);
				if (enter > 0 && enter <= maxDistance) {
					maxDistance = enter;
					hitInfo.transform = box.transform;
				}
			}
			return hitInfo.transform != null;
		}

		// Distance along the ray to where it enters the box, or -1 when it misses or starts inside.
		static float Enter(Ray ray, Collider box) {
			float enter = float.NegativeInfinity, leave = float.PositiveInfinity;
			Vector3 centre = box.transform.position;
			for (int axis = 0; axis < 3; axis++) {
				float low = centre[axis] - box.size[axis] / 2, high = centre[axis] + box.size[axis] / 2;
				float origin = ray.origin[axis], direction = ray.direction[axis];
				if (direction == 0) {
					if (origin < low || origin > high) {
						return -1;
					}
					continue;
				}
				float t1 = (low - origin) / direction, t2 = (high - origin) / direction;
				enter = System.Math.Max(enter, System.Math.Min(t1, t2));
				leave = System.Math.Min(leave, System.Math.Max(t1, t2));
			}
			return enter <= leave ? enter : -1;
		}
	}

	// Drawn in OnGUI, in GUI pixels (origin top left). What is drawn in a frame is kept in drawn
	// for the host to print.
	public static class GUI {

		public static readonly List<KeyValuePair<Rect, string>> drawn = new List<KeyValuePair<Rect, string>>();

		static Vector2 Cursor {
			get { return new Vector2(Input.mousePosition.x, 600 - Input.mousePosition.y); }
		}

		public static void Label(Rect position, string text) {
			drawn.Add(new KeyValuePair<Rect, string>(position, text));
		}

		// True in the frame the left button is released over the button.
		public static bool Button(Rect position, string text) {
			Label(position, "[" + text + "]");
			return Input.GetMouseButtonUp(0) && position.Contains(Cursor);
		}

		// The cell where the left button goes down in this frame, else selected.
		public static int Toolbar(Rect position, int selected, string[] texts) {
			if (Input.GetMouseButtonDown(0) && position.Contains(Cursor)) {
				selected = (int)((Cursor.x - position.x) / position.width * texts.Length);
			}
			Label(position, string.Join(" | ", texts.Select((text, i) => i == selected ? "*" + text + "*" : text)));
			return selected;
		}

		// The value under the cursor while the left button is held over the slider, else value.
		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue) {
			if (Input.GetMouseButton(0) && position.Contains(Cursor)) {
				value = leftValue + (rightValue - leftValue) * (Cursor.x - position.x) / position.width;
			}
			Label(position, "slider " + value.ToString("0.00", CultureInfo.InvariantCulture));
			return value;
		}
	}
}
