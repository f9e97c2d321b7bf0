// Stand-in for the Unity engine: the components the scripts use. Transform keeps a local pose under
// its parent; Camera is orthographic, looks straight down (-y) with screen up along world +z, on a
// screen of 800 x 600 pixels. Renderer, Material and Texture2D draw nothing, and AudioSource plays
// nothing: they keep what the scripts set, so it can be read back.
using System.Collections.Generic;

namespace UnityEngine {

	public class Component : Object {

		public GameObject gameObject;

		public override string name {
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}

		public Transform transform {
			get { return gameObject.transform; }
		}

		public Renderer renderer {
			get { return gameObject.renderer; }
		}

		public Camera camera {
			get { return gameObject.camera; }
		}

		public T GetComponent<T>() where T : Component {
			return gameObject.GetComponent<T>();
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;
	}

	public class Transform : Component {

		internal readonly List<Transform> children = new List<Transform>();
		Transform parentTransform;
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = new Vector3(1, 1, 1);

		public Vector3 position {
			get { return parent == null ? localPosition : parent.position + parent.rotation * localPosition; }
			set { localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position); }
		}

		public Quaternion rotation {
			get { return parent == null ? localRotation : parent.rotation * localRotation; }
			set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
		}

		// Setting the parent keeps the world pose.
		public Transform parent {
			get { return parentTransform; }
			set {
				Vector3 keptPosition = position;
				Quaternion keptRotation = rotation;
				parentTransform?.children.Remove(this);
				parentTransform = value;
				parentTransform?.children.Add(this);
				position = keptPosition;
				rotation = keptRotation;
			}
		}

		public void Translate(float x, float y, float z) {
			position = position + rotation * new Vector3(x, y, z);
		}

		public void Rotate(Vector3 eulerAngles) {
			localRotation = localRotation * Quaternion.Euler(eulerAngles);
		}
	}

	public class Camera : Behaviour {

		public float orthographicSize = 5;

		float UnitsPerPixel {
			get { return orthographicSize / 300; }
		}

		public Vector3 ScreenToWorldPoint(Vector3 pixel) {
			return transform.position + new Vector3(pixel.x - 400, 0, pixel.y - 300) * UnitsPerPixel;
		}

		public Vector3 WorldToScreenPoint(Vector3 point) {
			Vector3 offset = (point - transform.position) * (1 / UnitsPerPixel);
			return new Vector3(400 + offset.x, 300 + offset.z, 0);
		}

		public Ray ScreenPointToRay(Vector3 pixel) {
			return new Ray(ScreenToWorldPoint(pixel), Vector3.down);
		}
	}

	// A box of the given size in world units, centred on its object.
	public class Collider : Component {
		public Vector3 size = new Vector3(1, 1, 1);
	}

	public class Collision {
	}

	public class Renderer : Component {
		public Material material = new Material();
	}

	public class Material : Object {

		public Color color = new Color(1, 1, 1, 1);
		public Texture2D mainTexture;
		readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

		public Material() {
		}

		public Material(Material source) {
			color = source.color;
			mainTexture = source.mainTexture;
			offsets = new Dictionary<string, Vector2>(source.offsets);
		}

		public void SetTextureOffset(string propertyName, Vector2 offset) {
			offsets[propertyName] = offset;
		}

		public Vector2 GetTextureOffset(string propertyName) {
			return offsets.GetValueOrDefault(propertyName);
		}
	}

	// A blank placeholder for the game's art.
	public class Texture2D : Object {
	}

	public class TextMesh : Component {
		public string text = string.Empty;
	}

	// Sound is a device and is not rebuilt: Play only counts that it played.
	public class AudioSource : Behaviour {

		public float volume = 1;
		public int timesPlayed;

		public void Play() {
			timesPlayed++;
		}
	}
}
