// A plain stand-in for the Unity engine, which can't be had here: only the members that
// src/HandMovement.cs and the example call. Nothing is drawn and nothing sounds; a particle or a
// sound writes one line instead. The example plays the engine's part: it builds the scene and calls
// Start, FixedUpdate and Update.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		public string name { get; set; }
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public Transform transform = new Transform();
		public bool activeSelf { get; private set; } = true;

		public GameObject(string name)
		{
			this.name = name;
		}

		public void SetActive(bool value)
		{
			activeSelf = value;
		}

		public Component AddComponent(Type componentType)
		{
			Component component = (Component)Activator.CreateInstance(componentType);
			component.name = name;
			component.gameObject = this;
			return component;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
	}

	public class MonoBehaviour : Component
	{
		// Unity's log; it goes to standard error
		public static void print(object message)
		{
			Console.Error.WriteLine(message);
		}
	}

	public class Transform
	{
		// only the turn about z is kept, in 0 to 360, as a clock hand needs
		private float z;

		public Vector3 eulerAngles
		{
			get { return new Vector3(0, 0, z); }
		}

		public void Rotate(float xAngle, float yAngle, float zAngle)
		{
			z = ((z + zAngle) % 360 + 360) % 360;
		}
	}

	public struct Vector2
	{
		public float x;
		public float y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}
	}

	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}
	}

	public readonly record struct Color(float r, float g, float b, float a)
	{
		public static Color white => new Color(1, 1, 1, 1);
		public static Color gray => new Color(0.5f, 0.5f, 0.5f, 1);
		public static Color green => new Color(0, 1, 0, 1);
		public static Color yellow => new Color(1, 0.92f, 0.016f, 1);
		public static Color red => new Color(1, 0, 0, 1);

		// the name a player would give it
		public override string ToString()
		{
			return this == white ? "white" : this == gray ? "gray" : this == green ? "green" : this == yellow ? "yellow" : this == red ? "red" : $"rgba({r}, {g}, {b}, {a})";
		}
	}

	public class ParticleSystem : Component
	{
		public void Play()
		{
			Console.WriteLine("particle: " + name);
		}
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Component
	{
		// nothing sounds for real, so a source is never still playing
		public bool isPlaying
		{
			get { return false; }
		}

		public void PlayOneShot(AudioClip clip)
		{
			Console.WriteLine("sound: " + clip.name);
		}

		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			PlayOneShot(clip);
		}

		// the scene's source holds no clip of its own, so this sounds nothing
		public void Play()
		{
		}
	}

	// the device's saved keys, kept in a file, one "key=value" a line
	public static class PlayerPrefs
	{
		// where the keys are kept; a test points it at a file of its own
		public static string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "HandMovement", "PlayerPrefs.txt");

		private static Dictionary<string, string> Read()
		{
			Dictionary<string, string> keys = new Dictionary<string, string>();
			if (File.Exists(path))
			{
				foreach (string line in File.ReadAllLines(path))
				{
					int split = line.IndexOf('=');
					if (split > 0)
					{
						keys[line.Substring(0, split)] = line.Substring(split + 1);
					}
				}
			}
			return keys;
		}

		public static string GetString(string key)
		{
			string value;
			return Read().TryGetValue(key, out value) ? value : "";
		}

		public static float GetFloat(string key)
		{
			float value;
			return float.TryParse(GetString(key), NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : 0;
		}

		public static void SetString(string key, string value)
		{
			Dictionary<string, string> keys = Read();
			keys[key] = value;
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
			File.WriteAllLines(path, keys.Select(pair => pair.Key + "=" + pair.Value));
		}

		public static void SetFloat(string key, float value)
		{
			SetString(key, value.ToString("R", CultureInfo.InvariantCulture));
		}
	}

	public static class Random
	{
		private static readonly System.Random generator = new System.Random();

		// whole numbers from min up to, but not including, max
		public static int Range(int min, int max)
		{
			return generator.Next(min, max);
		}
	}

	public static class Mathf
	{
		public static float Abs(float f)
		{
			return Math.Abs(f);
		}

		public static float Pow(float f, float p)
		{
			return (float)Math.Pow(f, p);
		}
	}

	public static class Time
	{
		// the example runs every frame as one fixed step of 0.02 s
		public static float deltaTime
		{
			get { return 0.02f; }
		}
	}

	public enum KeyCode
	{
		Escape
	}

	public static class Input
	{
		// the key the example holds down for one Update, if any
		public static KeyCode? keyDown;

		public static bool GetKeyDown(KeyCode key)
		{
			return keyDown == key;
		}
	}

	public static class Application
	{
		public static int loadedLevel;

		// the example's scene builder, which loads a level anew
		public static Action<int> onLoadLevel;

		public static void LoadLevel(int index)
		{
			loadedLevel = index;
			onLoadLevel(index);
		}
	}
}
