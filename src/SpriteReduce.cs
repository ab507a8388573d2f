/*
 * Swaps this Image's sprite by screen width: small below the minimum, large above the maximum, and
 * medium otherwise, including widths exactly at either limit.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpriteReduce: MonoBehaviour {
    public Sprite small, medium, large;

    // Use this for initialization
    void Start() {
        if (Screen.width < GameManager.TARGET_SCREEN_WIDTH_MIN) {
            transform.GetComponent<Image>().sprite = small;
        } else if (Screen.width > GameManager.TARGET_SCREEN_WIDTH_MAX) {
            transform.GetComponent<Image>().sprite = large;
        } else {
            transform.GetComponent<Image>().sprite = medium;
        }
    }
}
