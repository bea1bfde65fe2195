/*
 * On start, fades this image to transparent black over 0.8 s. OnClickStart loads the levels scene
 * after 0.4 s.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;
using UnityEngine.UI;

public class ControlMenu : MonoBehaviour
{
    void Start()
    {
        GetComponent<Image>().DOColor(new Color(0, 0, 0, 0), 0.8f).SetEase(Ease.Linear);
    }
    public void OnClickStart()
    {
        Invoke("LoadScene", 0.4f);

    }
    void LoadScene()
    {
        SceneManager.LoadScene("levels");
    }
}
