/*
 * Builds in code the objects, prefabs and inspector values that the game scripts expect to find by
 * name, tag or Resources path. Load empties Host and registers the prefabs. It then creates the
 * camera, game manager, grid, touch object and canvases, and ends with one frame so every Start
 * has run before the first command.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The scene and prefabs that the scripts look up, with blank sprites named after their use and
/// the values that the inspector would hold.
/// </summary>
public static class Scene
{
	/// <summary>
	/// AddComponent runs Awake at once, so fields set after it here, such as the GameManager's
	/// references, can be read in Start, which the closing frame calls, but not in Awake.
	/// </summary>
	public static void Load(int width = 480, int height = 720)
	{
		Host.Clear();
		// Set first, because Camera.aspect and Program.Point read the screen size.
		Screen.width = width;
		Screen.height = height;

		// Registered prefabs leave the scene, so Find and frames skip them; Resources.Load gets
		// them by these names.
		Host.Register(CellPrefab("circle"));
		Host.Register(CellPrefab("circle_med"));
		Host.Register(CellPrefab("circle_small"));
		// Index 0 becomes the camera background and index 1 the corner colour.
		List<Color> light = new List<Color>() { new Color(0.96f, 0.96f, 0.96f, 1), new Color(0.8f, 0.8f, 0.8f, 1) };
		GameObject corner = new GameObject("corner");
		corner.AddComponent<SpriteRenderer>().sprite = new Sprite("corner");
		corner.GetComponent<SpriteRenderer>().color = light[1];
		Host.Register(corner);
		Host.Register(Packager("SpritePackager_S", "_S"));
		Host.Register(Packager("SpritePackager_L", "_L"));

		GameObject camera = new GameObject("Main Camera") { tag = "MainCamera" };
		camera.AddComponent<Camera>().backgroundColor = light[0];
		camera.transform.position = new Vector3(0, 0, -10);

		GameObject game = new GameObject("Game");
		GameManager gm = game.AddComponent<GameManager>();
		gm.social = game.AddComponent<SocialManager>();
		gm.advert = game.AddComponent<AdvertScript>();
		gm.analytics = game.AddComponent<AnalyticsManager>();
		game.AddComponent<AudioSource>();

		GameObject grid = new GameObject("Grid");
		grid.transform.position = new Vector3(-2.7f, -3.6f, 0);
		GridScript gs = grid.AddComponent<GridScript>();
		gs.rows = 9;
		gs.cols = 7;
		gs.cell_size = 0.9f;
		gs.initial_honey = 15;
		Child(grid, "Corners");

		GameObject touch = new GameObject("Touch");
		// At 10,10 it lies outside the 6.67 by 10 world area seen on the default screen, so its
		// small collider overlaps nothing until it is moved.
		touch.AddComponent<TouchScript>().touchNo = 0;
		touch.AddComponent<Collider2D>().radius = 0.05f;
		touch.transform.position = new Vector3(10, 10, 0);

		// Unlike the two registered packagers, this one stays in the scene, and its sprite names
		// have no suffix.
		Packager("SpritePackager", "");

		gm.canvas = Canvas("Canvas", true);
		GameObject pause = Image(gm.canvas, "ButtonPause", "Pause");
		pause.GetComponent<Image>().sprite = new Sprite("pause");
		// The collider makes Program print the button's tap point and lets Host.Frame test
		// overlaps with it.
		pause.AddComponent<Collider2D>().radius = 0.3f;
		pause.transform.position = new Vector3(2.9f, 4.6f, 0);
		Text(gm.canvas, "GameTimeText");

		gm.canvas_start = Canvas("Canvas Start", true);
		Image(gm.canvas_start, "ImageIcon");
		SpriteReduce title = Image(gm.canvas_start, "ImageTitle").AddComponent<SpriteReduce>();
		title.small = new Sprite("title_small");
		title.medium = new Sprite("title_medium");
		title.large = new Sprite("title_large");
		Image(gm.canvas_start, "ButtonPlay");
		Text(gm.canvas_start, "BestTimePauseText");

		gm.canvas_pause = Canvas("Canvas Pause", false);
		Image(gm.canvas_pause, "Layover", "Layover");
		Image(gm.canvas_pause, "ButtonRetry");
		Image(gm.canvas_pause, "ButtonHome");

		gm.canvas_gameover = Canvas("Canvas Gameover", false);
		Image(Image(gm.canvas_gameover, "ImageCircle", "ParentCircle"), "ImageDot", "ChildCircle");
		Image(gm.canvas_gameover, "ImageSmile");
		Text(gm.canvas_gameover, "MyTimeText");
		Text(gm.canvas_gameover, "BestTimeText");
		Image(gm.canvas_gameover, "ButtonRetry");
		Image(gm.canvas_gameover, "ButtonHome");

		gm.audioParent = new List<GameObject>();
		gm.themeParent = new List<GameObject>();
		// Each menu gets its own pair of toggles, and both lists keep the order start, pause,
		// gameover.
		foreach (GameObject menu in new[] { gm.canvas_start, gm.canvas_pause, gm.canvas_gameover })
		{
			// The last child is drawn on top: the button of the setting in use.
			gm.audioParent.Add(Toggle(menu, "AudioToggle", "ButtonSoundoff", "ButtonSoundon"));
			gm.themeParent.Add(Toggle(menu, "ThemeToggle", "ButtonDarkTheme", "ButtonLightTheme"));
		}

		gm.canvas_launch = Canvas("Canvas Launch", false);
		Image(Image(gm.canvas_launch, "ColorLaunchCircle", "ParentCircleX"), "ColorLaunchDot", "ChildCircleX");
		Text(gm.canvas_launch, "ColorLaunchText").tag = "ColorThemeText";

		Image(Canvas("Canvas Progress", true), "Image", "ColorThemeImage");
		// Set inactive, so Find and Program's listing skip it until it is activated.
		Image(Canvas("Canvas Social", true), "Social Images").SetActive(false);
		Text(Canvas("Canvas Attribution", false), "AttributionText");

		gm.light_color = light;
		gm.dark_color = new List<Color>() { new Color(0.13f, 0.13f, 0.15f, 1), new Color(0.3f, 0.3f, 0.33f, 1) };

		// Runs Start on every behaviour in the scene and then a first Update, so the first screen
		// printed shows their effect.
		Host.Frame();
	}

	private static GameObject CellPrefab(string name)
	{
		// Cells start tagged OctSleep; Program prints the grid only once a cell is tagged
		// OctAwake.
		GameObject cell = new GameObject(name) { tag = "OctSleep" };
		cell.AddComponent<SpriteRenderer>().sprite = new Sprite(name);
		cell.AddComponent<Collider2D>().radius = 0.4f;
		return cell;
	}

	private static GameObject Packager(string name, string suffix)
	{
		GameObject packager = new GameObject(name);
		SpriteManager sprites = packager.AddComponent<SpriteManager>();
		// Every public Sprite field gets a sprite named after the field plus the suffix, so a
		// field added to SpriteManager is filled without any change here.
		foreach (FieldInfo field in typeof(SpriteManager).GetFields().Where(f => f.FieldType == typeof(Sprite)))
			field.SetValue(sprites, new Sprite(field.Name + suffix));
		return packager;
	}

	private static GameObject Child(GameObject parent, string name, string tag = "Untagged")
	{
		GameObject child = new GameObject(name) { tag = tag };
		child.transform.parent = parent.transform;
		return child;
	}

	private static GameObject Canvas(string name, bool enabled)
	{
		GameObject canvas = new GameObject(name);
		canvas.AddComponent<Canvas>().enabled = enabled;
		return canvas;
	}

	private static GameObject Image(GameObject parent, string name, string tag = "Untagged")
	{
		GameObject image = Child(parent, name, tag);
		image.AddComponent<Image>();
		return image;
	}

	private static GameObject Text(GameObject parent, string name)
	{
		GameObject text = Child(parent, name);
		text.AddComponent<Text>();
		return text;
	}

	/// <summary>
	/// under is added before top, and the last child is the one Program prints as the toggle's
	/// state.
	/// </summary>
	private static GameObject Toggle(GameObject parent, string name, string under, string top)
	{
		GameObject toggle = Child(parent, name);
		Image(toggle, under);
		Image(toggle, top);
		return toggle;
	}
}
