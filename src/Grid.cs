/*
 * Lays out a rows-by-cols board of Cell objects and fills it with colored groups drawn at random.
 * Setup must run first: it builds the weight tables, picks one theme color, tints tagged UI with
 * it and calls AddCells to seed the board. Three parallel arrays indexed by cell number track
 * which cells are shown, which shown cells carry the theme color and which carry another, and
 * GetScore counts them. Each group gets an id, taken from a free list before a fresh counter, so
 * Deactivate can clear the whole group.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;

public class Grid 
{
	/// <summary>
	/// Caps the extra length FindAvail asks for. At 0, every draw places a single cell, whatever
	/// shape it picked.
	/// </summary>
	public const int MAX_CELL_LENGTH = 0;
	public const int MIN_COLOR_CELLS = 4;
	public const int MAX_COLOR_CELLS = 12;

	public Transform transform;
	public Transform corners;
	public int rows;
	public int cols;
	public float cell_size;
	public int default_color;
	[HideInInspector]
	public int total_cells;

	private List<Cell> cells;
	private int[] cell_type;
	private int[] cell_match;
	private int[] cell_unmatch_type;
	private int next_id = 1;
	private RelativeProbability color_prob;
	private RelativeProbability color_prob_excl;
	private RelativeProbability honey_prob;
	private List<int> spare_id;
	public List<int> color_list;

	public Grid(Transform transform, int rows, int cols, float cell_size) {
		this.transform = transform;
		this.rows = rows;
		this.cols = cols;
		this.cell_size = cell_size;
		this.spare_id = new List<int>();
		total_cells = rows * cols;

		corners = transform.Find ("Corners");
		cells = new List<Cell> ();
		cell_type = new int[rows*cols];
		cell_match = new int[rows*cols];
        cell_unmatch_type = new int[rows * cols];

		for (int row = 0; row < rows; row++) {
			for (int col = 0; col < cols; col++) {
				// Cells are numbered row by row. In a 4-column grid, row 2 col 1 is cell 9, which
				// is also its index in cells and in the three arrays.
				int cell_no = col + row * cols;
				cells.Add (new Cell (cell_no, transform.position.x + col * cell_size, transform.position.y + row * cell_size));
				cells.LastOrDefault ().SetParent (transform);
				cell_unmatch_type [cell_no] = cell_match [cell_no] = cell_type [cell_no] = Cell.TYPE_HONEY_BLANK;
				// One corner sits at the center of each 2x2 block of cells, so a 3x3 grid gets 4
				// corners.
				if (row != rows - 1 && col != cols - 1) {
					AddCorner (transform.position.x + col * cell_size + cell_size / 2, transform.position.y + row * cell_size + cell_size / 2);
				}
			}
		}
	}

	public void AddCorner(float x, float y) {
		GameObject cornerObj = Object.Instantiate (Resources.Load ("corner"), new Vector3 (x, y, 0.0f), Quaternion.identity) as GameObject;
		cornerObj.transform.parent = corners;
	}
		
	public bool AddCells(bool check_excl = false) {
		// honey_prob is only built by Setup, so AddCells must not run before it. An empty result
		// means no blank cell is left.
		List<List<int>> avail = FindAvail(honey_prob.Test());
		if (avail.Count () == 0) {
			return false;
		}

		int color = 0;
		if (check_excl) {
            // GetScore counts cells, not groups. The first calls place theme cells until 4 exist,
            // then hand out the four remaining colors once each in color_list order, then any
            // color until 12 theme cells exist, then only non-theme colors.
            if(GetScore(GameManager.COLOR_DEFAULT_ONLY) < MIN_COLOR_CELLS)
            {
                color = default_color;
            } else if (GetScore(GameManager.COLOR_DEFAULT_ONLY) >= MIN_COLOR_CELLS && color_list.Count > 0)
            {
                color = color_list.ElementAt(0);
                color_list.RemoveAt(0);
            }
            else if (GetScore(GameManager.COLOR_DEFAULT_ONLY) >= MIN_COLOR_CELLS && GetScore(GameManager.COLOR_DEFAULT_ONLY) < MAX_COLOR_CELLS)
            {
                color = color_prob.Test();
            }
            else
            {
                color = color_prob_excl.Test();
			}
		} else {
			color = color_prob.Test ();
		}
		Color c = Cell.GetCellColor (color);

		// select a random line to add
		List<int> line = avail.ElementAt(GetRand(avail.Count ()));

		//reuse an old id if possible
		int id;
		// Freed ids are reused oldest first; next_id only advances when the pool is empty.
		if (spare_id.Count < 1) {
			id = next_id;
			next_id++;
		} else {
			id = spare_id.FirstOrDefault ();
			spare_id.RemoveAt (0);
		}

		// Every cell of the line gets the same id, which is how Deactivate later finds the whole
		// group.
		for (int i = 0; i < line.Count (); i++)
        {
            cells.ElementAt(line.ElementAt(i)).Activate(id, c, color);
            cell_type[line.ElementAt(i)] = Cell.TYPE_HONEY_SHOW;

			if (color == default_color) {
				cell_match [line.ElementAt (i)] = Cell.TYPE_HONEY_SHOW;
			} else {
				cell_unmatch_type [line.ElementAt (i)] = Cell.TYPE_HONEY_SHOW;
			}
		}
		return true;
	}

	public void Setup(int honey) {
		SetProbs ();
		// Default color
		default_color = color_prob.Test ();
		// color_list is the same list SetProbs just built, so after this line it holds the four
		// other colors that AddCells hands out once each.
		color_list.Remove (default_color);

		// This must follow the pick above, since the exclusion table leaves out default_color.
		SetExclusionProb ();

        foreach (GameObject p in GameObject.FindGameObjectsWithTag("ChildCircle"))
        {
            p.GetComponent<Image>().color = Cell.GetCellColor(default_color);
        }

        foreach (GameObject p in GameObject.FindGameObjectsWithTag("ChildCircleX"))
        {
            p.GetComponent<Image>().color = Cell.GetCellColor(default_color);
        }

        foreach (GameObject p in GameObject.FindGameObjectsWithTag("ColorThemeImage"))
        {
            p.GetComponent<Image>().color = Cell.GetCellColor(default_color);
        }

        foreach (GameObject p in GameObject.FindGameObjectsWithTag("ColorThemeText"))
        {
            p.GetComponent<Text>().color = Cell.GetCellColor(default_color);
        }

        GameObject.Find("GameTimeText").GetComponent<Text>().color = Cell.GetCellColor(default_color);

        // Restart next_id counter
        next_id = 1;
		// Clearing the pool together with the counter stops an id left over from an earlier game
		// from being handed out twice.
		spare_id = new List<int> ();

		// Once the board is full, AddCells returns false and the remaining iterations place
		// nothing.
		for (int i = 0; i < honey; i++) {
			AddCells (true);
		}
	}

	public void Deactivate(int id) {
		foreach (Cell c in cells) {
			if (c.id == id) {
				cell_type [c.cell_no] = Cell.TYPE_HONEY_BLANK;
				if (c.color == default_color) {
					cell_match [c.cell_no] = Cell.TYPE_HONEY_BLANK;
				} else {
					cell_unmatch_type [c.cell_no] = Cell.TYPE_HONEY_BLANK;
				}
				c.Deactivate ();
			}
		}
		// The id goes back to the free pool for the next AddCells call.
		spare_id.Add (id);
	}

	public void Reset() {
		foreach (Cell c in cells) {
			c.Deactivate ();
			// Clears all three arrays along with the cells. The ids and the free pool are kept
			// until Setup resets them.
			cell_type[c.cell_no] = cell_match[c.cell_no] = cell_unmatch_type[c.cell_no] = Cell.TYPE_HONEY_BLANK;
		}
	}

	/// <summary>
	/// GameManager's COLOR_DEFAULT_ONLY counts theme-color cells, COLOR_EXCL_DEFAULT other colors
	/// and COLOR_INCL_ALL all shown cells. Any other value returns 0.
	/// </summary>
	public int GetScore(int match) {
		int score = 0;
		if (match == GameManager.COLOR_DEFAULT_ONLY) {
			foreach (int cell in cell_match) {
				if (cell == Cell.TYPE_HONEY_SHOW) { score++; }
			}
		} else if (match == GameManager.COLOR_EXCL_DEFAULT) {
			foreach (int cell in cell_unmatch_type) {
				if (cell == Cell.TYPE_HONEY_SHOW) { score++; }
			}
		} else if (match == GameManager.COLOR_INCL_ALL) {
			foreach (int cell in cell_type) {
				if (cell == Cell.TYPE_HONEY_SHOW) { score++; }
			}
		}
		return score;
	}

	/// <summary>
	/// The int overload of Random.Range excludes max, so the result is a valid index from 0 to
	/// max-1.
	/// </summary>
	private int GetRand(int max) {
		return Random.Range(0, max);
	}

	private void SetProbs() {
		List<int> colors = new List<int> () { Cell.COLOR_HONEY_ONE, Cell.COLOR_HONEY_TWO, Cell.COLOR_HONEY_THREE, Cell.COLOR_HONEY_FOUR, Cell.COLOR_HONEY_FIVE};
		color_list = colors;
		// Equal weights give each of the five colors a 1 in 5 chance.
		float color_prob_amount = 1.0f / 2.0f;
		color_prob = new RelativeProbability (new List<Probability>());
		foreach (int color in colors) {
			color_prob.AddProbability (new Probability(color, color_prob_amount));
		}

		// Default Honey Options: LOAD_HONEY_1, LOAD_HONEY_2H, LOAD_HONEY_2V, LOAD_HONEY_3H, LOAD_HONEY_3V, LOAD_HONEY_4H, LOAD_HONEY_4V, LOAD_HONEY_5H, LOAD_HONEY_5V
		honey_prob = new RelativeProbability(new List<Probability>() {
			new Probability(Cell.LOAD_HONEY_1, 1.0f / 2.0f),
			new Probability(Cell.LOAD_HONEY_2H, 3.0f / 4.0f),
			new Probability(Cell.LOAD_HONEY_2V, 3.0f / 4.0f),
			new Probability(Cell.LOAD_HONEY_3H, 1),
			new Probability(Cell.LOAD_HONEY_3V, 1),
			new Probability(Cell.LOAD_HONEY_4H, 7.0f / 4.0f),
			new Probability(Cell.LOAD_HONEY_4V, 7.0f / 4.0f),
			new Probability(Cell.LOAD_HONEY_5H, 3.0f / 2.0f),
			new Probability(Cell.LOAD_HONEY_5V, 3.0f / 2.0f)
		});
	}

	/* Used to set the probability for every color except the default color.
	 * This gives a new grid a "single color theme".
	 */
	private void SetExclusionProb() {
		List<int> colors = new List<int> () { Cell.COLOR_HONEY_ONE, Cell.COLOR_HONEY_TWO, Cell.COLOR_HONEY_THREE, Cell.COLOR_HONEY_FOUR, Cell.COLOR_HONEY_FIVE};
		float color_prob_amount = 1.0f / 2.0f;
		color_prob_excl = new RelativeProbability (new List<Probability>());
		foreach (int color in colors) {
			if (default_color != color) {
				color_prob_excl.AddProbability (new Probability(color, color_prob_amount));
			}
		}
	}

	private List<List<int>> FindAvail(int result) {
		// The honey_prob weights sum to 10.5, so LOAD_HONEY_1 (100), with weight 0.5, comes up
		// about 1 time in 21. Since 100 is not above BASE_H, it goes vertical with length 0.
		bool horiz = result > Cell.BASE_H;
		int line_length = horiz ? result - Cell.BASE_H : result - Cell.BASE_V;
		line_length = Mathf.Min (MAX_CELL_LENGTH, line_length);
		// Falls back to ever shorter lines, down to single cells, and returns the first length
		// that fits anywhere on the board.
		for (int length = line_length; length >= 0; length--) {
			List<List<int>> available = FindLines(horiz, length);
			if (available.Count () > 0) {
				return available;
			}
		}
		return new List<List<int>> (); //If it didn't find any available lines
	}

	private List<List<int>> FindLines(bool horiz, int len) {
		List<List<int>> available = new List<List<int>> ();
		// A step of 1 walks along a row; a step of cols walks down a column.
		int coef = horiz ? 1 : cols;
		// len counts the cells beyond the first, so a line holds len+1 cells. With len 0, every
		// blank cell is listed on its own.
		bool single = len < 1;
		for (int cell_no = 0; cell_no < cell_type.Length; cell_no++) {
			if (cell_type[cell_no] == Cell.TYPE_HONEY_BLANK) {
				if (!single) {
					bool end_line = false;
					List<int> line = new List<int> ();
					line.Add (cell_no);

					if ((cell_no + coef) % cols == cols - 1 ||
					   cell_no % cols == cols - 1 && len > 0) {
						end_line = true;
					}

					for (int i = 1; i <= len; i++) {
						// A line is dropped if a step runs past the last cell, if it follows a
						// step that reached column cols-1, or if it meets a shown cell.
						if (cell_no + coef * i >= rows * cols || end_line) {
							line = null;
							break;
						}

						if ((cell_no + coef * i) % cols == cols - 1) {
							end_line = true;
						}

						if (cell_type [cell_no + coef * i] == Cell.TYPE_HONEY_BLANK) {
							line.Add (cell_no + coef * i);
						} else {
							line = null;
							break;
						}
					}

					if (line != null) {
						available.Add (line);
					}
				}
				else {
					available.Add (new List<int> () { cell_no });
				}
			}
		}
		return available;
	}

	public void RecolorCorners(Color color) {
		foreach (Transform child in corners) {
			child.GetComponent<SpriteRenderer> ().color = color;
		}
	}
}
