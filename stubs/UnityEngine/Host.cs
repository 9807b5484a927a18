// Not part of Unity: the engine stand-in's own calls for the host program (scenes, frames, the back key,
// taps), and the loop that plays Unity's messages and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.UI;

namespace UnityEngine
{
	public static class Host
	{
		class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator body;
			public int frame;
			public float until;
		}

		static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
		static readonly List<Routine> routines = new List<Routine>();
		static readonly Dictionary<string, MethodInfo> messages = new Dictionary<string, MethodInfo>();
		static int frame;
		internal static int wakeLock, pendingLevel = -1;
		internal static bool backPressed, escape;

		public static bool quit;

		/// <summary>Registers the next scene by build index; build creates its objects.</summary>
		public static void AddScene(string name, Action build)
		{
			scenes.Add(new KeyValuePair<string, Action>(name, build));
		}

		public static IEnumerable<GameObject> Objects { get { return GameObject.all.ToArray(); } }

		static MonoBehaviour[] Behaviours { get { return GameObject.all.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToArray(); } }

		/// <summary>A persistent call of a button, as the scene would hold it: target's public method, with an optional argument.</summary>
		public static void OnClick(Button button, Object target, string method, object argument = null)
		{
			button.onClick.calls.Add(new object[] { target, method, argument });
		}

		public static void PressBack() { backPressed = true; }

		/// <summary>Active, and not scaled to nothing along its parents.</summary>
		public static bool Visible(GameObject g)
		{
			if (!g.activeInHierarchy)
				return false;
			for (Transform t = g.transform; t != null; t = t.parent)
				if (t.localScale.x == 0 || t.localScale.y == 0)
					return false;
			return true;
		}

		/// <summary>A tap on the button: its persistent calls.</summary>
		public static void Tap(Button button)
		{
			foreach (object[] call in button.onClick.calls.ToArray())
				Guard(() => call[0].GetType().GetMethod((string)call[1]).Invoke(call[0], call[2] == null ? new object[0] : new[] { call[2] }));
		}

		public static void Run(float seconds)
		{
			for (float t = 0; t < seconds && !quit; t += Time.deltaTime)
				Frame();
		}

		public static void Frame()
		{
			frame++;
			Time.time += Time.deltaTime;
			escape = backPressed;
			backPressed = false;
			foreach (MonoBehaviour behaviour in Behaviours)
			{
				if (behaviour.destroyed || !behaviour.enabled || !behaviour.gameObject.activeInHierarchy)
					continue;
				if (!behaviour.started)
				{
					behaviour.started = true;
					Send(behaviour, "Start");
				}
				Send(behaviour, "Update");
			}
			foreach (Routine routine in routines.ToArray())
			{
				if (routine.owner.destroyed || !routine.owner.gameObject.activeInHierarchy)
					routines.Remove(routine);
				else if (routine.frame < frame && Time.time >= routine.until)
					Step(routine);
			}
			escape = false;
			if (pendingLevel >= 0)
				Load();
		}

		static void Load()
		{
			int index = pendingLevel;
			pendingLevel = -1;
			foreach (GameObject g in Objects)
				if (!g.keep && g.transform.parent == null)
					Destroy(g);
			Application.loadedLevelName = scenes[index].Key;
			wakeLock++;
			scenes[index].Value();
			wakeLock--;
			Wake();
			foreach (MonoBehaviour behaviour in Behaviours)
				if (!behaviour.destroyed)
					Send(behaviour, "OnLevelWasLoaded", index);
		}

		/// <summary>Awake for every behaviour not yet awake whose object is active, in creation order.</summary>
		internal static void Wake()
		{
			if (wakeLock > 0)
				return;
			foreach (MonoBehaviour behaviour in Behaviours)
				if (!behaviour.awoken && !behaviour.destroyed && behaviour.gameObject.activeInHierarchy)
				{
					behaviour.awoken = true;
					Send(behaviour, "Awake");
				}
		}

		internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
		{
			Routine routine = new Routine { owner = owner, body = body };
			routines.Add(routine);
			Step(routine);
		}

