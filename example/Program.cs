// The program's start: builds the scene, runs the engine stand-in's frames and reads the host's commands
// on standard input, one a line. Usage: dotnet run --project example [DATA_FOLDER]
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

public static class Program
{
	const string Help = "commands: click X Y | drag X1 Y1 X2 Y2 | key NAME | tilt X | frames N | open OBJECT | send OBJECT METHOD [ARG] | touch OBJECT OTHER | show | quit";

	public static void Main(string[] args)
	{
		string data = args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "moto-example-data");
		Scene.Build(data);
		Frame();
		Console.WriteLine(Help);
		string line;
		while (!Application.isQuitting && (line = Console.ReadLine()) != null)
		{
			string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) continue;
			if (words[0] == "quit") break;
			try
			{
				if (!Run(words)) Console.WriteLine(Help);
			}
			catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
			{
				Console.WriteLine(Help);
			}
		}
	}

	static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	static bool Run(string[] w)
	{
		switch (w[0])
		{
			case "click":
				Mouse(EventType.MouseDown, F(w[1]), F(w[2]));
				Mouse(EventType.MouseUp, F(w[1]), F(w[2]));
				Frame();
				return true;
			case "drag":
				Mouse(EventType.MouseDown, F(w[1]), F(w[2]));
				Mouse(EventType.MouseDrag, F(w[3]), F(w[4]));
				Mouse(EventType.MouseUp, F(w[3]), F(w[4]));
				return true;
			case "key":
				Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1]));
				Frame();
				return true;
			case "tilt":
				Input.acceleration = new Vector3(F(w[1]), 0, 0);
				Frame();
				return true;
			case "frames":
				for (int i = int.Parse(w[1]); i > 0 && !Application.isQuitting; i--) Frame();
				return true;
			case "open":
				Find(w[1]).SetActive(true);
				Frame();
				return true;
			case "send":
				// Only a test's own call sends a purchase success: nothing typed here is paid.
				if (w[2].Contains("PurchaseSuccess")) { Console.WriteLine("refused: only a test sends a purchase success"); return true; }
				Engine.SendMessageLater(w[1], w[2], w.Length > 3 ? string.Join(" ", w, 3, w.Length - 3) : string.Empty);
				Frame();
				return true;
			case "touch":
				Find(w[1]).SendMessage("OnTriggerEnter", Find(w[2]).GetComponent<Collider>());
				Frame();
				return true;
			case "show":
				foreach (string drawn in GUI.drawn)
				{
					if (!drawn.StartsWith("texture")) Console.WriteLine(drawn);
				}
				return true;
		}
		return false;
	}

	static GameObject Find(string path)
	{
		GameObject go = Scene.Find(path);
		if (go == null) throw new ArgumentException("no object " + path);
		return go;
	}

	/// <summary>One frame, in real time as on the device, so that the server's answers arrive between frames.</summary>
	static void Frame()
	{
		Engine.Frame();
		System.Threading.Thread.Sleep((int)(Time.step * 1000));
	}

	static void Mouse(EventType type, float x, float y)
	{
		Event.Set(type, new Vector2(x, y));
		Frame();
	}
}
