// A plain stand-in for the Unity engine, not the engine: renderer fields, clips that play for their
// length, a GUI that prints its labels and buttons, logging and the application.
using System;

namespace UnityEngine
{
	public struct Color
	{
		public float r, g, b, a;

		Color(float r, float g, float b) { this.r = r; this.g = g; this.b = b; a = 1; }

		public static Color green => new Color(0, 1, 0);
		public static Color white => new Color(1, 1, 1);
		public static Color gray => new Color(0.5f, 0.5f, 0.5f);
		public static Color yellow => new Color(1, 0.92f, 0.016f);
		public static Color red => new Color(1, 0, 0);
		public override string ToString() => $"RGBA({r:F3}, {g:F3}, {b:F3}, {a:F3})";
	}

	public struct Material
	{
		public Color color;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material;
	}

	public class AudioClip : Object
	{
		public float length;
	}

	public class AudioSource : Behaviour
	{
		public float volume = 1, pitch = 1;
		public AudioClip clip;
		public bool loop, playOnAwake;
		bool playing;
		float startTime;

		public bool isPlaying => playing && clip && (loop || Time.time - startTime < clip.length);
		public void Play() { playing = true; startTime = Time.time; }
		public void Stop() => playing = false;
	}

	public class Camera : Behaviour
	{
		public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();
	}

	public struct Rect
	{
		/// <summary>
		/// Every argument is dropped here, whereas Unity's Rect keeps its position and size.
		/// </summary>
		public Rect(float x, float y, float width, float height) { }
	}

	public static class Screen
	{
		public static int width => 1024;
		public static int height => 768;
	}

	public static class GUI
	{
		public static Color contentColor;

		public static void Label(Rect position, string text) => Console.WriteLine(text);

		public static bool Button(Rect position, string text)
		{
			Console.WriteLine("[" + text + "]");
			return text == Host.click;
		}
	}

	public static class GUILayout
	{
		public static void BeginArea(Rect screenRect) { }
		public static void Label(string text) => Console.WriteLine(text);
		public static void EndArea() { }
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
		public static void LogError(object message) => Console.WriteLine("ERROR: " + message);
	}

	public static class Application
	{
		public static int loadedLevel => 0;
		public static void Quit() => Host.quit = true;
		/// <summary>
		/// The index is ignored, and the scene is rebuilt only after the current run of frames
		/// ends; Unity loads the level with that index.
		/// </summary>
		public static void LoadLevel(int index) => Host.reload = true;
	}
}
