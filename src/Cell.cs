/*
 * Wraps one grid circle. It builds the circle's sprite object from a resource chosen by screen
 * width, then switches it between a blank state and a shown state with an id, color and tag.
 * Activate and Deactivate keep the type, color, tag and name fields in step, and Grid mirrors the
 * type and color into its own arrays. The shown name, "Octagon_" plus the id, is what TouchScript
 * parses back into the group id.
 */
using UnityEngine;

public class Cell 
{
	public const int TYPE_HONEY_BLANK = 0;
	public const int TYPE_HONEY_SHOW = 1;
	public const int COLOR_HONEY_NONE = 10;
	public const int COLOR_HONEY_ONE = 11;
	public const int COLOR_HONEY_TWO = 12;
	public const int COLOR_HONEY_THREE = 13;
	public const int COLOR_HONEY_FOUR = 14;
	public const int COLOR_HONEY_FIVE = 15;
	public const int BASE_H = 200;
	public const int BASE_V = 100;
	/// <summary>
	/// Shape codes drawn by Grid. A value above BASE_H minus BASE_H gives a horizontal extra
	/// length; otherwise the value minus BASE_V gives a vertical one. For example, LOAD_HONEY_3V is
	/// 102, which means a vertical run with two extra cells.
	/// </summary>
	public const int LOAD_HONEY_1 = 100;
	public const int LOAD_HONEY_2H = BASE_H + 1;
	public const int LOAD_HONEY_2V = BASE_V + 1;
	public const int LOAD_HONEY_3H = BASE_H + 2;
	public const int LOAD_HONEY_3V = BASE_V + 2;
	public const int LOAD_HONEY_4H = BASE_H + 3;
	public const int LOAD_HONEY_4V = BASE_V + 3;
	public const int LOAD_HONEY_5H = BASE_H + 4;
	public const int LOAD_HONEY_5V = BASE_V + 4;

	public int id;
	public int type;
	public int cell_no;
	public int color;
	public Transform transform;
	public SpriteRenderer s_renderer;

	public Cell (int cell_no, float pos_x, float pos_y) {
		this.cell_no = cell_no;
        GameObject cellObj;
        // A width at or below the minimum takes the small prefab, at or above the maximum the full
        // one, and anything between takes the medium one.
        if (Screen.width <= GameManager.TARGET_SCREEN_WIDTH_MIN)
        {
            cellObj = Object.Instantiate(Resources.Load("circle_small"), new Vector3(pos_x, pos_y, 0.0f), Quaternion.identity) as GameObject;
        } else if(Screen.width >= GameManager.TARGET_SCREEN_WIDTH_MAX)
        {
            cellObj = Object.Instantiate(Resources.Load("circle"), new Vector3(pos_x, pos_y, 0.0f), Quaternion.identity) as GameObject;
        } else
        {
            cellObj = Object.Instantiate(Resources.Load("circle_med"), new Vector3(pos_x, pos_y, 0.0f), Quaternion.identity) as GameObject;
        }
        
		transform = cellObj.transform;
		s_renderer = transform.GetComponent<SpriteRenderer> ();
		s_renderer.color = GetCellColor (COLOR_HONEY_NONE);
		color = COLOR_HONEY_NONE;
		transform.name = "Octagon";
	}

	public void SetParent(Transform t) {
		transform.parent = t;
	}

	public void Activate(int id, Color cell_color, int color_id) {
		type = TYPE_HONEY_SHOW;
		this.id = id;
		transform.gameObject.tag = "OctAwake";
		s_renderer.color = cell_color;
		color = color_id;
		// The prefix is eight characters long, and TouchScript reads the id from index 8 on, so
		// changing the prefix breaks taps.
		transform.name = "Octagon_" + id;
	}

	public void Deactivate() {
		type = TYPE_HONEY_BLANK;
		s_renderer.color = GetCellColor (COLOR_HONEY_NONE);
		color = COLOR_HONEY_NONE;
		transform.gameObject.tag = "OctSleep";
		transform.name = "Octagon";
	}

	public static Color GetCellColor(int color) {
		switch(color) {
			case COLOR_HONEY_NONE:
				return  new Color(0.7882353f, 0.88235295f, 0.92941177f, 0.3f);
			case COLOR_HONEY_ONE:
				return new Color(0.9490196f, 0.57254905f, 0.7411765f, 1);
			case COLOR_HONEY_TWO:
				return new Color(0.7647059f, 0.4745098f, 0.7019608f, 1);
            case COLOR_HONEY_THREE:
                return new Color(1f, 0.80784315f, 0.31764707f, 1);
            case COLOR_HONEY_FOUR:
                return new Color(0.62352943f, 0.8f, 0.2627451f, 1);
            case COLOR_HONEY_FIVE:
                return new Color(0.54901963f, 0.8352941f, 0.8901961f, 1);
            default:
				return Color.clear;
		}
	}
}
