// Stand-in for the Unity engine's rendering and GUI. Nothing is drawn: materials keep the values set
// on them, GUI and Gizmos record what they would draw, and the camera only does the projection.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Shader : Object {
	}

	public class Texture : Object {
	}

	public class RenderTexture : Texture {
	}

	public class Material : Object {
		public Texture mainTexture;
		readonly Dictionary<string, object> values = new Dictionary<string, object>();

		public Material(Shader shader) {
			name = "Material";
		}

		public void SetFloat(string propertyName, float value) {
			values[propertyName] = value;
		}

		public void SetVector(string propertyName, Vector4 value) {
			values[propertyName] = value;
		}

		public override string ToString() {
			return name + " {mainTexture=" + mainTexture + string.Concat(values.Select(v => ", " + v.Key + "=" + v.Value)) + "}";
		}
	}

	public static class Graphics {
		/// <summary>
		/// The source becomes the material's main texture; nothing is drawn.
		/// </summary>
		public static void Blit(Texture source, RenderTexture dest, Material mat) {
			mat.mainTexture = source;
		}
	}

	/// <summary>
	/// Its bounds are a world-aligned box of the given size around the object's position.
	/// </summary>
	public class Renderer : Component {
		public bool enabled = true;
		public Vector3 size = Vector3.one;
		Material ownMaterial;

		public Bounds bounds {
			get { return new Bounds(transform.position, size); }
		}

		public Material material {
			get { return ownMaterial ?? (ownMaterial = new Material(null)); }
		}
	}

	public class ParticleEmitter : Component {
		public bool emit = true;
	}

	public class Light : Component {
		public float intensity = 1;
	}

	public static class Screen {
		public static int width = 1024;
		public static int height = 768;
	}

	/// <summary>
	/// A perspective view over the screen, origin bottom left.
	/// </summary>
	public class Camera : Component {
		public float fieldOfView = 60;

		public static Camera main {
			get { return Engine.objects.Where(o => o.tag == "MainCamera" && o.activeInHierarchy).Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null); }
		}

		float halfHeight {
			get { return (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2); }
		}

		float aspect {
			get { return (float)Screen.width / Screen.height; }
		}

		public Ray ScreenPointToRay(Vector3 position) {
			var x = (position.x / Screen.width * 2 - 1) * halfHeight * aspect;
			var y = (position.y / Screen.height * 2 - 1) * halfHeight;
			return new Ray(transform.position, transform.rotation * new Vector3(x, y, 1));
		}

		public Vector3 WorldToScreenPoint(Vector3 position) {
			var local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			return new Vector3(
				(local.x / (local.z * halfHeight * aspect) + 1) / 2 * Screen.width,
				(local.y / (local.z * halfHeight) + 1) / 2 * Screen.height,
				local.z);
		}
	}

	public static class Gizmos {
		public static Color color;
		public static readonly List<Tuple<Vector3, Vector3, Color>> drawn = new List<Tuple<Vector3, Vector3, Color>>();

		public static void DrawCube(Vector3 center, Vector3 size) {
			drawn.Add(Tuple.Create(center, size, color));
		}
	}

	public class Event {
		public static Event current = new Event();
		public KeyCode keyCode;
	}

	/// <summary>
	/// Each frame's OnGUI calls are recorded, rectangle and text, until the next frame's.
	/// </summary>
	public static class GUI {
		public static readonly List<Tuple<Rect, string>> drawn = new List<Tuple<Rect, string>>();

		public static void Box(Rect position, string text) {
			drawn.Add(Tuple.Create(position, text));
		}

		/// <summary>
		/// Returns the text with the characters typed in this frame added.
		/// </summary>
		public static string TextField(Rect position, string text) {
			text += Input.inputString;
			drawn.Add(Tuple.Create(position, text));
			return text;
		}

		public static void SetNextControlName(string name) {
		}

		public static void FocusControl(string name) {
		}

		public static void UnfocusWindow() {
		}
	}
}
