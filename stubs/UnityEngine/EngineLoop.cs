// Stand-in for the game engine (UnityEngine): the scene, the player loop and the host calls that step it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>The engine's part, for a host: steps the loop over the scene that the host built.</summary>
	public static class EngineLoop
	{
		internal class PendingInvoke
		{
			public MonoBehaviour target;
			public string method;
			public float due;
			public float repeat;
		}

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();
		internal static readonly List<Object> destroyQueue = new List<Object>();
		internal static string levelToLoad;
		/// <summary>Host call: plays the physics engine's part after each fixed step (collision and trigger messages).</summary>
		public static Action Physics;
		/// <summary>Host reading: what the scripts threw; the engine logs it and goes on, as the engine does.</summary>
		public static readonly List<Exception> exceptions = new List<Exception>();

		internal static void AddInvoke(MonoBehaviour target, string method, float time, float repeat)
		{
			invokes.Add(new PendingInvoke { target = target, method = method, due = Time.time + time, repeat = repeat });
		}

		/// <summary>The active objects with a behaviour that has that method, as a plug-in's message finds them.</summary>
		internal static List<GameObject> ObjectsWithMethod(string method)
		{
			return objects.Where(go => go.activeInHierarchy && go.components.Any(c => c is MonoBehaviour && Messages.Find(c.GetType(), method).Length > 0)).ToList();
		}

		static IEnumerable<MonoBehaviour> Behaviours()
		{
			foreach (GameObject go in objects.ToArray())
			{
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go.components.ToArray())
					if (c is MonoBehaviour b && !b.destroyed) yield return b;
			}
		}

		static void Call(MonoBehaviour b, string method)
		{
			if (b.destroyed || b.gameObject.destroyed) return;
			try
			{
				Messages.Call(b, method);
			}
			catch (Exception e)
			{
				exceptions.Add(e);
				Console.Error.WriteLine(b.GetType().Name + "." + method + ": " + e);
			}
		}

		/// <summary>Runs one frame of 0.02 s.</summary>
		public static void Step()
		{
			Time.deltaTime = 0.02f * Time.timeScale;
			Time.time += Time.deltaTime;

			List<MonoBehaviour> pending;
			// Awake waits for the next step here, unlike the engine, which calls it as soon as an
			// active object gets the component or is instantiated.
			while ((pending = Behaviours().Where(b => !b.awoken).ToList()).Count > 0)
				foreach (MonoBehaviour b in pending)
				{
					b.awoken = true;
					Call(b, "Awake");
				}
			foreach (MonoBehaviour b in Behaviours().Where(b => b.awoken && b.enabled && !b.started).ToList())
			{
				if (!b.gameObject.activeInHierarchy) continue;
				b.started = true;
				Call(b, "Start");
			}

			if (Time.timeScale > 0)
			{
				// One FixedUpdate per frame, unlike the engine, which runs zero or more fixed
				// steps per frame to keep up with elapsed time.
				foreach (MonoBehaviour b in Behaviours())
					if (b.enabled && b.started) Call(b, "FixedUpdate");
				foreach (GameObject go in objects.ToArray())
				{
					Rigidbody2D body = go.GetComponent<Rigidbody2D>();
					if (body != null && !body.isKinematic && go.activeInHierarchy)
						go.transform.position += (Vector3)(body.velocity * Time.deltaTime);
				}
				if (Physics != null) Physics();
			}
			foreach (MonoBehaviour b in Behaviours())
				if (b.enabled && b.started) Call(b, "Update");
			GUI.labels.Clear();
			// OnGUI runs once per frame, where the engine calls it once per GUI event, at least
			// for layout and repaint.
			foreach (MonoBehaviour b in Behaviours())
				if (b.enabled && b.started) Call(b, "OnGUI");

			foreach (PendingInvoke i in invokes.OrderBy(i => i.due).ToList())
			{
				if (i.due > Time.time + 1e-4f || !invokes.Contains(i)) continue;
				if (i.repeat > 0) i.due += i.repeat; else invokes.Remove(i);
				Call(i.target, i.method);
			}

			foreach (Object o in destroyQueue.ToList())
				DestroyNow(o);
			destroyQueue.Clear();

			if (levelToLoad != null)
			{
				string level = levelToLoad;
				ClearScene();
				Application.loadedLevelName = level;
			}
		}

		/// <summary>Runs frames of 0.02 s for that many seconds.</summary>
		public static void Run(float seconds)
		{
			for (int i = (int)Math.Round(seconds / 0.02f); i > 0; i--)
				Step();
		}

		/// <summary>Empties the scene and resets time, input, screen, application and resources.</summary>
		public static void Reset()
		{
			ClearScene();
			Time.time = 0;
			Time.timeScale = 1;
			Time.deltaTime = 0.02f;
			Input.Reset();
			Screen.Reset();
			Application.Reset();
			Resources.assets.Clear();
			GUI.labels.Clear();
			exceptions.Clear();
			Physics = null;
			Android.BillingExample.AnswerPaid(false);
		}

		static void ClearScene()
		{
			foreach (GameObject go in objects.ToArray())
				MarkDestroyed(go);
			objects.Clear();
			invokes.Clear();
			destroyQueue.Clear();
			levelToLoad = null;
		}

		static void DestroyNow(Object o)
		{
			// No OnDisable or OnDestroy message is sent here or in MarkDestroyed, unlike the
			// engine.
			if (o.destroyed) return;
			if (o is GameObject go)
			{
				if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
				MarkDestroyed(go);
			}
			else if (o is Component c)
			{
				c.destroyed = true;
				c.gameObject.components.Remove(c);
				invokes.RemoveAll(i => i.target == c);
			}
		}

		static void MarkDestroyed(GameObject go)
		{
			go.destroyed = true;
			objects.Remove(go);
			foreach (Component c in go.components)
			{
				c.destroyed = true;
				invokes.RemoveAll(i => i.target == c);
			}
			foreach (Transform child in go.transform.children.ToArray())
				MarkDestroyed(child.gameObject);
		}
	}

	/// <summary>Instantiate's copy of a game object with its children and components.</summary>
	static class Cloner
	{
		internal static GameObject Clone(GameObject original)
		{
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject clone = CopyObjects(original, null, map);
			foreach (KeyValuePair<object, object> pair in map.ToList())
				if (pair.Key is Component c && !(c is Transform))
					CopyFields(c, (Component)pair.Value, map);
			return clone;
		}

		static GameObject CopyObjects(GameObject original, Transform parent, Dictionary<object, object> map)
		{
			GameObject copy = new GameObject(original.name, true) { tag = original.tag, layer = original.layer, inScene = true };
			copy.SetActive(original.activeSelf);
			map[original] = copy;
			foreach (Component c in original.components)
			{
				Component cc;
				if (c is Transform t)
				{
					Transform tc = new Transform { localPosition = t.localPosition, localRotation = t.localRotation, localScale = t.localScale };
					tc.SetParentRaw(parent);
					cc = tc;
				}
				else
					cc = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.Attach(cc);
				map[c] = cc;
			}
			EngineLoop.objects.Add(copy);
			foreach (Transform child in original.transform.children)
				CopyObjects(child.gameObject, copy.transform, map);
			return copy;
		}

		static bool IsEngineType(Type t) { return t.Assembly == typeof(Object).Assembly; }

		/// <summary>Public fields of the game's scripts; every field of engine components.</summary>
		static void CopyFields(Component from, Component to, Dictionary<object, object> map)
		{
			for (Type t = from.GetType(); t != null && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					// Private fields of scripts are skipped even when marked SerializeField,
					// unlike the engine's Instantiate, which copies them.
					bool copied = IsEngineType(t) || f.IsPublic;
					if (t == typeof(MonoBehaviour)) copied = false;
					if (copied && !f.IsInitOnly) f.SetValue(to, CopyValue(f.GetValue(from), map));
				}
		}

		static object CopyValue(object value, Dictionary<object, object> map)
		{
			if (value == null) return null;
			if (value is Object o) return map.TryGetValue(o, out object mapped) ? mapped : o;
			Type type = value.GetType();
			if (type.IsArray)
			{
				Array source = (Array)value;
				Array array = Array.CreateInstance(type.GetElementType(), source.Length);
				for (int i = 0; i < source.Length; i++) array.SetValue(CopyValue(source.GetValue(i), map), i);
				return array;
			}
			// Dictionaries are copied entry by entry, though the engine does not serialize them
			// and its clone would not carry their contents.
			if (value is IDictionary dict && type.IsGenericType)
			{
				IDictionary copy = (IDictionary)Activator.CreateInstance(type);
				foreach (DictionaryEntry e in dict) copy[e.Key] = CopyValue(e.Value, map);
				return copy;
			}
			if (value is IList list && type.IsGenericType)
			{
				IList copy = (IList)Activator.CreateInstance(type);
				foreach (object item in list) copy.Add(CopyValue(item, map));
				return copy;
			}
			if (type.IsClass && type.IsDefined(typeof(SerializableAttribute), false) && !(value is string) && !IsEngineType(type))
			{
				object copy = Activator.CreateInstance(type, true);
				foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					f.SetValue(copy, CopyValue(f.GetValue(value), map));
				return copy;
			}
			return value;
		}
	}
}
