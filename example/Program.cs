/*
 * Turns input lines into simulated play: Run sends each command to Host as frames or a one-frame
 * touch, or to Press, which calls a component's public method by reflection as a button's OnClick
 * would. Show then prints the visible items of the enabled canvases and, once a cell is awake, the
 * grid. Each collider is printed with the pixel from Point, which a later tap can aim at.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part: loads the scene, then runs the commands read from standard input and prints the
/// screen as text after each. At the end of input it saves PlayerPrefs to PlayerPrefs.txt.
/// </summary>
public static class Program
{
	private static readonly string[] CANVASES = { "Canvas", "Canvas Start", "Canvas Pause", "Canvas Gameover", "Canvas Launch", "Canvas Progress", "Canvas Social", "Canvas Attribution" };
	/// <summary>
	/// Indexed by colour id minus Cell.COLOR_HONEY_ONE.
	/// </summary>
	private static readonly string[] COLORS = { "pink", "violet", "yellow", "green", "blue" };

	public static void Main(string[] args)
	{
		PlayerPrefs.Load("PlayerPrefs.txt");
		// A single argument is ignored; both a width and a height are needed to change the 480 by
		// 720 default.
		Scene.Load(args.Length > 1 ? int.Parse(args[0]) : 480, args.Length > 1 ? int.Parse(args[1]) : 720);
		Show();
		// Skipping blank lines guarantees that Run always gets a first word.
		for (string line; (line = Console.ReadLine()) != null; )
			if (line.Trim() != string.Empty)
			{
				Run(line);
				Show();
			}
		PlayerPrefs.Save();
	}

	/// <summary>wait SECONDS | tap X Y | press OBJECT METHOD [ARG]</summary>
	public static void Run(string command)
	{
		string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		Console.WriteLine("> " + command);
		// wait 1.5 runs 45 frames at the target rate of 30 per second; the invariant culture keeps
		// a dot as the decimal mark.
		if (words[0] == "wait")
			Host.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
		else if (words[0] == "tap")
			Host.Tap(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture));
		else if (words[0] == "press")
			Press(words[1], words[2], words.Length > 3 ? words[3] : null);
		else
			Console.WriteLine("commands: wait SECONDS | tap X Y | press OBJECT METHOD [ARG]");
	}

	/// <summary>What a button's OnClick does: calls the method, with its argument, on the object's component that has it.</summary>
	private static void Press(string name, string method, string arg)
	{
		// The first component with a public method of that name is called; if no component has
		// one, nothing happens.
		foreach (MonoBehaviour target in GameObject.Find(name).GetComponents<MonoBehaviour>())
		{
			MethodInfo m = target.GetType().GetMethod(method);
			if (m != null)
			{
				// Without an argument each parameter takes its declared default; otherwise the one
				// argument is converted to each parameter's type, so "2" becomes 2 for an int.
				m.Invoke(target, m.GetParameters().Select(p => arg == null ? p.DefaultValue : Convert.ChangeType(arg, p.ParameterType, CultureInfo.InvariantCulture)).ToArray());
				return;
			}
		}
	}

	public static void Show()
	{
		Console.WriteLine("== " + Time.time.ToString("0.00", CultureInfo.InvariantCulture) + " s, background " + Camera.main.backgroundColor);
		foreach (GameObject canvas in CANVASES.Select(GameObject.Find).Where(c => c.GetComponent<Canvas>().enabled))
			Console.WriteLine(canvas.name + ": " + string.Join(" | ", Items(canvas.transform)));

		GridScript gs = GameObject.Find("Grid").GetComponent<GridScript>();
		Transform[] cells = gs.transform.Cast<Transform>().Where(t => t.name.StartsWith("Octagon")).ToArray();
		// All is true on an empty array, so the grid prints only after some Octagon child is
		// tagged OctAwake.
		if (cells.All(c => c.gameObject.tag != "OctAwake"))
			return;
		Console.WriteLine("Grid, theme " + COLORS[gs.grid.default_color - Cell.COLOR_HONEY_ONE] + " (*); each cell: colour@tap point, top row first");
		// Cells are taken in groups of cols, with the last group printed first: with 9 rows of 7,
		// children 56 to 62 make the top line.
		for (int row = gs.rows - 1; row >= 0; row--)
			Console.WriteLine("  " + string.Join(" ", cells.Skip(row * gs.cols).Take(gs.cols).Select(c => CellText(c, gs.grid.default_color))));
	}

	private static IEnumerable<string> Items(Transform parent)
	{
		foreach (Transform t in parent)
		{
			if (!t.gameObject.activeSelf)
				continue;
			if (t.name.EndsWith("Toggle"))
			{
				yield return t.name + ": " + t.Cast<Transform>().Last().name;
				continue;
			}
			string item = t.name;
			Sprite sprite = t.GetComponent<Image>()?.sprite;
			if (sprite != null)
				item += "=" + sprite.name;
			if (t.GetComponent<Text>() != null)
				item += " \"" + t.GetComponent<Text>().text + "\"";
			if (t.GetComponent<Collider2D>() != null)
				item += "@" + Point(t.position);
			if (t.eulerAngles.z != 0)
				item += " turned " + t.eulerAngles.z;
			yield return item;
			// Children are listed depth first, and an inactive object's children are skipped along
			// with it.
			foreach (string child in Items(t))
				yield return child;
		}
	}

	private static string CellText(Transform cell, int theme)
	{
		Color color = cell.GetComponent<SpriteRenderer>().color;
		// FirstOrDefault gives 0 for a colour that matches none of the five, and that prints as a
		// dash.
		int id = Enumerable.Range(Cell.COLOR_HONEY_ONE, COLORS.Length).FirstOrDefault(i => Cell.GetCellColor(i).Equals(color));
		string text = id == 0 ? "-" : COLORS[id - Cell.COLOR_HONEY_ONE] + (id == theme ? "*" : "");
		return (text + "@" + Point(cell.position)).PadRight(15);
	}

	/// <summary>The screen pixel, from the bottom left, over a point of the world.</summary>
	public static string Point(Vector3 world)
	{
		Camera camera = Camera.main;
		// With the camera at the origin, size 5 and a 480 by 720 screen, the pause button at 2.9,
		// 4.6 gives 2.9 / 6.667 + 0.5 = 0.935 and 4.6 / 10 + 0.5 = 0.96, printed as 449,691.
		float x = (world.x - camera.transform.position.x) / (2 * camera.orthographicSize * camera.aspect) + 0.5f;
		float y = (world.y - camera.transform.position.y) / (2 * camera.orthographicSize) + 0.5f;
		return Mathf.RoundToInt(x * Screen.width) + "," + Mathf.RoundToInt(y * Screen.height);
	}
}
