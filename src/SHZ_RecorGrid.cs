/*
 * Sets the GridLayoutGroup's cell size to this RectTransform's own width and height once, in
 * Start, so later size changes are not followed.
 */
using UnityEngine;
using UnityEngine.UI;

public class SHZ_RecorGrid : MonoBehaviour {

    GridLayoutGroup gr;
    RectTransform rect;
    // Use this for initialization
    public void  Start () {
        rect = GetComponent<RectTransform>();
        gr = GetComponent<GridLayoutGroup>();
        gr.cellSize = new Vector2(rect.rect.width, rect.rect.height);
    }


}
