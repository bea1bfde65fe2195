/*
 * Enables a level button and hides child 1 when levelNum is at or below the saved highest level;
 * otherwise it disables the button and shows child 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class LockManage : MonoBehaviour
{
    public int levelNum;
    void Awake()
    {
        Data.highestLevel = PlayerPrefs.GetInt("highestLevel");
        // A missing key reads as 0, so a fresh save starts with level 1 unlocked and stored.
        if (Data.highestLevel < 1)
        {
            Data.highestLevel = 1;
            PlayerPrefs.SetInt("highestLevel", 1);
        }
    }
    void Start()
    {
        if (levelNum <= PlayerPrefs.GetInt("highestLevel"))
        {
            GetComponent<Button>().enabled = true;
            transform.GetChild(1).gameObject.SetActive(false);
        }
        else
        {
            GetComponent<Button>().enabled = false;
            transform.GetChild(1).gameObject.SetActive(true);
        }
    }
}
