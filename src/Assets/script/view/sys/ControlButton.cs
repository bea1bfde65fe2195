/*
 * Handles the UI buttons of the level, random and menu scenes. Start finds the shared objects by
 * name and Canvas child index, and reads the level number from the Control on the first child of
 * SceneObject. In the menu scene it only uses its parent as the popup. Mode and undo buttons do
 * nothing after a win or while the popup is open. Buttons that change scene clear Data's map,
 * spawn the SceneOut transition, and load the target scene 0.4 seconds later through Invoke, which
 * gives the transition time to play.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
#pragma warning disable 0168

public class ControlButton : MonoBehaviour
{
    Vector3 pos;
    GameObject message;
    Transform add;
    Transform minus;
    Text level;
    Transform player;
    int level_;
    public Transform SceneOut;
    ControlAudio audio_;
    void Start()
    {
        // In the menu scene add, minus and player are never assigned, so only the popup and scene
        // buttons are usable there.
        if (SceneManager.GetActiveScene().name != "menu")
        {
            player = GameObject.Find("SceneObject").transform.GetChild(0);
            if (player.GetComponent<Control>())
            {
                level_ = player.GetComponent<Control>().level;
            }
            pos = transform.position;
            message = GameObject.Find("Canvas").transform.GetChild(2).gameObject;
            add = GameObject.Find("Canvas").transform.GetChild(3);
            minus = GameObject.Find("Canvas").transform.GetChild(4);
            // Only the object named levelName fills in the level label.
            if (transform.name == "levelName")
            {
                level = GetComponent<Text>();
                if (SceneManager.GetActiveScene().name == "random")
                {
                    level.text = "Random" + Data.randomLevel;
                }
                else
                {
                    level.text = "Level" + level_;
                }
            }
        }
        else
        {
            message = transform.parent.gameObject;

        }
        audio_ = GameObject.Find("audio").GetComponent<ControlAudio>();
    }
    /// <summary>
    /// Switches to destroy mode and shows the minus icon in place of the add icon.
    /// </summary>
    public void OnClickCreate()
    {
        if (!Data.isWin && !message.activeSelf)
        {
            add.gameObject.SetActive(false);
            minus.gameObject.SetActive(true);
            Control.operateMode = Operate.destroy;
            audio_.PlayClick();
        }
    }
    /// <summary>
    /// Switches back to create mode and shows the add icon again.
    /// </summary>
    public void OnClickDestroy()
    {
        if (!Data.isWin && !message.activeSelf)
        {
            add.gameObject.SetActive(true);
            minus.gameObject.SetActive(false);
            Control.operateMode = Operate.create;
            audio_.PlayClick();
        }
    }
    public void OnClickCancel()
    {
        // The shake runs only when Data.CancelOperation returns false. The call itself runs on
        // every click that passes the first two checks.
        if (!Data.isWin && !message.activeSelf && !Data.CancelOperation())
        {
            audio_.PlayClick();
            // Restores the saved start position and clears every DOTween tween before shaking, so
            // repeated shakes do not drift the button.
            transform.position = pos;
            DOTween.Clear(false);
            transform.DOShakePosition(0.3f, new Vector3(40, 0, 0), 40, 360, false, false);
        }
    }
    public void OnClickBack()
    {
        if (!message.activeSelf)
        {
            message.SetActive(true);
            audio_.PlayClick();
        }
    }
    public void OnClickNext()
    {
        if (!message.activeSelf)
        {
            Data.ClearMap();
            Instantiate(SceneOut);
            // Invoke looks the method up by name, so renaming LoadNextScene silently stops the
            // load.
            Invoke("LoadNextScene", 0.4f);
            audio_.PlayClick();
        }
    }
    public void OnClickReplay()
    {
        if (!message.activeSelf)
        {
            Data.ClearMap();
            Instantiate(SceneOut);
            Invoke("ReLoadScene", 0.4f);
            audio_.PlayClick();
        }
    }

    /// <summary>
    /// Unlike the other scene buttons, this does not check the popup. It serves as the popup's
    /// confirm action.
    /// </summary>
    public void OnClickSureBack()
    {
        Data.ClearMap();
        Instantiate(SceneOut);
        Invoke("LoadBackScene", 0.4f);
        audio_.PlayClick();
    }
    public void OnClickCancelBack()
    {
        message.SetActive(false);
        audio_.PlayClick();
    }
    public void OnClickRandomNext()
    {
        if (!message.activeSelf)
        {
            Data.ClearMap();
            Instantiate(SceneOut);
            Invoke("LoadRandomScene", 0.4f);
            audio_.PlayClick();
        }
    }
    public void OnClickRandomBack()
    {
        Data.ClearMap();
        Instantiate(SceneOut);
        Invoke("LoadMenuScene", 0.4f);
        audio_.PlayClick();
    }
    void LoadNextScene()
    {
        // Loads by build index, so the next level must sit at build index level_ + 1.
        SceneManager.LoadScene(level_ + 1);
    }
    void ReLoadScene()
    {
        SceneManager.LoadScene(level_);
    }
    void LoadBackScene()
    {
        SceneManager.LoadScene("levels");
    }
    void LoadRandomScene()
    {
        SceneManager.LoadScene("random");
    }
    void LoadMenuScene()
    {
        SceneManager.LoadScene("menu");
    }
}
