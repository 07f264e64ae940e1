// Stand-in for the Unity engine's objects: GameObject, its components, Transform and MonoBehaviour,
// with Instantiate and Destroy. Written from what the game's scripts and the example call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		static int lastInstanceID;
		readonly int instanceID = ++lastInstanceID;
		string objectName;

		public virtual string name {
			get { return objectName; }
			set { objectName = value; }
		}

		public int GetInstanceID() {
			return instanceID;
		}

		public override string ToString() {
			return name;
		}

		/// <summary>
		/// Copies the object with its children and components; references inside the copied
		/// hierarchy point to the copies.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			var copies = new Dictionary<object, object>();
			var clone = Copy((GameObject)original, copies);
			foreach(var pair in copies.Where(p => p.Key is Component && !(p.Key is Transform))) {
				for(var type = pair.Key.GetType(); type != typeof(Component); type = type.BaseType) {
					foreach(var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						var value = field.GetValue(pair.Key);
						object copy;
						if(value != null && copies.TryGetValue(value, out copy))
							value = copy;
						field.SetValue(pair.Value, value);
					}
				}
			}
			clone.name = original.name + "(Clone)";
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			return clone;
		}

		static GameObject Copy(GameObject original, Dictionary<object, object> copies) {
			var clone = new GameObject(original.name) { tag = original.tag, layer = original.layer };
			clone.SetActive(original.activeSelf);
			copies[original] = clone;
			copies[original.transform] = clone.transform;
			clone.transform.localPosition = original.transform.localPosition;
			clone.transform.localRotation = original.transform.localRotation;
			foreach(var component in original.components.Where(c => !(c is Transform))) {
				var copy = (Component)Activator.CreateInstance(component.GetType());
				copy.gameObject = clone;
				clone.components.Add(copy);
				copies[component] = copy;
			}
			foreach(var child in original.transform.children) {
				var childClone = Copy(child.gameObject, copies).transform;
				childClone.parentTransform = clone.transform;
				clone.transform.children.Add(childClone);
			}
			return clone;
		}

		/// <summary>
		/// Takes effect at the end of the frame. A GameObject goes with its children.
		/// </summary>
		public static void Destroy(Object obj) {
			Engine.destroyed.Add(obj);
		}
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public int layer;
		public bool activeSelf = true;
		public readonly Transform transform;
		internal readonly List<Component> components = new List<Component>();

		public GameObject(string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public bool activeInHierarchy {
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public Light light {
			get { return GetComponent<Light>(); }
		}

		public Renderer renderer {
			get { return GetComponent<Renderer>(); }
		}

		public void SetActive(bool value) {
			activeSelf = value;
		}

		public T AddComponent<T>() where T : Component, new() {
			var component = new T();
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() where T : class {
			return components.OfType<T>().FirstOrDefault();
		}

		public T[] GetComponents<T>() where T : class {
			return components.OfType<T>().ToArray();
		}

		/// <summary>
		/// Only active objects in the scene are found.
		/// </summary>
		public static GameObject Find(string name) {
			return Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
		}

		/// <summary>
		/// Calls the method of that name, private ones included, on every script of this object.
		/// </summary>
		public void SendMessage(string methodName, params object[] args) {
			foreach(var script in components.OfType<MonoBehaviour>().ToList())
				Engine.Call(script, methodName, args);
		}
	}

	public class Component : Object {
		public GameObject gameObject;

		public override string name {
			get { return gameObject.name; }
		}

		public Transform transform {
			get { return gameObject.transform; }
		}

		public string tag {
			get { return gameObject.tag; }
		}

		public Renderer renderer {
			get { return gameObject.renderer; }
		}

		public Camera camera {
			get { return GetComponent<Camera>(); }
		}

		public T GetComponent<T>() where T : class {
			return gameObject.GetComponent<T>();
		}
	}

	public class MonoBehaviour : Component {
		public void StartCoroutine(IEnumerator routine) {
			Engine.StartCoroutine(this, routine);
		}
	}

	/// <summary>
	/// Keeps its place relative to its parent: a child's offset turns with the parent.
	/// </summary>
	public class Transform : Component, IEnumerable {
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		internal Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 position {
			get { return parent == null ? localPosition : parent.position + parent.rotation * localPosition; }
			set { localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position); }
		}

		public Quaternion rotation {
			get { return parent == null ? localRotation : parent.rotation * localRotation; }
			set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
		}

		/// <summary>
		/// Setting the parent keeps the world position and rotation.
		/// </summary>
		public Transform parent {
			get { return parentTransform; }
			set {
				var worldPosition = position;
				var worldRotation = rotation;
				if(parentTransform != null)
					parentTransform.children.Remove(this);
				parentTransform = value;
				if(value != null)
					value.children.Add(this);
				position = worldPosition;
				rotation = worldRotation;
			}
		}

		public Transform root {
			get { return parent == null ? this : parent.root; }
		}

		/// <summary>
		/// Finds a direct child by name, active or not.
		/// </summary>
		public Transform FindChild(string name) {
			return children.FirstOrDefault(c => c.name == name);
		}

		public void LookAt(Vector3 worldPosition) {
			rotation = Quaternion.LookRotation(worldPosition - position, Vector3.up);
		}

		public IEnumerator GetEnumerator() {
			return children.ToList().GetEnumerator();
		}
	}

	public class ExecuteInEditMode : Attribute {
	}

	public class AddComponentMenu : Attribute {
		public AddComponentMenu(string menuName) {
		}
	}
}
