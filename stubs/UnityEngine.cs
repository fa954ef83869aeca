// Stand-in for the Unity engine, which can't run here: the members that the scripts, the example and the
// tests call. No renderer, no physics.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public override string ToString() => Engine.Text(x, y, z);
	}

	public struct Quaternion
	{
		public float x, y, z, w;
		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Quaternion identity => new Quaternion(0, 0, 0, 1);
		// As Unity turns: about z, then x, then y.
		public static Quaternion Euler(float x, float y, float z) => Turn(0, 1, 0, y) * Turn(1, 0, 0, x) * Turn(0, 0, 1, z);
		static Quaternion Turn(float ax, float ay, float az, float degrees) {
			float s = MathF.Sin(degrees * MathF.PI / 360);
			return new Quaternion(ax * s, ay * s, az * s, MathF.Cos(degrees * MathF.PI / 360));
		}
		public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
			a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
			a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
			a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
			a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		public static Vector3 operator *(Quaternion q, Vector3 v) {
			Quaternion r = q * new Quaternion(v.x, v.y, v.z, 0) * new Quaternion(-q.x, -q.y, -q.z, q.w);
			return new Vector3(r.x, r.y, r.z);
		}
		public override string ToString() => Engine.Text(x, y, z, w);
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public override string ToString() => Engine.Text(r, g, b, a);
	}

	public class Object
	{
		public string name;
		internal virtual bool alive => true;

		// A destroyed object compares equal to null.
		public static bool operator ==(Object a, Object b) {
			bool aNull = a is null || !a.alive, bNull = b is null || !b.alive;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object other) => this == other as Object;
		public override int GetHashCode() => base.GetHashCode();

		public static Object FindObjectOfType(Type type) => Engine.Components().FirstOrDefault(type.IsInstanceOfType);

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			Component source = (Component)original;
			GameObject copy = source.gameObject.Copy(null);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			copy.Tree().SelectMany(g => g.components).ToList().ForEach(c => Engine.Call(c, "Awake"));
			return copy.components[source.gameObject.components.IndexOf(source)];
		}

		/// <summary>
		/// Destruction is immediate here and the argument must be a GameObject, unlike Unity, which
		/// also destroys a single component and holds the actual destruction until the end of the
		/// current frame.
		/// </summary>
		public static void Destroy(Object obj) => ((GameObject)obj).Remove();

		/// <summary>
		/// Only a component is accepted here, unlike Unity, which also takes a GameObject.
		/// </summary>
		public static void DontDestroyOnLoad(Object target) => ((Component)target).gameObject.kept = true;
	}

	public class GameObject : Object
	{
		internal static List<GameObject> scene = new();
		internal List<Component> components = new();
		internal bool destroyed, kept;
		public Transform transform;

		public GameObject(string name) {
			this.name = name;
			transform = new Transform { gameObject = this };
			components.Add(transform);
			scene.Add(this);
		}

		internal override bool alive => !destroyed;

		public string path => transform.parent == null ? name : transform.parent.gameObject.path + "/" + name;

		public T AddComponent<T>() where T : Component, new() {
			T component = new T { gameObject = this };
			components.Add(component);
			Engine.Call(component, "Awake");
			return component;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		// A name, or a path matched against the end of an object's place in the scene.
		public static GameObject Find(string name) => scene.FirstOrDefault(g => ("/" + g.path).EndsWith("/" + name));

		/// <summary>
		/// A method that no script has is silently skipped here, unlike Unity, whose default option
		/// logs an error when nothing receives the message.
		/// </summary>
		public void SendMessage(string methodName, object value = null) {
			components.OfType<MonoBehaviour>().ToList().ForEach(b => Engine.Call(b, methodName, value));
		}

		// Stand-in: takes this object and its children out of the scene, as an asset.
		public GameObject AsPrefab() {
			Tree().ToList().ForEach(g => scene.Remove(g));
			return this;
		}

		internal IEnumerable<GameObject> Tree() => transform.children.SelectMany(t => t.gameObject.Tree()).Prepend(this);

		internal void Remove() => Tree().ToList().ForEach(g => {
			g.destroyed = true;
			scene.Remove(g);
		});

		internal GameObject Copy(Transform parent) {
			GameObject copy = new GameObject(parent == null ? name + "(Clone)" : name);
			if (parent != null) copy.transform.SetParent(parent);
			copy.transform.position = transform.position;
			copy.transform.rotation = transform.rotation;
			foreach (Component c in components.Skip(1)) {
				Component clone = c.Clone();
				clone.gameObject = copy;
				copy.components.Add(clone);
			}
			transform.children.ForEach(t => t.gameObject.Copy(copy.transform));
			return copy;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		internal override bool alive => gameObject.alive;
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		internal Component Clone() => (Component)MemberwiseClone();
	}

	public class Transform : Component
	{
		/// <summary>
		/// A plain field in this stub, so a child's position does not follow its parent, unlike
		/// Unity, where position is in world space and moves with the parent.
		/// </summary>
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;
		public Transform parent { get; private set; }
		internal List<Transform> children = new();

		/// <summary>
		/// The transform is not removed from an old parent's children, and a null parent throws
		/// here, unlike Unity, which accepts null to move the transform to the root.
		/// </summary>
		public void SetParent(Transform parent) {
			this.parent = parent;
			parent.children.Add(this);
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;
		public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Engine.time + time));
	}

	public class Camera : Behaviour { }

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material;
	}

	public class Material : Object
	{
		public Color color;
		Dictionary<string, float> floats = new();
		public Material(string name) { this.name = name; }
		public void SetFloat(string name, float value) => floats[name] = value;
		public float GetFloat(string name) => floats.GetValueOrDefault(name);
	}

	public static class Application
	{
		public static void LoadLevel(string name) => SceneManager.LoadScene(name);
	}

	// Key=value lines in the file that PLAYERPREFS names, else in PlayerPrefs.txt in the working folder.
	public static class PlayerPrefs
	{
		static string file => Environment.GetEnvironmentVariable("PLAYERPREFS") ?? "PlayerPrefs.txt";
		static Dictionary<string, string> prefs;
		static Dictionary<string, string> Prefs => prefs ??= !File.Exists(file) ? new()
			: File.ReadAllLines(file).Select(l => l.Split('=', 2)).Where(p => p.Length == 2).ToDictionary(p => p[0], p => p[1]);

		public static bool HasKey(string key) => Prefs.ContainsKey(key);
		public static int GetInt(string key) => HasKey(key) ? int.Parse(Prefs[key]) : 0;
		public static float GetFloat(string key) => HasKey(key) ? float.Parse(Prefs[key], CultureInfo.InvariantCulture) : 0;
		public static void SetInt(string key, int value) => Prefs[key] = value.ToString();
		public static void SetFloat(string key, float value) => Prefs[key] = value.ToString(CultureInfo.InvariantCulture);
		public static void DeleteAll() => prefs = new();
		public static void Save() => File.WriteAllLines(file, Prefs.Select(p => p.Key + "=" + p.Value));
	}

	// Stand-in: Unity's player loop, which the example and the tests drive.
	public static class Engine
	{
		public static float time;
		internal static List<(MonoBehaviour script, string method, float at)> invokes = new();

		internal static IEnumerable<Component> Components() => GameObject.scene.ToList().SelectMany(g => g.components.ToList());

		// Start once before the first Update, then Update, due Invokes and LateUpdate on enabled scripts.
		public static void Frame(float deltaTime = 0.02f) {
			time += deltaTime;
			List<MonoBehaviour> scripts = Components().OfType<MonoBehaviour>().ToList();
			void Run(string method) => scripts.ForEach(s => { if (s != null && s.enabled && s.started) Call(s, method); });
			scripts.ForEach(s => {
				if (s != null && s.enabled && !s.started) {
					s.started = true;
					Call(s, "Start");
				}
			});
			Run("Update");
			var due = invokes.Where(i => i.at <= time).ToList();
			invokes.RemoveAll(due.Contains);
			due.ForEach(i => { if (i.script != null) Call(i.script, i.method); });
			Run("LateUpdate");
		}

		internal static void Call(object target, string method, object value = null) {
			MethodInfo m = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			m?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Select(p => Convert.ChangeType(value, p.ParameterType)).ToArray(), null);
		}

		internal static string Text(params float[] values) => "(" + string.Join(", ", values.Select(v => v.ToString("0.##", CultureInfo.InvariantCulture))) + ")";
	}
}

namespace UnityEngine.UI
{
	public class Image : Behaviour
	{
		public Color color = new Color(1, 1, 1);
	}

	public class Text : Behaviour
	{
		public string text;
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		// Stand-in: no scene files, so the example registers how each scene is built.
		public static Dictionary<string, Action> builders = new();
		public static string activeScene;

		// Destroys what DontDestroyOnLoad did not keep, then builds the scene.
		public static void LoadScene(string sceneName) {
			// The scene is torn down and rebuilt at once here, while Unity finishes loading a
			// scene in the next frame.
			GameObject.scene.Where(g => g.transform.parent == null && !g.kept).ToList().ForEach(g => g.Remove());
			activeScene = sceneName;
			builders[sceneName]();
		}
	}
}
