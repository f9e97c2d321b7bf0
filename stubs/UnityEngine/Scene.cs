// Stand-in for the Unity engine: the scene and its frame loop, which the host drives. A frame runs
// Start on each live MonoBehaviour not yet started, Update, LateUpdate, the trigger enters, OnGUI,
// then the deferred Destroys; then Time advances.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public static class Scene {

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<GameObject> destroyed = new List<GameObject>();
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		// The live objects: in the scene, active, with every parent active.
		public static IEnumerable<GameObject> Live() {
			return objects.Where(o => o.activeInHierarchy);
		}

		internal static IEnumerable<Collider> LiveColliders() {
			return Live().Select(o => o.GetComponent<Collider>()).Where(c => c != null);
		}

		// Empties the scene, so a new run starts clean.
		public static void Clear() {
			objects.Clear();
			destroyed.Clear();
			touching.Clear();
			Input.Reset();
			Time.time = 0;
			Time.timeScale = 1;
		}

		// Takes an object and its children out of the scene: a prefab, only ever instantiated.
		public static void MakePrefab(GameObject prefab) {
			objects.Remove(prefab);
			foreach (Transform child in prefab.transform.children) {
				MakePrefab(child.gameObject);
			}
		}

		public static void Frame() {
			List<MonoBehaviour> behaviours = objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
			foreach (MonoBehaviour behaviour in behaviours.Where(b => !b.started && b.gameObject.activeInHierarchy)) {
				behaviour.started = true;
				Send(behaviour, "Start");
			}
			void SendToStarted(string message) {
				foreach (MonoBehaviour behaviour in behaviours.Where(b => b.started && b.gameObject.activeInHierarchy)) {
					Send(behaviour, message);
				}
			}
			SendToStarted("Update");
			SendToStarted("LateUpdate");
			SendTriggerEnters();
			GUI.drawn.Clear();
			SendToStarted("OnGUI");
			foreach (GameObject gone in destroyed.ToList()) {
				gone.transform.parent?.children.Remove(gone.transform);
				Remove(gone);
			}
			destroyed.Clear();
			Input.EndFrame();
			Time.time += Time.deltaTime;
		}

		static void Remove(GameObject gone) {
			gone.destroyed = true;
			gone.components.ForEach(c => c.destroyed = true);
			objects.Remove(gone);
			foreach (Transform child in gone.transform.children) {
				Remove(child.gameObject);
			}
		}

		// Each pair of live, started objects with Colliders whose boxes begin to overlap this frame.
		static void SendTriggerEnters() {
			List<Collider> boxes = LiveColliders().Where(c => c.gameObject.components.OfType<MonoBehaviour>().All(b => b.started)).ToList();
			var overlapping = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < boxes.Count; i++) {
				for (int j = i + 1; j < boxes.Count; j++) {
					if (Overlap(boxes[i], boxes[j])) {
						overlapping.Add((boxes[i], boxes[j]));
						if (!touching.Contains((boxes[i], boxes[j]))) {
							SendTriggerEnter(boxes[i], boxes[j]);
							SendTriggerEnter(boxes[j], boxes[i]);
						}
					}
				}
			}
			touching = overlapping;
		}

		static void SendTriggerEnter(Collider to, Collider other) {
			foreach (MonoBehaviour behaviour in to.gameObject.components.OfType<MonoBehaviour>()) {
				Send(behaviour, "OnTriggerEnter", other);
			}
		}

		static bool Overlap(Collider a, Collider b) {
			Vector3 distance = a.transform.position - b.transform.position;
			for (int axis = 0; axis < 3; axis++) {
				if (Math.Abs(distance[axis]) * 2 >= a.size[axis] + b.size[axis]) {
					return false;
				}
			}
			return true;
		}

		// Calls the message on the behaviour where its class defines it, public or private.
		static void Send(MonoBehaviour behaviour, string message, params object[] arguments) {
			(Type, string) key = (behaviour.GetType(), message);
			if (!methods.TryGetValue(key, out MethodInfo method)) {
				method = methods[key] = key.Item1.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			}
			method?.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, arguments, null);
		}
	}
}
