/*
 * Moves this object to each new tap or click while the game is unpaused, and arms it. When its
 * trigger then meets a shown cell, it disables that cell's group through GridScript, counts the
 * touch, plays the sound and refreshes the score.
 */
using UnityEngine;
using System;

public class TouchScript :MonoBehaviour
{
    private GameManager gm;
    private GridScript gs;
    private bool touch = true;
    public int touchNo;

    // Use this for initialization
    void Start()
    {
        gm = GameObject.Find("Game").GetComponent<GameManager>();
        gs = GameObject.Find("Grid").GetComponent<GridScript>();
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.touchCount > touchNo)
        {
            if (Input.GetTouch(touchNo).phase == TouchPhase.Began && !gm.paused)
            {
                transform.position = Camera.main.ScreenToWorldPoint(Input.GetTouch(touchNo).position);
                // Arms the probe; only an armed probe removes a group.
                touch = false;
            }
        }

        if (Input.GetMouseButtonDown(touchNo) && !gm.paused)
        {
            transform.position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            touch = false;
        }

    }

    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.tag == "OctAwake")
        {
            if (!touch && !gm.game_over && !gm.on_title && !gm.paused)
            {
                // Cell names are "Octagon_" plus the id, so the text from index 8 on is the group
                // id. Any other name would make this throw.
                int itemNo = Convert.ToInt32(col.gameObject.transform.name.Substring(8));
                gs.DisableById(itemNo);

                // Parking the probe away and disarming it stops one tap from clearing more than
                // one group.
                transform.position = new Vector3(10, 10, 0);
                gm.touch_count++;
                touch = true;

                gm.GetComponent<AudioSource>().Play();
                gm.RefreshScore();
            }
        }

        if (col.gameObject.tag == "Pause")
        {
            gm.SetPause(true);
            transform.position = new Vector3(10, 10, 0);
        }
    }
}
