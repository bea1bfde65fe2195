/*
 * Runs the main menu buttons. Start and random each spawn the SceneOut fade and load their scene
 * 0.4 s later, exit shows a confirmation panel, and the sound button toggles a setting kept in
 * PlayerPrefs that ControlAudio and ControlMusic read. Every button finds the panel and the shared
 * audio object by name in Start, so the Canvas and audio objects must exist in the scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;
using UnityEngine.UI;

public class ControlMenuButton : MonoBehaviour
{
    GameObject message;
    public Transform SceneOut;
    public Sprite soundOn;
    public Sprite soundOff;
    Transform sound_transform;
    bool sound;
    public ControlAudio audio_;
    void Start()
    {
        if (transform.name == "sound")
        {

            sound_transform = transform;
            // The sound key holds 1 for on and -1 for off. 0 means it was never saved, so it
            // defaults to on and stores 1, which makes the scripts that test for 1 agree.
            int soundNum = PlayerPrefs.GetInt("sound");
            if (soundNum == 0)
            {
                sound = true;
                PlayerPrefs.SetInt("sound", 1);
            }
            else if (soundNum == 1)
                sound = true;
            else if (soundNum == -1)
                sound = false;
            if (sound)
                sound_transform.GetComponent<Image>().sprite = soundOn;
            else
                sound_transform.GetComponent<Image>().sprite = soundOff;
        }
        // The exit confirmation panel is the first child of the Canvas.
        message = GameObject.Find("Canvas").transform.GetChild(0).gameObject;
        audio_ = GameObject.Find("audio").GetComponent<ControlAudio>();
    }
    public void OnClickStart()
    {
        Instantiate(SceneOut);
        Invoke("LoadLevels", 0.4f);
        audio_.PlayClick();

    }
    public void OnClickRandom()
    {
        Instantiate(SceneOut);
        Invoke("LoadRandom", 0.4f);
        audio_.PlayClick();
    }
    public void OnClickExit()
    {
        message.SetActive(true);
        audio_.PlayClick();
    }
    public void OnClickSureExit()
    {
        Application.Quit();
    }
    public void OnClickCancelExit()
    {
        message.SetActive(false);
        audio_.PlayClick();
    }

    /// <summary>
    /// This works only on the sound button, since sound_transform is set in Start just for it. When
    /// turning sound on, the click plays after the key is set to 1, because ControlAudio checks
    /// that key.
    /// </summary>
    public void OnClickSound()
    {

        if (sound)
        {
            sound = false;
            PlayerPrefs.SetInt("sound", -1);
            sound_transform.GetComponent<Image>().sprite = soundOff;
        }
        else
        {
            sound = true;
            PlayerPrefs.SetInt("sound", 1);
            sound_transform.GetComponent<Image>().sprite = soundOn;
            audio_.PlayClick();
        }
    }

    void LoadLevels()
    {
        SceneManager.LoadScene("levels");
    }
    void LoadRandom()
    {
        SceneManager.LoadScene("random");
    }
}
