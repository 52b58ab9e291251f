// Stand-in for Unity's plain types and statics (not the engine): vectors, colours, Random, Debug,
// Application, Input, Time, Sprite (a name: blank art), ScriptableObject, Canvas, attributes.
using System;
using System.Linq;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
	}

	public struct Quaternion
	{
		public static Quaternion identity => new Quaternion();
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
	}

	public static class ColorUtility
	{
		public static string ToHtmlStringRGB(Color c) => string.Concat(new[] { c.r, c.g, c.b }.Select(v => ((int)Math.Round(Math.Clamp(v, 0, 1) * 255)).ToString("X2")));
	}

	public static class Mathf
	{
		public static int Max(int a, int b) => Math.Max(a, b);
	}

	public static class Random
	{
		static System.Random generator = new System.Random();
		public static void InitState(int seed) => generator = new System.Random(seed);
		public static int Range(int minInclusive, int maxExclusive) => generator.Next(minInclusive, maxExclusive);
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
	}

	public static class Application
	{
		/// <summary>
		/// A settable field here; in Unity this is a read-only property.
		/// </summary>
		public static bool isBatchMode = Environment.GetCommandLineArgs().Contains("-batchmode");
	}

	public static class Input
	{
		/// <summary>
		/// The button that the host holds down during one input.
		/// </summary>
		public static string buttonDown;
		/// <summary>
		/// Any button name that is not held gives false here, unlike Unity, which throws for a
		/// button not set up in its input settings.
		/// </summary>
		public static bool GetButtonDown(string buttonName) => buttonName == buttonDown;
	}

	public static class Time
	{
		public static float deltaTime => EngineLoop.step;
	}

	public class Sprite : Object {}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
	}

	public class Canvas : Behaviour {}

	public class SerializeField : Attribute {}
	public class ExecuteInEditMode : Attribute {}

	public class HeaderAttribute : Attribute
	{
		public HeaderAttribute(string header) {}
	}

	public class CreateAssetMenuAttribute : Attribute
	{
		public string fileName, menuName;
		public int order;
	}

	public class RequireComponent : Attribute
	{
		/// <summary>
		/// The type is ignored here; Unity adds the required component.
		/// </summary>
		public RequireComponent(Type type) {}
	}
}
