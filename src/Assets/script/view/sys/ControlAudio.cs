/*
 * Plays shared sound effects as one-shots, each only when the saved sound key equals 1. An unset
 * key (0) therefore stays silent until ControlMenuButton stores 1.
 */
using UnityEngine;

public class ControlAudio : MonoBehaviour
{
    public AudioClip win;
    public AudioClip add;
    public AudioClip minus;
    public AudioClip click;
    AudioSource audioSource;//挂载
    void Start()
    {
        audioSource = GetComponent<AudioSource>();
    }
    public void PlayWin()
    {
        if (PlayerPrefs.GetInt("sound") == 1)
            audioSource.PlayOneShot(win);
    }
    public void PlayAdd()
    {
        if (PlayerPrefs.GetInt("sound") == 1)
            audioSource.PlayOneShot(add);
    }
    public void PlayMinus()
    {
        if (PlayerPrefs.GetInt("sound") == 1)
            audioSource.PlayOneShot(minus);
    }
    public void PlayClick()
    {
        if (PlayerPrefs.GetInt("sound") == 1)
            audioSource.PlayOneShot(click);
    }
}
