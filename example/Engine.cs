// Plays Unity's part for src/HandMovement.cs: builds the scene, runs the frames and passes the
// player's commands, one a line, until the input ends (see README.md).
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

public class Engine
{
	/// <summary>
	/// The public instance fields of HandMovement, read once. Every scene load fills them from this
	/// list, and `show` prints every one of them.
	/// </summary>
	private static readonly FieldInfo[] Fields = typeof(HandMovement).GetFields(BindingFlags.Instance | BindingFlags.Public);

	public HandMovement Game { get; private set; }

	public static void Main()
	{
		Engine engine = new Engine();
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			engine.Run(line);
		}
	}

	public Engine()
	{
		// Application.LoadLevel calls this hook, so a level load inside the script builds a fresh
		// scene and replaces Game; the level index is ignored. The hook is set before the first
		// Load so that a reload from Start already works.
		Application.onLoadLevel = level => Load();
		Load();
	}

	// the scene: every field of an engine or UI type holds an object of that type named after the field
	private void Load()
	{
		Game = (HandMovement)new GameObject("HandMovement").AddComponent(typeof(HandMovement));
		// Fields of any other type, such as numbers, flags, ranges and arrays, keep whatever value
		// the script gives them.
		foreach (FieldInfo field in Fields)
		{
			// GameObject derives from UnityEngine.Object and has no parameterless constructor, so
			// it must be caught before the last branch's Activator call.
			if (field.FieldType == typeof(GameObject))
			{
				field.SetValue(Game, new GameObject(field.Name));
			}
			else if (typeof(Component).IsAssignableFrom(field.FieldType))
			{
				// A component can exist only on an object, so each one gets a GameObject of its
				// own, named after the field.
				field.SetValue(Game, new GameObject(field.Name).AddComponent(field.FieldType));
			}
			else if (typeof(UnityEngine.Object).IsAssignableFrom(field.FieldType))
			{
				UnityEngine.Object asset = (UnityEngine.Object)Activator.CreateInstance(field.FieldType);
				asset.name = field.Name;
				field.SetValue(Game, asset);
			}
		}
		// These two lines and the Start message come only after every field is filled, because
		// Start reads them.
		Game.ClockItGO.SetActive(false);
		Game.toggleAtGameOver = new[] { Game.button1.gameObject, Game.button2.gameObject, Game.button3.gameObject, Game.button4.gameObject };
		Send("Start");
	}

	// calls one of the script's messages, as the engine does
	private void Send(string message)
	{
		typeof(HandMovement).GetMethod(message, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Game, null);
	}

	public void Run(string line)
	{
		// Runs of spaces collapse and the ends are trimmed, so "  wait   3 " becomes "wait 3".
		string command = string.Join(" ", line.Split(' ', StringSplitOptions.RemoveEmptyEntries));
		int steps;
		if (command == "")
		{
			return;
		}
		// Only public parameterless methods declared on HandMovement itself can be commands;
		// DeclaredOnly keeps inherited members such as print out. The wait, Escape and show
		// commands are matched first, so they win over a method of the same name.
		MethodInfo method = typeof(HandMovement).GetMethod(command, BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly, Type.EmptyTypes);
		// "wait 3" runs three frames, each FixedUpdate then Update. Zero or a negative count runs
		// none, and a count that won't parse falls through to the method lookup.
		if (command.StartsWith("wait ") && int.TryParse(command.Substring(5), out steps))
		{
			for (int step = 0; step < steps; step++)
			{
				Send("FixedUpdate");
				Send("Update");
			}
		}
		else if (command == "Escape")
		{
			// The key is down for exactly one Update. The finally clears it even if Update throws,
			// so later frames never see it held.
			Input.keyDown = KeyCode.Escape;
			try
			{
				Send("Update");
			}
			finally
			{
				Input.keyDown = null;
			}
		}
		else if (command == "show")
		{
			foreach (FieldInfo field in Fields)
			{
				Console.WriteLine(field.Name + ": " + Describe(field.GetValue(Game)));
			}
		}
		else if (method != null)
		{
			method.Invoke(Game, null);
		}
		else
		{
			Console.WriteLine("unknown command: " + command);
		}
	}

	// what a player sees of an object
	private static string Describe(object value)
	{
		// The cases run in order, and every control, tween and GameObject is also a
		// UnityEngine.Object, so the asset case must stay after them or they would print only
		// their name. A label reading "10.0\n12.0" shows as "10.0 | 12.0", and a button shows its
		// text and colour name, such as "6 red".
		switch (value)
		{
			case dfLabel label:
				return label.Text.Replace("\n", " | ") + (label.IsVisible ? "" : " (hidden)") + (label.Color == Color.gray ? " (gray)" : "");
			case dfButton button:
				return button.Text + " " + button.TextColor + (button.gameObject.activeSelf ? "" : " (off)");
			case dfPanel panel:
				return panel.IsVisible ? "shown" : "hidden";
			case dfTween tween:
				return tween.IsPlaying ? "playing" : "stopped";
			case GameObject gameObject:
				return (gameObject.activeSelf ? "on" : "off") + ", angle " + gameObject.transform.eulerAngles.z.ToString("0.0", CultureInfo.InvariantCulture);
			case GameObject[] gameObjects:
				return string.Join(", ", gameObjects.Select(item => item.name + " " + (item.activeSelf ? "on" : "off")));
			case UnityEngine.Object asset:
				return asset.name;
			case Vector2 range:
				return string.Format(CultureInfo.InvariantCulture, "{0} to {1}", range.x, range.y);
			default:
				// Here Convert.ToString gives an empty string for null.
				return Convert.ToString(value, CultureInfo.InvariantCulture);
		}
	}
}
