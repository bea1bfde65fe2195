/*
 * Fades this overlay to transparent over 0.4 s, then destroys its parent so nothing is left
 * covering the scene.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class SceneIn : MonoBehaviour
{

    void Start()
    {
        GetComponent<Image>().DOColor(new Color(0, 0, 0, 0), 0.4f).SetEase(Ease.Linear);
        Invoke("Hide", 0.4f);
    }

    void Hide()
    {
        Destroy(transform.parent.gameObject);
    }
}
