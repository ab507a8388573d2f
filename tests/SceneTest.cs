using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Loads the example's scene with no saved PlayerPrefs, runs the example's commands and keeps what
/// is printed.
/// </summary>
public abstract class SceneTest
{
	protected StringWriter output = new StringWriter();

	protected SceneTest()
	{
		Console.SetOut(output);
		PlayerPrefs.DeleteAll();
		Scene.Load();
	}

	protected static GameManager gm => GameObject.Find("Game").GetComponent<GameManager>();
	protected static Grid grid => GameObject.Find("Grid").GetComponent<GridScript>().grid;
	protected string Printed => output.ToString();

	protected static void Run(string command) { Program.Run(command); }
	protected static bool Shown(string canvas) { return GameObject.Find(canvas).GetComponent<Canvas>().enabled; }
	protected static string Text(string name) { return GameObject.Find(name).GetComponent<Text>().text; }
	protected static string Sprite(string name) { return GameObject.Find(name).GetComponent<Image>().sprite?.name; }

	/// <summary>The shown cells: the theme-coloured ones, or the others.</summary>
	protected static Transform[] Cells(bool theme)
	{
		return GameObject.Find("Grid").transform.Cast<Transform>().Where(t => t.gameObject.tag == "OctAwake"
			&& t.GetComponent<SpriteRenderer>().color.Equals(Cell.GetCellColor(grid.default_color)) == theme).ToArray();
	}

	protected static void Tap(Transform t) { Run("tap " + Program.Point(t.position).Replace(',', ' ')); }

	protected static void Play()
	{
		Run("press Game PlayGame");
		Run("wait 2.1");
	}

	/// <summary>Plays and taps away every cell that is not in the theme colour.</summary>
	protected static void Win()
	{
		Play();
		while (!gm.game_over)
		{
			Transform cell = Cells(false).FirstOrDefault();
			if (cell != null)
				Tap(cell);
			else
				Run("wait 0.03");
		}
	}
}
