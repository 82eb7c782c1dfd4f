// Stand-in for the Unity engine's value types and small services (plain replacement, not Unity):
// vectors, colours, Mathf, Random with Unity's ranges, Time, Screen, GUI, Input, Debug, and the plain
// components (renderers, text meshes, audio, animator, camera).
using System;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
	}

	public struct Quaternion { public static readonly Quaternion identity = new Quaternion(); }
	public struct Color { public float r, g, b, a; public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; } }
	public struct Rect { public float x, y, width, height; public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; } }
	public struct Bounds { public Vector3 size; }

	public static class Mathf
	{
		public static float Abs(float f) { return Math.Abs(f); }
		public static int CeilToInt(float f) { return (int)Math.Ceiling(f); }
		public static float Clamp01(float f) { return Math.Max(0f, Math.Min(1f, f)); }
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random();
		/// <summary>Integer range: max excluded; min when max is not above it.</summary>
		public static int Range(int min, int max) { lock (random) return max <= min ? min : random.Next(min, max); }
		/// <summary>Float range: both ends included.</summary>
		public static float Range(float min, float max) { lock (random) return min + (float)random.NextDouble() * (max - min); }
	}

	public static class Time
	{
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		/// <summary>
		/// The same virtual clock as Time.time, unlike Unity, where this is real time since
		/// startup.
		/// </summary>
		public static float realtimeSinceStartup { get { return time; } }
		internal static void Advance(float delta) { deltaTime = delta; time += delta; }
	}

	public static class Screen
	{
		public static int width = 1280;
		public static int height = 720;
	}

	/// <summary>The immediate-mode GUI, as a plain stand-in of the renderer: it takes the values and
	/// draws nothing.</summary>
	public static class GUI
	{
		public static Color color = new Color(1, 1, 1, 1);
		public static int depth;
		public static void DrawTexture(Rect position, Texture2D image) { }
	}

	public enum KeyCode { Escape }

	public static class Input
	{
		public static Vector3 mousePosition;
		public static bool GetKeyUp(KeyCode key) { return Host.KeyUp == key.ToString().ToLowerInvariant(); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.Error.WriteLine(message); }
		public static void LogError(object message) { Console.Error.WriteLine("error: " + message); }
		public static void LogException(Exception e) { Console.Error.WriteLine("exception: " + e); }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Bounds bounds = new Bounds { size = new Vector3(1, 1, 1) };
		public string sortingLayerName;
		public int sortingOrder;
	}
	public class MeshRenderer : Renderer { }
	public class SpriteRenderer : Renderer { public Sprite sprite; public Color color; }
	public class TextMesh : Component { public string text = string.Empty; public int fontSize; }
	public class CanvasRenderer : Component { }
	public class Canvas : Component { }

	public class Camera : Component
	{
		public float orthographicSize = 5f;
		public float aspect { get { return (float)Screen.width / Screen.height; } }
		public static Camera main { get { return GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>(); } }
	}

	public class Animator : Component
	{
		/// <summary>
		/// Only logs the trigger, unlike Unity, which sets it on the state machine.
		/// </summary>
		public void SetTrigger(string name) { Debug.Log("animator " + gameObject.name + ": " + name); }
		public void Play(string state) { }
	}

	public class AudioClip : Object { public float length = 1f; }

	public class AudioSource : Component
	{
		public AudioClip clip;
		public void Play() { Debug.Log("audio " + gameObject.name + ": play"); }
		public void Stop() { Debug.Log("audio " + gameObject.name + ": stop"); }
	}

	public class Texture2D : Object
	{
		public int width, height;
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class Sprite : Object
	{
		public Texture2D texture;
		public Bounds bounds = new Bounds { size = new Vector3(1, 1, 1) };
		/// <summary>
		/// The rect and pivot are ignored and bounds stays 1 by 1 by 1, unlike Unity, which sizes
		/// the sprite from its rect.
		/// </summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture }; }
	}

	public enum TouchScreenKeyboardType { Default }

	/// <summary>The on-screen keyboard: the host's "type" command writes into the last one opened.</summary>
	public class TouchScreenKeyboard
	{
		public static TouchScreenKeyboard Last;
		public string text = string.Empty;
		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType type) { return Last = new TouchScreenKeyboard { text = text }; }
		public override string ToString() { return "keyboard: " + text; }
	}
}
