// Stand-in for the Unity engine (UnityEngine): only the members that the game's scripts call, with
// the engine rules they rely on (Awake, Start, coroutines, message methods, Destroy, Instantiate),
// and EngineHost, the host-side calls that load the scene and step time. It renders nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine {
	public class Object {
		internal bool bDestroyed;
		public virtual string name { get; set; }

		/// <summary>A destroyed object counts as false, as in the engine.</summary>
		public static implicit operator bool(Object obj) { return !ReferenceEquals(obj, null) && !obj.bDestroyed; }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) {
			GameObject go = obj as GameObject;
			// Destroy on a component does nothing in this stub, whereas Unity removes that
			// component. With no delay the tree goes at once, whereas Unity destroys at the end of
			// the frame.
			if (!go) return;
			if (t > 0f) EngineHost.lsDestroyLater.Add(new KeyValuePair<double, GameObject>(EngineHost.time + t, go));
			else EngineHost.destroyNow(go);
		}

		/// <summary>Copies the tree as "X(Clone)" into the scene; references inside it point at the copy.</summary>
		public static Object Instantiate(Object original) {
			// Only GameObjects can be copied here; Unity also instantiates components and other
			// objects.
			if (!(original is GameObject)) throw new ArgumentException("The Object you want to instantiate is null.");
			Dictionary<Object, Object> dicMap = new Dictionary<Object, Object>();
			GameObject goCopy = copyTree((GameObject)original, dicMap);
			foreach (Object obj in dicMap.Values) {
				if (obj is Transform || !(obj is Component)) continue;
				for (Type t = obj.GetType(); t != typeof(Component); t = t.BaseType) {
					foreach (FieldInfo fi in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						object value = fi.GetValue(obj);
						if (value is Object && dicMap.ContainsKey((Object)value)) fi.SetValue(obj, dicMap[(Object)value]);
						else if (value is Array) fi.SetValue(obj, ((Array)value).Clone());
					}
				}
			}
			goCopy.name = original.name + "(Clone)";
			EngineHost.load(goCopy);
			return goCopy;
		}
		static GameObject copyTree(GameObject goSrc, Dictionary<Object, Object> dicMap) {
			GameObject goCopy = new GameObject(goSrc.name);
			goCopy.tag = goSrc.tag;
			goCopy.bActive = goSrc.bActive;
			goCopy.transform.localPosition = goSrc.transform.localPosition;
			goCopy.transform.localScale = goSrc.transform.localScale;
			dicMap[goSrc] = goCopy;
			dicMap[goSrc.transform] = goCopy.transform;
			foreach (Component c in goSrc.lsComp) {
				if (!(c is Transform)) dicMap[c] = c.copyTo(goCopy);
			}
			foreach (Transform tr in goSrc.transform.lsChild) copyTree(tr.gameObject, dicMap).transform.parent = goCopy.transform;
			return goCopy;
		}

		public static Object FindObjectOfType(Type type) {
			foreach (GameObject go in EngineHost.lsScene) {
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go.lsComp) if (type.IsInstanceOfType(c)) return c;
			}
			return null;
		}
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		internal bool bActive = true;
		internal bool bInScene;
		internal List<Component> lsComp = new List<Component>();
		public Transform transform { get; private set; }

		/// <summary>A new object is outside the scene (an asset) until EngineHost.load or Instantiate.</summary>
		public GameObject(string name) {
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
			lsComp.Add(transform);
		}

		public bool activeSelf { get { return bActive; } }
		public bool activeInHierarchy { get { return bActive && !bDestroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		/// <summary>
		/// Activation only sends Awake. OnEnable and OnDisable, which Unity sends, are never called
		/// in this stub.
		/// </summary>
		public void SetActive(bool value) {
			bActive = value;
			EngineHost.wake(this);
		}

		public T GetComponent<T>() where T : Component {
			foreach (Component c in lsComp) if (c is T) return (T)c;
			return null;
		}
		public Component GetComponent(string type) { return lsComp.Find(c => c.GetType().Name == type); }

		public T AddComponent<T>() where T : Component, new() {
			T c = new T();
			c.gameObject = this;
			lsComp.Add(c);
			EngineHost.wake(this);
			return c;
		}

		public void SendMessage(string methodName) { send(new[] { this }, methodName, new object[0]); }
		public void SendMessage(string methodName, object value) { send(new[] { this }, methodName, new[] { value }); }
		public void SendMessageUpwards(string methodName) { send(ancestors(), methodName, new object[0]); }
		public void SendMessageUpwards(string methodName, object value) { send(ancestors(), methodName, new[] { value }); }
		List<GameObject> ancestors() {
			List<GameObject> lsGo = new List<GameObject>();
			for (Transform tr = transform; tr != null; tr = tr.parent) lsGo.Add(tr.gameObject);
			return lsGo;
		}
		static void send(IEnumerable<GameObject> gos, string methodName, object[] args) {
			bool bReceived = false;
			foreach (GameObject go in gos) {
				foreach (Component c in go.lsComp.ToArray()) bReceived |= EngineHost.call(c, methodName, args);
			}
			if (!bReceived) Debug.Log("SendMessage " + methodName + " has no receiver!");
		}

		public static GameObject FindWithTag(string tag) {
			GameObject[] gos = FindGameObjectsWithTag(tag);
			return gos.Length > 0 ? gos[0] : null;
		}
		public static GameObject FindGameObjectWithTag(string tag) { return FindWithTag(tag); }
		public static GameObject[] FindGameObjectsWithTag(string tag) {
			// An undefined tag gives an empty array here, unlike Unity, which throws.
			return EngineHost.lsScene.FindAll(go => go.tag == tag && go.activeInHierarchy).ToArray();
		}
	}

	public class Component : Object {
		internal bool bAwoken, bStarted;
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }

		internal Component copyTo(GameObject go) {
			// MemberwiseClone copies every field, private and non-serialized ones too, whereas
			// Unity's Instantiate carries over only serialized fields.
			Component c = (Component)MemberwiseClone();
			c.gameObject = go;
			c.bAwoken = c.bStarted = false;
			go.lsComp.Add(c);
			return c;
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		/// <summary>Runs at once up to the first yield, then resumes when its wait is over.</summary>
		public void StartCoroutine(IEnumerator routine) { EngineHost.startCoroutine(this, routine); }
		public void StartCoroutine(string methodName) { StartCoroutine(methodName, null); }
		public void StartCoroutine(string methodName, object value) {
			object[] args = value == null ? new object[0] : new[] { value };
			EngineHost.startCoroutine(this, (IEnumerator)EngineHost.findMethod(GetType(), methodName, args.Length).Invoke(this, args));
		}
	}

	public class Transform : Component {
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		internal List<Transform> lsChild = new List<Transform>();
		Transform trParent;

		public Transform parent {
			get { return trParent; }
			set {
				if (trParent != null) trParent.lsChild.Remove(this);
				trParent = value;
				if (value != null) value.lsChild.Add(this);
				EngineHost.wake(gameObject);
			}
		}

		/// <summary>Finds a child by name or by an "a/b" path, inactive children too.</summary>
		public Transform FindChild(string name) {
			Transform tr = this;
			foreach (string strPart in name.Split('/')) {
				tr = tr.lsChild.Find(c => c.gameObject.name == strPart);
				if (tr == null) return null;
			}
			return tr;
		}
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public static Vector3 right { get { return new Vector3(1, 0, 0); } }
		public static Vector3 left { get { return new Vector3(-1, 0, 0); } }
		public Vector3 normalized {
			get {
				float fLength = (float)Math.Sqrt(x * x + y * y + z * z);
				return fLength > 0 ? this * (1f / fLength) : zero;
			}
		}
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return a + (b - a) * t; }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public override string ToString() { return "(" + x.ToString("0.#") + ", " + y.ToString("0.#") + ", " + z.ToString("0.#") + ")"; }
	}

	public struct Color {
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color white { get { return new Color(1, 1, 1, 1); } }
		public static implicit operator Color(Color32 c) { return new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f); }
	}

	public struct Color32 {
		public byte r, g, b, a;
		public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
	}

	public static class Random {
		static System.Random rnd = new System.Random();
		/// <summary>max is excluded.</summary>
		public static int Range(int min, int max) { return min < max ? rnd.Next(min, max) : min; }
		/// <summary>max is included.</summary>
		public static float Range(float min, float max) { return min + (float)(rnd.Next(0, 1000001) / 1000000.0) * (max - min); }
	}

	public static class Time {
		public static float deltaTime;
	}

	public static class Debug {
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public static class Screen {
		public static int width = 640, height = 960;
	}

	public static class PlayerPrefs {
		internal static Dictionary<string, object> dicPrefs = new Dictionary<string, object>();
		/// <summary>
		/// Prefs live in memory only and are cleared by EngineHost.reset, unlike Unity, which saves
		/// them between runs.
		/// </summary>
		public static int GetInt(string key, int defaultValue = 0) { return dicPrefs.ContainsKey(key) ? (int)dicPrefs[key] : defaultValue; }
		public static void SetInt(string key, int value) { dicPrefs[key] = value; }
		public static float GetFloat(string key, float defaultValue = 0f) { return dicPrefs.ContainsKey(key) ? (float)dicPrefs[key] : defaultValue; }
		public static void SetFloat(string key, float value) { dicPrefs[key] = value; }
		public static string GetString(string key, string defaultValue = "") { return dicPrefs.ContainsKey(key) ? (string)dicPrefs[key] : defaultValue; }
		public static void SetString(string key, string value) { dicPrefs[key] = value; }
	}

	public class WaitForSeconds {
		internal float fSeconds;
		public WaitForSeconds(float seconds) { fSeconds = seconds; }
	}

	public class TextAsset : Object {
		public string text;
	}

	public class AudioClip : Object { }

	public static class Resources {
		static Dictionary<string, Object> dicAsset = new Dictionary<string, Object>();

		/// <summary>Host-side: makes an asset loadable under a path.</summary>
		public static void register(string path, Object asset) { dicAsset[path] = asset; }

		/// <summary>The registered asset, else the file under the build's Resources folder (text as TextAsset), else null.</summary>
		public static Object Load(string path) {
			if (dicAsset.ContainsKey(path)) return dicAsset[path];
			string strDir = Path.GetDirectoryName(Path.Combine(AppContext.BaseDirectory, "Resources", path));
			string[] files = Directory.Exists(strDir) ? Directory.GetFiles(strDir, Path.GetFileName(path) + ".*") : new string[0];
			return files.Length > 0 ? new TextAsset { name = path, text = File.ReadAllText(files[0]) } : null;
		}

		/// <summary>
		/// Does nothing and returns nothing, whereas Unity's call unloads assets and returns an
		/// AsyncOperation.
		/// </summary>
		public static void UnloadUnusedAssets() { }
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		public bool playOnAwake = true;
		bool bPlaying;
		/// <summary>
		/// Once played, a non-looping source stays playing until Stop, unlike Unity, where it stops
		/// when the clip ends.
		/// </summary>
		public bool isPlaying { get { return bPlaying && gameObject.activeInHierarchy; } }

		void Awake() { if (playOnAwake && clip) Play(); }
		public void Play() {
			bPlaying = true;
			Debug.Log("♪ " + name + ": play " + (clip ? clip.name : "nothing") + (loop ? " (loop)" : ""));
		}
		public void Stop() {
			bPlaying = false;
			Debug.Log("♪ " + name + ": stop");
		}
		/// <summary>
		/// Only prints a line; no sound is kept or played.
		/// </summary>
		public void PlayOneShot(AudioClip clip) { Debug.Log("♪ " + name + ": one shot " + (clip ? clip.name : "nothing")); }
	}

	public enum ForceMode { Impulse }

	public class Rigidbody : Component {
		public float mass = 1f;
		public Vector3 velocity;
		public void AddForce(Vector3 force, ForceMode mode) { velocity = velocity + force * (1f / mass); }
	}

	public class BoxCollider : Behaviour { }

	public class Renderer : Component {
		public string sortingLayerName = "Default";
	}

	public class ParticleSystem : Component {
		public bool loop = true;
	}

	public class Collision {
		public GameObject gameObject;
	}

	/// <summary>
	/// Host-side calls, not the engine's API: load a scene object, step time, reset for a new scene.
	/// </summary>
	public static class EngineHost {
		public static double time;
		internal static List<GameObject> lsScene = new List<GameObject>();
		internal static List<KeyValuePair<double, GameObject>> lsDestroyLater = new List<KeyValuePair<double, GameObject>>();
		static List<Component> lsStartLater = new List<Component>();
		static List<Routine> lsRoutine = new List<Routine>();
		static Dictionary<string, MethodInfo> dicMethod = new Dictionary<string, MethodInfo>();
		static int iFrame;

		class Routine {
			public MonoBehaviour mb;
			public IEnumerator ie;
			public double dWake;
			public int iFrame;
		}

		/// <summary>Every object in the scene, in the order it entered.</summary>
		public static IList<GameObject> objects { get { return lsScene.AsReadOnly(); } }

		public static void reset() {
			lsScene.Clear();
			lsDestroyLater.Clear();
			lsStartLater.Clear();
			lsRoutine.Clear();
			PlayerPrefs.dicPrefs.Clear();
			time = 0;
		}

		/// <summary>Puts an object and its children into the scene; what is active is woken.</summary>
		public static void load(GameObject go) {
			addTree(go);
			wake(go);
		}
		static void addTree(GameObject go) {
			go.bInScene = true;
			lsScene.Add(go);
			foreach (Transform tr in go.transform.lsChild) addTree(tr.gameObject);
		}

		/// <summary>Lets the seconds pass in frames of at most 0.02 s; at least one frame runs.</summary>
		public static void step(float seconds) {
			double dEnd = time + seconds;
			do {
				double dNext = Math.Min(time + 0.02, dEnd);
				Time.deltaTime = (float)(dNext - time);
				time = dNext;
				frame();
			} while (time < dEnd - 1e-9);
		}

		static void frame() {
			iFrame++;
			foreach (Component c in lsStartLater.ToArray()) {
				if (c.bDestroyed) lsStartLater.Remove(c);
				else if (c.gameObject.activeInHierarchy && (!(c is Behaviour) || ((Behaviour)c).enabled)) {
					lsStartLater.Remove(c);
					c.bStarted = true;
					call(c, "Start", new object[0]);
				}
			}
			foreach (GameObject go in lsScene.ToArray()) {
				foreach (Component c in go.lsComp.ToArray()) {
					if (c is Behaviour && ((Behaviour)c).enabled && c.bStarted && go.activeInHierarchy) call(c, "Update", new object[0]);
				}
			}
			foreach (Routine r in lsRoutine.ToArray()) {
				if (!r.mb.gameObject.activeInHierarchy) lsRoutine.Remove(r);
				else if (r.iFrame < iFrame && r.dWake <= time + 1e-6) advance(r);
			}
			foreach (KeyValuePair<double, GameObject> kv in lsDestroyLater.ToArray()) {
				if (kv.Key <= time + 1e-6) {
					lsDestroyLater.Remove(kv);
					destroyNow(kv.Value);
				}
			}
		}

		internal static void startCoroutine(MonoBehaviour mb, IEnumerator ie) {
			Routine r = new Routine { mb = mb, ie = ie };
			lsRoutine.Add(r);
			advance(r);
		}
		static void advance(Routine r) {
			if (!r.ie.MoveNext()) {
				lsRoutine.Remove(r);
				return;
			}
			WaitForSeconds wait = r.ie.Current as WaitForSeconds;
			r.dWake = time + (wait == null ? 0 : wait.fSeconds);
			r.iFrame = iFrame;
		}

		/// <summary>Awake for each component that enters the scene active; Start follows in the next frame.</summary>
		internal static void wake(GameObject go) {
			if (!go.bInScene || !go.activeInHierarchy) return;
			foreach (Component c in go.lsComp.ToArray()) {
				if (c.bAwoken || c.bDestroyed) continue;
				c.bAwoken = true;
				lsStartLater.Add(c);
				call(c, "Awake", new object[0]);
			}
			foreach (Transform tr in go.transform.lsChild.ToArray()) wake(tr.gameObject);
		}

		internal static void destroyNow(GameObject go) {
			if (go.bDestroyed) return;
			destroyTree(go);
			go.transform.parent = null;
		}
		static void destroyTree(GameObject go) {
			go.bDestroyed = true;
			lsScene.Remove(go);
			foreach (Component c in go.lsComp) {
				c.bDestroyed = true;
				if (c.bAwoken) call(c, "OnDestroy", new object[0]);
			}
			lsRoutine.RemoveAll(r => r.mb.gameObject == go);
			foreach (Transform tr in go.transform.lsChild.ToArray()) destroyTree(tr.gameObject);
		}

		/// <summary>A message method, found on the most derived class first, private ones of base classes included.</summary>
		internal static MethodInfo findMethod(Type type, string name, int iArgs) {
			string strKey = type.FullName + "." + name + "/" + iArgs;
			if (dicMethod.ContainsKey(strKey)) return dicMethod[strKey];
			MethodInfo found = null;
			for (Type t = type; t != null && found == null; t = t.BaseType) {
				foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (mi.Name == name && mi.GetParameters().Length == iArgs) found = mi;
				}
			}
			return dicMethod[strKey] = found;
		}

		/// <summary>
		/// An exception from Start, Update or a message propagates to the caller and stops the rest
		/// of the frame here, whereas Unity logs it and goes on.
		/// </summary>
		internal static bool call(Component c, string name, object[] args) {
			MethodInfo mi = findMethod(c.GetType(), name, args.Length);
			if (mi == null) return false;
			try {
				mi.Invoke(c, args);
			} catch (TargetInvocationException e) {
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
			return true;
		}
	}
}
