/*
 * Fades this image to opaque black over 0.4 s once it appears.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class SceneOut : MonoBehaviour
{
    void Start()
    {
        GetComponent<Image>().DOColor(new Color(0, 0, 0, 1), 0.4f).SetEase(Ease.Linear);
    }
}
