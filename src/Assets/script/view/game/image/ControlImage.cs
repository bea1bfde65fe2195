/*
 * Darkens this UI image once at startup when any cell along one line of Data.bingoMap is set. The
 * axis picks which index runs from 0 to 3, and n1 and n2 fix the other two, so the image shows
 * whether that line holds a true cell.
 */
using UnityEngine;
using UnityEngine.UI;

public class ControlImage : MonoBehaviour
{
    public Axis axis;
    [Range(0, 3)]
    public int n1;
    [Range(0, 3)]
    public int n2;
    Image image;

    void Start()
    {
        image = GetComponent<Image>();
        if (axis == Axis.X)
        {
            for (int i = 0; i < 4; i++)
            {
                // Any true cell makes the image opaque black, and the loop goes on to the end. If
                // no cell is true, the image keeps its editor color.
                if (Data.bingoMap[i, n1, n2])
                    image.color = new Color(0, 0, 0, 1);
            }
        }
        else if (axis == Axis.Y)
        {
            for (int i = 0; i < 4; i++)
            {
                if (Data.bingoMap[n1, i, n2])
                    image.color = new Color(0, 0, 0, 1);
            }
        }
        else if (axis == Axis.Z)
        {
            for (int i = 0; i < 4; i++)
            {
                if (Data.bingoMap[n1, n2, i])
                    image.color = new Color(0, 0, 0, 1);
            }
        }
    }
}
