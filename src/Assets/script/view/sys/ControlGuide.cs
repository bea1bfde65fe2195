/*
 * Shows the guide overlay only on level 1, sized to the screen, and destroys it when the player
 * dismisses it.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ControlGuide : MonoBehaviour
{
    Transform player;
    public ControlAudio audio_;
    void Start()
    {
        player = GameObject.Find("SceneObject").transform.GetChild(0);
        if (player.GetComponent<Control>().level != 1)
            gameObject.SetActive(false);
        else
        {
            // Keeps the height at 1080 and scales the width to the screen's aspect ratio, so a
            // 1280×720 screen gives a width of 1920.
            float width = (float)Screen.width / Screen.height * 1080;
            GetComponent<RectTransform>().sizeDelta = new Vector2(width, 1080);
        }
        audio_ = GameObject.Find("audio").GetComponent<ControlAudio>();
    }
    public void OnClickKnow()
    {
        audio_.PlayClick();
        Destroy(this.gameObject);
    }
}
