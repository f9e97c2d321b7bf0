// Stand-in for the Unity engine: Object, the base of everything the scene holds, with Instantiate
// (a copy of a GameObject and its children) and Destroy (deferred to the end of the frame). A
// destroyed Object compares equal to null, as in the engine.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {

	public class Object {

		internal bool destroyed;

		public virtual string name { get; set; }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			var copies = new Dictionary<Object, Object>();
			GameObject copy = Copy((GameObject)original, null, copies);
			// Fields that pointed into the copied hierarchy point at the copy's counterparts; the
			// rest (prefabs, textures, scene objects) stay shared.
			foreach (Object made in copies.Values) {
				for (Type type = made.GetType(); type != typeof(Object); type = type.BaseType) {
					foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						if (field.GetValue(made) is Object value && copies.TryGetValue(value, out Object counterpart)) {
							field.SetValue(made, counterpart);
						}
					}
				}
			}
			copy.name = original.name + "(Clone)";
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy;
		}

		static GameObject Copy(GameObject source, Transform parent, Dictionary<Object, Object> copies) {
			var copy = new GameObject(source.name) { tag = source.tag, active = source.active };
			copy.transform.parent = parent;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			copy.transform.localScale = source.transform.localScale;
			copies[source] = copy;
			copies[source.transform] = copy.transform;
			for (int i = 1; i < source.components.Count; i++) {
				var component = (Component)source.components[i].MemberwiseClone();
				if (component is Renderer renderer) {
					renderer.material = new Material(renderer.material);
				}
				copy.components.Add(component);
				copies[source.components[i]] = component;
			}
			foreach (Transform child in source.transform.children) {
				Copy(child.gameObject, copy.transform, copies);
			}
			return copy;
		}

		public static void Destroy(Object obj) {
			Scene.destroyed.Add((GameObject)obj);
		}

		public static bool operator ==(Object a, Object b) {
			bool aNull = (object)a == null || a.destroyed, bNull = (object)b == null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) {
			return !(a == b);
		}

		public override bool Equals(object other) {
			return ReferenceEquals(this, other);
		}

		public override int GetHashCode() {
			return base.GetHashCode();
		}
	}
}
