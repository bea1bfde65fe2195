/*
 * Runs the buttons on the level-select screen. A click spawns the SceneOut fade, plays the click
 * sound and loads a scene 0.4 s later. Level clicks do nothing while ControlChapter marks the
 * press as a drag.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ControlLevel : MonoBehaviour
{
    public Transform SceneOut;
    public ControlAudio audio_;
    void Start()
    {
        audio_ = GameObject.Find("audio").GetComponent<ControlAudio>();
    }
    public void OnClickLevel()
    {
        if (ControlChapter.clickAble)
        {
            Instantiate(SceneOut);
            Invoke("LoadLevel", 0.4f);
            audio_.PlayClick();
        }
    }
    public void OnClickBack()
    {
        Instantiate(SceneOut);
        Invoke("LoadManu", 0.4f);
        audio_.PlayClick();
    }
    void LoadManu()
    {
        SceneManager.LoadScene(0);
    }
    void LoadLevel()
    {
        // The scene name is "level" plus this object's name, so each button object must be named
        // after its level.
        SceneManager.LoadScene("level" + transform.name);
    }
}
