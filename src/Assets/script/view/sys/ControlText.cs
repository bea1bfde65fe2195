/*
 * Shows the count from Data.GetRestNum every frame until Data.isWin is set; after that, the last
 * value stays on screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class ControlText : MonoBehaviour
{
    Text txt;
    void Start()
    {
        txt = GetComponent<Text>();
    }
    void Update()
    {
        if (!Data.isWin)
            txt.text = "" + Data.GetRestNum();      
    }
}
