/*
 * Pushes the sprites set in the Inspector onto the menu UI at startup: tagged circle images across
 * the scene, and named buttons under the start, pause and game-over canvases. It finds everything
 * by name or tag, so each canvas and child path used here must exist in the scene or Start throws.
 * It also hands the smile and frown sprites to the GameManager on the Game object.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SpriteManager : MonoBehaviour {
    public Sprite big_icon;
    public Sprite icon;
    public Sprite play;
    public Sprite retry;
    public Sprite heart;
    public Sprite sun, moon;
    public Sprite soundon, soundoff;
    public Sprite home;
    public Sprite smile, frown;
    public Sprite circle, large_circle;

    // Use this for initialization
    void Start () {
        // GameObject.Find only sees active objects, so these canvases must be active when Start
        // runs.
        Transform canvas_pause = GameObject.Find("Canvas Pause").transform;
        Transform canvas_start = GameObject.Find("Canvas Start").transform;
        Transform canvas_gameover = GameObject.Find("Canvas Gameover").transform;

        // Only the sprite is set here. Grid.Setup tints the ChildCircle and ChildCircleX images,
        // so the two work on separate properties.
        foreach (GameObject p in GameObject.FindGameObjectsWithTag("ParentCircle"))
        {
            p.GetComponent<Image>().sprite = circle;
        }

        foreach (GameObject p in GameObject.FindGameObjectsWithTag("ParentCircleX"))
        {
            p.GetComponent<Image>().sprite = large_circle;
        }

        foreach (GameObject p in GameObject.FindGameObjectsWithTag("ChildCircle"))
        {
            p.GetComponent<Image>().sprite = circle;
        }

        foreach (GameObject p in GameObject.FindGameObjectsWithTag("ChildCircleX"))
        {
            p.GetComponent<Image>().sprite = large_circle;
        }

        canvas_start.Find("ButtonPlay").GetComponent<Image>().sprite = play;

        canvas_pause.Find("ButtonRetry").GetComponent<Image>().sprite = retry;
        canvas_gameover.Find("ButtonRetry").GetComponent<Image>().sprite = retry;

        canvas_start.Find("ImageIcon").GetComponent<Image>().sprite = big_icon;

        // Each canvas has its own audio and theme toggle pair, and all three canvases get the same
        // sprites.
        canvas_pause.Find("AudioToggle/ButtonSoundon").GetComponent<Image>().sprite = soundon;
        canvas_pause.Find("AudioToggle/ButtonSoundoff").GetComponent<Image>().sprite = soundoff;
        canvas_start.Find("AudioToggle/ButtonSoundon").GetComponent<Image>().sprite = soundon;
        canvas_start.Find("AudioToggle/ButtonSoundoff").GetComponent<Image>().sprite = soundoff;
        canvas_gameover.Find("AudioToggle/ButtonSoundon").GetComponent<Image>().sprite = soundon;
        canvas_gameover.Find("AudioToggle/ButtonSoundoff").GetComponent<Image>().sprite = soundoff;

        canvas_pause.Find("ThemeToggle/ButtonLightTheme").GetComponent<Image>().sprite = sun;
        canvas_pause.Find("ThemeToggle/ButtonDarkTheme").GetComponent<Image>().sprite = moon;
        canvas_start.Find("ThemeToggle/ButtonLightTheme").GetComponent<Image>().sprite = sun;
        canvas_start.Find("ThemeToggle/ButtonDarkTheme").GetComponent<Image>().sprite = moon;
        canvas_gameover.Find("ThemeToggle/ButtonLightTheme").GetComponent<Image>().sprite = sun;
        canvas_gameover.Find("ThemeToggle/ButtonDarkTheme").GetComponent<Image>().sprite = moon;

        canvas_gameover.Find("ButtonHome").GetComponent<Image>().sprite = home;
        canvas_pause.Find("ButtonHome").GetComponent<Image>().sprite = home;

        // Index 0 holds the smile and index 1 the frown.
        GameObject.Find("Game").GetComponent<GameManager>().smile_sprite = new List<Sprite>() { smile, frown };
    }
}
