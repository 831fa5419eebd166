/*
 * Colours one maze tile in response to MazeOfMemory. The tile the player lands on takes
 * changeColor, and tiles already marked that way turn changeColor2 to leave a trail. A crash
 * returns every tile to the colour it had at Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class Tile : MonoBehaviour
{
    public MazeOfMemory mom;
    public int row;
    public int col;
    [HideInInspector] public Color originColor;
    public Color changeColor;
    public Color changeColor2;
    [HideInInspector] public Image tileImage;

    private void Awake()
    {
        tileImage = GetComponent<Image>();
        // Captured once here so CrashColorChange can restore it.
        originColor = tileImage.color;
        mom.moveEvent += MoveColorChange;
        mom.crashEvent += CrashColorChange;
    }

    public void MoveColorChange(int row, int col)
    {
        if(this.row == row && this.col == col)
        {
            tileImage.color = changeColor;
        }
        else if(tileImage.color == changeColor)
        {
            tileImage.color = changeColor2;
        }
    }

    public void CrashColorChange()
    {
        tileImage.color = originColor;
    }
}
