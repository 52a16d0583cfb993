// The example host: registers the scenes, loads "intro" and reads typed commands as keyboard and
// mouse, one a line, stepping frames of 0.02 s.
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Host
{
	public static void Main()
	{
		Start("intro");
		string line;
		// Stops when a script calls Application.Quit or input ends. The quit flag is checked
		// before each read, so a quit during a command ends the run without reading another line.
		while (!Application.quit && (line = Console.ReadLine()) != null)
			Console.Write(Run(line));
	}

	public static void Start(string scene)
	{
		// Reset has to come first: it destroys the previous run's objects and zeroes the pointer,
		// so the scene table is refilled and the pointer is placed after it.
		Engine.Reset();
		Scenes.Register();
		// LoadScene only queues the name. Flush builds and wakes the scene at once, so it exists
		// before the first command runs.
		SceneManager.LoadScene(scene);
		Engine.Flush();
		// (512, 384) is the middle of the 1024x768 screen that Engine.Reset sets.
		Input.mousePosition = new Vector3(512, 384, 0);
	}

	static void Frames(int count)
	{
		for (int i = 0; i < count && !Application.quit; i++) Engine.Step();
	}

	static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

	static KeyCode Key(string name) => Enum.Parse<KeyCode>(name, true);

	static void Pointer(float x, float y)
	{
		EventSystem.current.Exit();
		Input.mousePosition = new Vector3(x, y, 0);
	}

	static void Button(int button, bool down)
	{
		// The button state changes, then one frame runs so scripts see its Down or Up flag.
		// Input.EndFrame clears those flags at the end of that same frame.
		Input.SetMouseButton(button, down);
		Frames(1);
	}

	static GameObject Find(string path) => GameObject.Find(path) ?? throw new ArgumentException("no active object " + path);

	// Runs one command line and returns what it prints.
	public static string Run(string line)
	{
		string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		try
		{
			switch (w.Length == 0 ? "" : w[0])
			{
				case "": break;
				// Seconds become whole frames of Time.deltaTime, so wait 1 gives 1 / 0.02 = 50
				// frames and wait 0.5 gives 25.
				case "wait": Frames((int)Math.Round(Number(w[1]) / Time.deltaTime)); break;
				// The key is held for exactly one frame, so GetKeyDown and GetKey are true in that
				// frame only.
				case "key": Input.SetKey(Key(w[1]), true); Frames(1); Input.SetKey(Key(w[1]), false); break;
				case "type":
					// Substring(5) drops "type " from the trimmed line. A bare type throws
					// ArgumentOutOfRangeException, which is an ArgumentException, so the handler
					// below reports it. Spaces become KeyCode.Space, and other characters are
					// parsed as key names with case ignored.
					foreach (char c in line.Trim().Substring(5))
					{
						KeyCode k = c == ' ' ? KeyCode.Space : Key(c.ToString());
						Input.SetKey(k, true); Frames(1); Input.SetKey(k, false);
					}
					break;
				case "hold": Input.SetKey(Key(w[1]), true); break;
				case "release": Input.SetKey(Key(w[1]), false); break;
				// The axis name is every word between the first and the last, so axis Mouse
				// ScrollWheel 0.5 sets "Mouse ScrollWheel" to 0.5. The value stays until it is set
				// again.
				case "axis": Input.SetAxis(string.Join(" ", w[1..^1]), Number(w[^1])); break;
				case "mouse": Pointer(Number(w[1]), Number(w[2])); Frames(1); break;
				case "down": Button(int.Parse(w[1]), true); break;
				case "up": Button(int.Parse(w[1]), false); break;
				case "click":
					Pointer(Number(w[1]), Number(w[2]));
					int b = w.Length > 3 ? int.Parse(w[3]) : 0;
					Button(b, true); Button(b, false);
					break;
				case "drag":
					Pointer(Number(w[1]), Number(w[2]));
					Button(0, true);
					// The pointer moves with the button still held and skips Pointer's hover exit.
					// One frame runs at the end point before the release.
					Input.mousePosition = new Vector3(Number(w[3]), Number(w[4]), 0);
					Frames(1);
					Button(0, false);
					break;
				case "press":
					GameObject target = Find(w[1]);
					Button(0, true);
					EventSystem.current.Enter(target);
					Button(0, false);
					EventSystem.current.Click(target);
					Frames(1);
					break;
				case "hover":
					Frames(1);
					if (w.Length > 1) EventSystem.current.Enter(Find(w[1])); else EventSystem.current.Exit();
					break;
				// Sets the text directly, without stepping a frame.
				case "input": Find(w[1]).GetComponentInChildren<InputField>().text = string.Join(" ", w[2..]); break;
				case "look": return Engine.Look();
				default: return "cannot read: " + line + "\n";
			}
		}
		catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException || e is NullReferenceException)
		{
			return "cannot read: " + line + " (" + e.Message + ")\n";
		}
		return "";
	}
}
