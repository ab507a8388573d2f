/*
 * Feeds new cells into the grid on a timer while a round is live. Start builds the Grid from the
 * inspector sizes and finds GameManager. Update adds a cell each load_timer seconds and then asks
 * GameManager to recount, and RefreshTimer sets the next interval from the current score.
 */
using UnityEngine;

public class GridScript : MonoBehaviour {
	private const float MAX_WAIT = 2.0f;
	private const float MIN_WAIT = 0.75f;
	private const int CELL_BASE = 15; // 15 starting cells
	
	[HideInInspector]
	public Grid grid = null;
	
	[HideInInspector]
	public int score;
	
	private GameManager gm = null;
	
	public int rows;
	public int cols;
	public float cell_size;
	public int initial_honey;
	
	private float last_load = 0;
	/// <summary>
	/// Starts at 0, so the first live frame loads a cell immediately.
	/// </summary>
	private float load_timer;
	
	// Use this for initialization
	void Start () {
		gm = GameObject.Find("Game").GetComponent<GameManager>();
		
		grid = new Grid(this.transform, rows, cols, cell_size);
	}
	
	// Update is called once per frame
	void Update () {
		if(!gm.game_over && !gm.paused && !gm.on_title){
			last_load += Time.deltaTime;
			
			if(last_load >= load_timer)
			{
				grid.AddCells(false);
				gm.RefreshScore();
				
				// Subtracting keeps time left over past the interval instead of dropping it.
				last_load -= load_timer;
				
				RefreshTimer();
			}
		}
	}
	
	private void RefreshTimer()
	{
		// Lerp clamps its t, so scores at or below 15 give 0.75 s. With total_cells 65, a score of
		// 40 gives t = 0.5 and a wait of 1.375 s.
		load_timer = Mathf.Lerp(MIN_WAIT, MAX_WAIT, (gm.GetScore() - CELL_BASE) / (float)(grid.total_cells - CELL_BASE));
	}
	
	public void Build()
	{
		grid.Setup(initial_honey);
	}
	
	public void DisableById(int id)
	{
		grid.Deactivate(id);
		RefreshTimer();
	}
	
	public void Reset()
	{
		grid.Reset();
		grid.Setup(initial_honey);
	}
}
