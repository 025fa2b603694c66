// Stand-in for the Unity engine (not Unity's code): the frame loop that Unity runs for a scene.
// Engine is the stand-in's own entry, not a Unity API: the start and the tests call RunFrame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static readonly List<GameObject> s_objects = new List<GameObject>();
		static readonly List<Object> s_toDestroy = new List<Object>();
		static readonly List<Routine> s_routines = new List<Routine>();
		static readonly List<(MonoBehaviour owner, string name, float time)> s_invokes = new List<(MonoBehaviour, string, float)>();
		static readonly List<Action> s_posted = new List<Action>();
		static readonly Dictionary<(Type, string), MethodInfo[]> s_methods = new Dictionary<(Type, string), MethodInfo[]>();

		// every line that Debug wrote
		public static readonly List<string> Log = new List<string>();

		// set by Application.Quit
		public static bool QuitRequested;

		internal static GameObject[] Live() { return s_objects.Where(g => !g.m_destroyed).ToArray(); }

		// runs an action at the start of the next frame (a reply that arrives later)
		public static void Post(Action action) { s_posted.Add(action); }

		public static void RunFrames(int count) { for (int i = 0; i < count; i++) RunFrame(); }

		// runs frames until the given time has passed (scaled time; stops after an hour of frames if it is paused)
		public static void RunSeconds(float seconds)
		{
			float end = Time.time + seconds;
			for (int i = 0; Time.time < end && i < 216000; i++) RunFrame();
		}

		public static void RunFrame()
		{
			Time.Advance();
			Action[] posted = s_posted.ToArray();
			s_posted.Clear();
			foreach (Action a in posted)
			{
				try { a(); } catch (Exception e) { Debug.LogException(e); }
			}

			MonoBehaviour[] behaviours = Live().Where(g => g.activeInHierarchy)
				.SelectMany(g => g.m_components.OfType<MonoBehaviour>()).ToArray();
			foreach (MonoBehaviour b in behaviours)
			{
				if (!b.m_started && Runs(b))
				{
					b.m_started = true;
					Call(b, "Start", null, false);
				}
			}
			// FixedUpdate runs exactly once per frame, right after any Start calls, so each
			// RunFrame gives a behaviour one physics step. Unity instead runs FixedUpdate on its
			// fixed timestep, which can be zero or several times in one frame.
			foreach (MonoBehaviour b in behaviours) if (b.m_started && Runs(b)) Call(b, "FixedUpdate", null, false);
			foreach (MonoBehaviour b in behaviours) if (b.m_started && Runs(b)) Call(b, "Update", null, false);

			foreach (Routine r in s_routines.ToArray())
			{
				if (r.owner.m_destroyed || r.owner.gameObject.m_destroyed) s_routines.Remove(r);
				else if (r.Ready()) r.Resume();
			}
			s_routines.RemoveAll(r => r.done);

			foreach (var inv in s_invokes.Where(i => i.time <= Time.time).ToArray())
			{
				s_invokes.Remove(inv);
				if (!inv.owner.m_destroyed) Call(inv.owner, inv.name, null, false);
			}

			foreach (MonoBehaviour b in behaviours) if (b.m_started && Runs(b)) Call(b, "LateUpdate", null, false);

			FlushDestroys();
			Input.EndFrame();
		}

		static bool Runs(MonoBehaviour b)
		{
			return !b.m_destroyed && b.enabled && b.gameObject.activeInHierarchy;
		}

		// forgets every object, timer and reply, and sets the clock back to 0 (for tests)
		public static void Reset()
		{
			foreach (GameObject g in s_objects)
			{
				g.m_destroyed = true;
				foreach (Component c in g.m_components) c.m_destroyed = true;
			}
			s_objects.Clear();
			s_toDestroy.Clear();
			s_routines.Clear();
			s_invokes.Clear();
			s_posted.Clear();
			Log.Clear();
			Resources.Forget();
			QuitRequested = false;
			Time.Reset();
			Input.EndFrame();
		}

		// calls a message (Awake, Update, a SendMessage) by name, private ones too; answers whether
		// the behaviour has it. An exception in the script is logged and the caller goes on.
		internal static bool Call(MonoBehaviour target, string name, object value, bool message)
		{
			MethodInfo[] methods;
			Type type = target.GetType();
			if (!s_methods.TryGetValue((type, name), out methods))
			{
				List<MethodInfo> found = new List<MethodInfo>();
				for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
					found.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.Where(m => m.Name == name && m.GetParameters().Length <= 1 && !found.Any(f => f.GetBaseDefinition() == m.GetBaseDefinition())));
				methods = found.ToArray();
				s_methods[(type, name)] = methods;
			}
			MethodInfo method = null;
			if (value != null)
				method = methods.FirstOrDefault(m => m.GetParameters().Length == 1 && m.GetParameters()[0].ParameterType.IsInstanceOfType(value));
			if (method == null) method = methods.FirstOrDefault(m => m.GetParameters().Length == 0);
			if (method == null && message) method = methods.FirstOrDefault(m => m.GetParameters().Length == 1 && value == null);
			if (method == null) return false;
			object[] args = method.GetParameters().Length == 0 ? null
				: new[] { value ?? (method.GetParameters()[0].ParameterType.IsValueType ? Activator.CreateInstance(method.GetParameters()[0].ParameterType) : null) };
			try
			{
				object result = method.Invoke(target, args);
				if (result is IEnumerator routine) StartCoroutine(target, routine);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
			}
			return true;
		}

		internal static void Added(Component c)
		{
			if (c is MonoBehaviour mb && c.gameObject.activeInHierarchy) Wake(mb);
		}

		static void Wake(MonoBehaviour mb)
		{
			if (!mb.m_awake)
			{
				mb.m_awake = true;
				Call(mb, "Awake", null, false);
			}
			if (mb.enabled && !mb.m_destroyed) Call(mb, "OnEnable", null, false);
		}

		// Awake / OnEnable on activation, OnDisable and the end of coroutines on deactivation
		internal static void ActiveChanged(GameObject go, bool active)
		{
			foreach (Component c in go.m_components.ToArray())
			{
				if (!(c is MonoBehaviour mb)) continue;
				if (active) Wake(mb);
				else
				{
					if (mb.m_awake && mb.enabled) Call(mb, "OnDisable", null, false);
					StopCoroutines(mb);
				}
			}
			foreach (Transform child in go.transform.m_children.ToArray())
				if (child.gameObject.m_active) ActiveChanged(child.gameObject, active);
		}

		internal static void Destroy(Object obj)
		{
			if ((object)obj != null && !obj.m_destroyed && !s_toDestroy.Contains(obj)) s_toDestroy.Add(obj);
		}

		static void FlushDestroys()
		{
			while (s_toDestroy.Count > 0)
			{
				Object obj = s_toDestroy[0];
				s_toDestroy.RemoveAt(0);
				if (obj is GameObject go) DestroyNow(go);
				else if (obj is Component c && !(c is Transform) && !c.m_destroyed)
				{
					if (c is MonoBehaviour mb && mb.m_awake) Call(mb, "OnDestroy", null, false);
					c.m_destroyed = true;
					c.gameObject.m_components.Remove(c);
				}
				else if (!(obj is Component)) obj.m_destroyed = true;
			}
		}

		static void DestroyNow(GameObject go)
		{
			if (go.m_destroyed) return;
			foreach (Transform child in go.transform.m_children.ToArray()) DestroyNow(child.gameObject);
			bool active = go.activeInHierarchy;
			foreach (Component c in go.m_components.ToArray())
			{
				if (c is MonoBehaviour mb && mb.m_awake)
				{
					if (active && mb.enabled) Call(mb, "OnDisable", null, false);
					Call(mb, "OnDestroy", null, false);
				}
				c.m_destroyed = true;
			}
			go.m_destroyed = true;
			if (go.transform.m_parent != null) go.transform.m_parent.m_children.Remove(go.transform);
			s_objects.Remove(go);
		}

		// a prefab asset: out of the scene, not found, not updated
		internal static void Detach(GameObject go)
		{
			s_objects.Remove(go);
			foreach (Transform child in go.transform.m_children) Detach(child.gameObject);
		}

		// Application.LoadLevel: the scene's objects go, those kept with DontDestroyOnLoad stay
		internal static void UnloadScene()
		{
			foreach (GameObject go in Live().Where(g => g.transform.m_parent == null && !g.m_keepOnLoad)) Destroy(go);
			FlushDestroys();
		}

		// Instantiate: copies the object, its children and components; references inside the copied
		// tree point at the copies. As in Unity, a script's public and [SerializeField] fields are
		// copied and its other fields start fresh.
		internal static GameObject Clone(GameObject original)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject root = CloneTree(original, null, map);
			root.name = original.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map.ToArray())
				if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
			foreach (GameObject go in map.Values.OfType<GameObject>().ToArray())
				if (go.activeInHierarchy)
					foreach (Component c in go.m_components.ToArray()) Added(c);
			return root;
		}

		static GameObject CloneTree(GameObject original, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(original.name);
			copy.tag = original.tag;
			copy.m_active = original.m_active;
			map[original] = copy;
			map[original.transform] = copy.transform;
			copy.transform.SetParent(parent, false);
			copy.transform.localPosition = original.transform.localPosition;
			copy.transform.localScale = original.transform.localScale;
			copy.transform.localRotation = original.transform.localRotation;
			foreach (Component c in original.m_components)
			{
				if (c is Transform || c.m_destroyed) continue;
				Component componentCopy = (Component)Activator.CreateInstance(c.GetType(), true);
				componentCopy.m_gameObject = copy;
				copy.m_components.Add(componentCopy);
				map[c] = componentCopy;
			}
			foreach (Transform child in original.transform.m_children) CloneTree(child.gameObject, copy.transform, map);
			return copy;
		}

		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
			{
				bool native = t.Assembly == typeof(Engine).Assembly && t.Namespace == "UnityEngine";
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					bool serialized = f.IsPublic ? !f.IsDefined(typeof(NonSerializedAttribute), false) : f.IsDefined(typeof(SerializeField), false);
					if (native || serialized) f.SetValue(to, Remap(f.GetValue(from), map));
				}
			}
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			if (value is Object o) return map.TryGetValue(o, out Object copy) ? copy : o;
			if (value is Array a)
			{
				Array copy = (Array)a.Clone();
				for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(a.GetValue(i), map), i);
				return copy;
			}
			if (value is IList list && value.GetType().IsGenericType)
			{
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list) copy.Add(Remap(item, map));
				return copy;
			}
			// Any other value, such as a plain class instance or a Dictionary, is passed on as the
			// same reference, so the original and its clone share it. Unity deep-copies a
			// [Serializable] class field and does not serialize a Dictionary, so there the clone
			// gets its own instance or a fresh one.
			return value;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Routine r = new Routine { owner = owner };
			r.stack.Push(routine);
			r.Resume();
			if (!r.done) s_routines.Add(r);
			return new Coroutine { m_routine = r };
		}

		internal static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (Routine r in s_routines.Where(r => r.owner == (object)owner)) r.done = true;
			s_routines.RemoveAll(r => r.owner == (object)owner);
		}

		internal static void Invoke(MonoBehaviour owner, string name, float time) { s_invokes.Add((owner, name, Time.time + time)); }

		internal static void Write(string kind, object message)
		{
			Log.Add(kind + message);
		}

		// one running coroutine: a stack of enumerators (a yielded IEnumerator runs nested)
		internal class Routine
		{
			public MonoBehaviour owner;
			public readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
			public bool done;
			int frame = -1;
			float until;
			Func<bool> waitFor;

			public bool Ready()
			{
				return !done && Time.frameCount > frame && Time.time >= until && (waitFor == null || waitFor());
			}

			public void Resume()
			{
				until = 0;
				waitFor = null;
				while (stack.Count > 0)
				{
					IEnumerator top = stack.Peek();
					bool moved;
					try { moved = top.MoveNext(); }
					catch (Exception e) { Debug.LogException(e); break; }
					if (!moved) { stack.Pop(); continue; }
					object current = top.Current;
					if (current is IEnumerator nested) { stack.Push(nested); continue; }
					frame = Time.frameCount;
					if (current is WaitForSeconds w) until = Time.time + w.m_Seconds;
					else if (current is Coroutine c) waitFor = () => c.m_routine.done;
					else if (current is AsyncOperation op) waitFor = () => op.isDone;
					else if (current is WWW www) waitFor = () => www.isDone;
					return;
				}
				done = true;
			}
		}
	}
}
