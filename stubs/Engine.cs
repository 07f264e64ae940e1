// Stand-in for the Unity engine's player loop. Frame plays one frame of the given length over the
// objects in the scene; the scripts' own code does the rest.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public static class Engine {
		/// <summary>
		/// Every object in the scene, children included.
		/// </summary>
		public static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Object> destroyed = new List<Object>();
		static readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static HashSet<Tuple<Collider, Collider>> touching = new HashSet<Tuple<Collider, Collider>>();

		class Coroutine {
			public MonoBehaviour owner;
			public IEnumerator routine;
			public float wait;
		}

		/// <summary>
		/// Empties the scene and the input, for a new scene.
		/// </summary>
		public static void Reset() {
			objects.Clear();
			destroyed.Clear();
			started.Clear();
			coroutines.Clear();
			touching.Clear();
			ClearInput();
			Input.buttonsHeld.Clear();
		}

		/// <summary>
		/// Takes the object and its children out of the scene, to be a prefab that never runs.
		/// </summary>
		public static GameObject Prefab(GameObject prefab) {
			objects.RemoveAll(o => o.transform.root == prefab.transform);
			return prefab;
		}

		public static void Frame(float deltaTime) {
			Time.deltaTime = deltaTime;
			var scripts = Active<MonoBehaviour>().ToList();
			var fresh = scripts.Where(s => !started.Contains(s)).ToList();
			foreach(var script in fresh)
				Call(script, "Awake");
			foreach(var script in fresh) {
				started.Add(script);
				Call(script, "Start");
			}
			foreach(var script in scripts)
				Call(script, "Update");
			foreach(var coroutine in coroutines.ToList()) {
				coroutine.wait -= deltaTime;
				if(!coroutine.owner.gameObject.components.Contains(coroutine.owner) || !objects.Contains(coroutine.owner.gameObject))
					coroutines.Remove(coroutine);
				else if(coroutine.wait <= 0)
					Step(coroutine);
			}
			foreach(var script in scripts)
				Call(script, "LateUpdate");
			Touch();
			Render();
			GUI.drawn.Clear();
			Event.current.keyCode = Input.keysDown.FirstOrDefault();
			foreach(var script in Active<MonoBehaviour>().ToList())
				Call(script, "OnGUI");
			foreach(var obj in destroyed.ToList())
				Remove(obj);
			destroyed.Clear();
			ClearInput();
		}

		static void ClearInput() {
			Input.keysDown.Clear();
			Input.buttonsDown.Clear();
			Input.inputString = string.Empty;
		}

		/// <summary>
		/// The components of that type on active objects in the scene.
		/// </summary>
		internal static IEnumerable<T> Active<T>() {
			return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>());
		}

		/// <summary>
		/// Triggers, then particle hits on every collider inside an emitting emitter's renderer.
		/// </summary>
		static void Touch() {
			var colliders = Active<Collider>().ToList();
			var now = new HashSet<Tuple<Collider, Collider>>();
			foreach(var a in colliders) {
				foreach(var b in colliders) {
					if(a.GetInstanceID() >= b.GetInstanceID() || a.gameObject == b.gameObject || !(a.isTrigger || b.isTrigger) || !a.bounds.Intersects(b.bounds))
						continue;
					var pair = Tuple.Create(a, b);
					now.Add(pair);
					foreach(var message in touching.Contains(pair) ? new[] { "OnTriggerStay" } : new[] { "OnTriggerEnter", "OnTriggerStay" }) {
						a.gameObject.SendMessage(message, b);
						b.gameObject.SendMessage(message, a);
					}
				}
			}
			touching = now;
			var emitters = Active<ParticleEmitter>().Where(e => e.emit && e.renderer != null).ToList();
			foreach(var emitter in emitters) {
				foreach(var collider in colliders.Where(c => c.gameObject != emitter.gameObject && c.bounds.Intersects(emitter.renderer.bounds)))
					collider.gameObject.SendMessage("OnParticleCollision", emitter.gameObject);
			}
		}

		/// <summary>
		/// The main camera's image effects in a chain, the last one to the screen (null).
		/// </summary>
		static void Render() {
			var camera = Camera.main;
			if(camera == null)
				return;
			var effects = camera.gameObject.components.OfType<MonoBehaviour>().Where(s => Method(s, "OnRenderImage") != null).ToList();
			var source = new RenderTexture { name = "Frame" };
			for(var i = 0; i < effects.Count; i++) {
				var destination = i == effects.Count - 1 ? null : new RenderTexture { name = "Frame" + (i + 1) };
				Call(effects[i], "OnRenderImage", source, destination);
				source = destination;
			}
		}

		static void Remove(Object obj) {
			var component = obj as Component;
			if(component != null) {
				component.gameObject.components.Remove(component);
				return;
			}
			var gameObject = (GameObject)obj;
			gameObject.transform.parent = null;
			objects.RemoveAll(o => o.transform.root == gameObject.transform);
		}

		static MethodInfo Method(MonoBehaviour script, string name) {
			return script.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		}

		/// <summary>
		/// An exception in a script is printed, as the engine's console does, and play goes on.
		/// </summary>
		internal static void Call(MonoBehaviour script, string name, params object[] args) {
			var method = Method(script, name);
			if(method == null || !script.gameObject.activeInHierarchy)
				return;
			try {
				method.Invoke(script, method.GetParameters().Length == 0 ? null : args);
			} catch(TargetInvocationException e) {
				Print(e.InnerException, script, name);
			}
		}

		static void Print(Exception e, MonoBehaviour script, string name) {
			Console.WriteLine("{0}: {1} ({2}.{3})", e.GetType().Name, e.Message, script.GetType().Name, name);
		}

		/// <summary>
		/// Runs to the first yield at once; WaitForSeconds resumes after that much frame time,
		/// anything else in the next frame.
		/// </summary>
		internal static void StartCoroutine(MonoBehaviour owner, IEnumerator routine) {
			var coroutine = new Coroutine { owner = owner, routine = routine };
			coroutines.Add(coroutine);
			Step(coroutine);
		}

		static void Step(Coroutine coroutine) {
			try {
				if(!coroutine.routine.MoveNext()) {
					coroutines.Remove(coroutine);
					return;
				}
			} catch(Exception e) {
				coroutines.Remove(coroutine);
				Print(e, coroutine.owner, "coroutine");
				return;
			}
			var wait = coroutine.routine.Current as WaitForSeconds;
			coroutine.wait = wait == null ? 0 : wait.seconds;
		}
	}
}
