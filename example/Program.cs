// The start: does the host's part for the game's scripts. It builds the levels on the engine stand-in,
// loads the one named on the command line, and plays it from commands read one a line.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

public static class Program {
	/// <summary>
	/// One Engine.Frame stands for 20 ms of game time. For example, "wait 1" runs 50 frames.
	/// </summary>
	public const float frameTime = 0.02f;

	public static void Main(string[] args) {
		// The invariant culture lets float.Parse read "0.5" with a dot whatever the machine's
		// locale, and makes the printed numbers use dots too.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Levels.Register();
		Engine.Load(args.Length > 0 ? args[0] : "mainMenu");
		string line;
		// Reading stops at end of input, at a line "quit", or once Application.Quit has set
		// Engine.quit.
		while (!Engine.quit && (line = Console.ReadLine()) != null && line.Trim() != "quit") {
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			try {
				if (words.Length > 0) {
					Run(words);
				}
			} catch (Exception e) {
				// Methods invoked through reflection throw their exception wrapped in a
				// TargetInvocationException, so the inner message is the one that is shown.
				Console.WriteLine("error: " + (e.InnerException ?? e).Message);
			}
		}
	}

	static void Run(string[] words) {
		switch (words[0]) {
		case "wait": Wait(float.Parse(words[1])); break;
		case "press": Press(Enum.Parse<KeyCode>(words[1], true)); break;
		case "hold": Hold(Enum.Parse<KeyCode>(words[1], true), float.Parse(words[2])); break;
		case "click": Click(words[1], words.Length > 2 ? words[2] : null); break;
		case "set": Set(words[1], words[2]); break;
		case "show": Show(words.Length > 1 ? words[1] : null); break;
		default: Console.WriteLine("commands: wait S, press KEY, hold KEY S, click METHOD [ARG], set CLASS.FIELD VALUE, show [NAME], quit"); break;
		}
	}

	public static void Wait(float seconds) {
		// The frame count is rounded from seconds divided by frameTime, so a wait shorter than
		// half a frame (e.g. 0.001 s) runs no frames.
		for (int i = 0; i < Math.Round(seconds / frameTime) && !Engine.quit; i++) {
			Engine.Frame(frameTime);
		}
	}

	/// <summary>
	/// The key stays in Engine.pressed for a single frame. Frame clears it after Update, so
	/// GetKeyDown and GetKey both see it only in that frame.
	/// </summary>
	public static void Press(KeyCode key) {
		Engine.pressed.Add(key);
		Engine.Frame(frameTime);
	}

	/// <summary>
	/// The key counts as held for every frame of the wait. With the stub controller's speed of 5,
	/// "hold W 2" runs 100 frames and moves the player 10 units along +z.
	/// </summary>
	public static void Hold(KeyCode key, float seconds) {
		Engine.held.Add(key);
		Wait(seconds);
		Engine.held.Remove(key);
	}

	/// <summary>Calls a public method of an active component, as a UI button does.</summary>
	public static void Click(string method, string argument = null) {
		// Objects are searched in creation order, then their components in order, and only the
		// first match is called. Every parameter gets the same argument text converted to its
		// type, and a method without parameters gets an empty argument list.
		foreach (Component component in Active()) {
			MethodInfo called = component.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public);
			if (called != null) {
				called.Invoke(component, called.GetParameters().Select(p => Value(argument, p.ParameterType)).ToArray());
				return;
			}
		}
		throw new ArgumentException("no active component has " + method);
	}

	/// <summary>Sets a public static field of a class, or the public field of the active component of that class.</summary>
	static void Set(string path, string value) {
		string[] parts = path.Split('.');
		Type type = Class(parts[0]);
		FieldInfo field = type.GetField(parts[1]);
		// For example, "set GameManager.hideMouse true" converts "true" to bool and sets the
		// static field. An instance field goes to the first active component of that type.
		field.SetValue(field.IsStatic ? null : Active().First(type.IsInstanceOfType), Value(value, field.FieldType));
	}

	/// <summary>
	/// With no name, this lists the level, every active text that is visible and not empty, and
	/// every playing sound.
	/// </summary>
	static void Show(string name) {
		if (name == null) {
			Console.WriteLine("level " + Application.loadedLevelName);
			foreach (GameObject o in Engine.objects.Where(o => o.activeInHierarchy)) {
				Text text = o.GetComponent<Text>();
				if (text != null && text.color.a > 0 && text.text != "") {
					Console.WriteLine($"  text {o.name}: {text.text}");
				}
				foreach (AudioSource source in o.GetComponents<AudioSource>().Where(s => s.isPlaying)) {
					Console.WriteLine($"  sound {source.clip.name}: volume {source.volume:0.###}, pan {source.panStereo:0.###}");
				}
			}
			return;
		}
		// A name is matched against objects first, including inactive ones, and only then against
		// class names.
		GameObject target = Engine.objects.FirstOrDefault(o => o.name == name);
		if (target == null) {
			Members(Class(name), null, BindingFlags.Static);
		} else {
			foreach (Component component in target.GetComponents<Component>()) {
				Members(component.GetType(), component, BindingFlags.Static | BindingFlags.Instance);
			}
		}
	}

	static void Members(Type type, object target, BindingFlags flags) {
		Console.WriteLine(type.Name);
		foreach (MemberInfo member in type.GetFields(flags | BindingFlags.Public).Concat<MemberInfo>(type.GetProperties(flags | BindingFlags.Public))) {
			object value = member is FieldInfo field ? field.GetValue(target) : ((PropertyInfo)member).GetValue(target);
			// Collections are printed as a bracketed list. Strings are left out of that case
			// because a string is also an IEnumerable of its characters.
			Console.WriteLine($"  {member.Name} = " + (value is IEnumerable items && !(value is string) ? "[" + string.Join(", ", items.Cast<object>()) + "]" : value));
		}
	}

	static Component[] Active() => Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<Component>()).ToArray();

	/// <summary>
	/// The class is found by its simple name among the types of the assemblies that hold these
	/// three types, and the first match wins.
	/// </summary>
	static Type Class(string name) => new[] { typeof(GameManager), typeof(GameObject), typeof(Bloom) }
		.SelectMany(t => t.Assembly.GetTypes()).FirstOrDefault(t => t.Name == name) ?? throw new ArgumentException("no class or object " + name);

	/// <summary>
	/// Enum names are parsed case-sensitively here, unlike the press and hold keys, which ignore
	/// case.
	/// </summary>
	static object Value(string text, Type type) => type.IsEnum ? Enum.Parse(type, text) : Convert.ChangeType(text, type);
}
