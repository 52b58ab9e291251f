// Stand-in for the Unity player's frame loop: Awake and Start, Invokes, coroutine steps and
// tweens, in frames of 0.02 s that the host and the tests run.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class EngineLoop
	{
		public const float step = 0.02f;
		public static float time;
		internal static List<Component> starts = new List<Component>();
		internal static List<(float at, MonoBehaviour target, string method)> invokes = new List<(float, MonoBehaviour, string)>();
		internal static List<(MonoBehaviour owner, IEnumerator routine)> coroutines = new List<(MonoBehaviour, IEnumerator)>();
		internal static List<Func<float, bool>> tweens = new List<Func<float, bool>>();

		public static void Run(float seconds)
		{
			for (float end = time + seconds - step / 2; time < end;) Frame();
		}

		static void Frame()
		{
			time += step;
			// A Start waits while its object is inactive, and is dropped with it.
			foreach (Component c in starts.ToArray())
			{
				if (!c.destroyed && !c.gameObject.activeInHierarchy) continue;
				starts.Remove(c);
				if (!c.destroyed) Message(c, "Start");
			}
			foreach (var due in invokes.Where(i => i.at <= time + step / 2).OrderBy(i => i.at).ToList())
			{
				invokes.Remove(due);
				if (!due.target.destroyed) Message(due.target, due.method);
			}
			foreach (var c in coroutines.ToArray())
				if (c.owner.destroyed || !Step(c.routine)) coroutines.Remove(c);
			tweens.RemoveAll(t => !t(step));
		}

		/// <summary>
		/// Awake for each component that is active in the hierarchy for the first time; its Start
		/// follows on the next frame.
		/// </summary>
		internal static void Wake(GameObject g)
		{
			if (!g.activeInHierarchy) return;
			foreach (Component c in g.components.ToArray())
			{
				if (c.awake) continue;
				c.awake = true;
				Message(c, "Awake");
				starts.Add(c);
			}
			foreach (Transform child in g.transform) Wake(child.gameObject);
		}

		/// <summary>
		/// Calls a message by name, private ones of base classes too; an exception is logged, as the
		/// player does, and the loop goes on.
		/// </summary>
		public static void Message(object target, string method)
		{
			for (Type t = target.GetType(); t != null; t = t.BaseType)
			{
				MethodInfo m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, Type.EmptyTypes);
				if (m == null) continue;
				try { m.Invoke(target, null); }
				catch (TargetInvocationException e) { Console.Error.WriteLine(e.InnerException); }
				return;
			}
		}

		internal static bool Step(IEnumerator routine)
		{
			try { return routine.MoveNext(); }
			catch (Exception e) { Console.Error.WriteLine(e); return false; }
		}

		/// <summary>
		/// Drops every object and schedule, as a fresh start of the player.
		/// </summary>
		public static void Reset()
		{
			foreach (GameObject g in GameObject.all)
			{
				g.destroyed = true;
				g.components.ForEach(c => c.destroyed = true);
			}
			GameObject.all.Clear();
			starts.Clear();
			invokes.Clear();
			coroutines.Clear();
			tweens.Clear();
			SceneManager.scenes.Clear();
			time = 0;
		}
	}
}