		// Runs to the next yield: WaitForSeconds waits in game time; a WWW (already done), null or 0 wait a frame.
		static void Step(Routine routine)
		{
			bool more = false;
			Guard(() => more = routine.body.MoveNext());
			if (!more)
			{
				routines.Remove(routine);
				return;
			}
			WaitForSeconds wait = routine.body.Current as WaitForSeconds;
			routine.frame = frame;
			routine.until = wait == null ? 0 : Time.time + wait.seconds;
		}

		internal static void Destroy(Object obj)
		{
			if (obj == null)
				return;
			GameObject g = obj as GameObject;
			if (g == null)
			{
				Component component = (Component)obj;
				component.gameObject.components.Remove(component);
				Kill(component);
				return;
			}
			foreach (Transform child in g.transform.children.ToArray())
				Destroy(child.gameObject);
			if (g.transform.parent != null)
				g.transform.parent.children.Remove(g.transform);
			GameObject.all.Remove(g);
			g.destroyed = true;
			foreach (Component component in g.components)
				Kill(component);
		}

		static void Kill(Component component)
		{
			component.destroyed = true;
			MonoBehaviour behaviour = component as MonoBehaviour;
			if (behaviour != null && behaviour.awoken)
				Send(behaviour, "OnDestroy");
		}

		// Unity's messages: found by name on the class and its bases, public or not.
		static void Send(MonoBehaviour target, string message, params object[] args)
		{
			string key = target.GetType().FullName + "." + message;
			MethodInfo method;
			if (!messages.TryGetValue(key, out method))
			{
				Type[] types = args.Select(a => a.GetType()).ToArray();
				for (Type t = target.GetType(); method == null && t != typeof(MonoBehaviour); t = t.BaseType)
					method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, types, null);
				messages[key] = method;
			}
			if (method != null)
				Guard(() => method.Invoke(target, args));
		}

		// As in Unity, an exception in a script is logged and the game goes on.
		static void Guard(Action action)
		{
			try
			{
				action();
			}
			catch (Exception e)
			{
				Exception inner = e is TargetInvocationException ? e.InnerException : e;
				Console.WriteLine(inner.GetType().Name + ": " + inner.Message + "\n" + inner.StackTrace);
			}
		}

		// Instantiate: the whole hierarchy with new components; public fields copied, and references
		// into the hierarchy (also in lists, arrays and button calls) pointing at the clone.
		internal static GameObject Clone(GameObject original)
		{
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			wakeLock++;
			GameObject copy = Copy(original, map);
			foreach (KeyValuePair<object, object> pair in map.ToArray())
				if (pair.Key is Component)
					foreach (FieldInfo field in pair.Key.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
						field.SetValue(pair.Value, Map(field.GetValue(pair.Key), map));
			wakeLock--;
			Wake();
			return copy;
		}

		static GameObject Copy(GameObject original, Dictionary<object, object> map)
		{
			GameObject copy = new GameObject(original.name);
			copy.active = original.active;
			map[original] = copy;
			map[original.transform] = copy.transform;
			foreach (Component component in original.components.Skip(1))
			{
				Component clone = (Component)Activator.CreateInstance(component.GetType());
				copy.Attach(clone);
				map[component] = clone;
			}
			foreach (Transform child in original.transform.children)
				Copy(child.gameObject, map).transform.SetParent(copy.transform);
			return copy;
		}

		static object Map(object value, Dictionary<object, object> map)
		{
			object mapped;
			if (value != null && map.TryGetValue(value, out mapped))
				return mapped;
			IList list = value as IList;
			if (list != null)
			{
				IList copy = value is Array ? Array.CreateInstance(value.GetType().GetElementType(), list.Count) : (IList)Activator.CreateInstance(value.GetType());
				for (int i = 0; i < list.Count; i++)
				{
					if (copy.IsFixedSize)
						copy[i] = Map(list[i], map);
					else
						copy.Add(Map(list[i], map));
				}
				return copy;
			}
			Button.ButtonClickedEvent onClick = value as Button.ButtonClickedEvent;
			if (onClick != null)
			{
				Button.ButtonClickedEvent clone = new Button.ButtonClickedEvent();
				foreach (object[] call in onClick.calls)
					clone.calls.Add(new[] { Map(call[0], map), call[1], Map(call[2], map) });
				return clone;
			}
			return value;
		}
	}
}
