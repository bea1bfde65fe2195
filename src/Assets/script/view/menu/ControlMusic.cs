/*
 * Keeps one background music object alive across scenes and adjusts its volume every six physics
 * steps. In the levels scene it fades down by 0.1 toward 0. Elsewhere it rises by 0.4 up to 0.9
 * when sound is on, or drops by 0.4 when sound is off. Volume starts at 0, so the music fades in.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ControlMusic : MonoBehaviour
{
    int count;
    /// <summary>
    /// Static, so it survives scene loads: a second copy that arrives with a reloaded scene
    /// destroys itself in Start, leaving the first copy playing.
    /// </summary>
    static bool isPlay;
    float maxVolume = 0.9f;
    float volume;
    void Awake()
    {
        DontDestroyOnLoad(this);
    }
    void Start()
    {
        if (!isPlay)
            isPlay = true;
        else
            Destroy(gameObject);
        volume = 0;
    }

    void FixedUpdate()
    {
        if (count > 5)
        {
            count = 0;
            if (SceneManager.GetActiveScene().name == "levels")
            {
                volume -= 0.1f;
                if (volume < 0)
                {
                    volume = 0;
                }
                GetComponent<AudioSource>().volume = volume;
            }
            else
            {
                if (PlayerPrefs.GetInt("sound") != 1)
                {
                    volume -= 0.4f;
                    if (volume < 0)
                    {
                        volume = 0;
                    }
                }
                else
                {
                    // From 0 with sound on, the volume goes 0.4, then 0.8, then is capped at 0.9.
                    volume += 0.4f;
                    if (volume > maxVolume)
                        volume = maxVolume;
                }
                GetComponent<AudioSource>().volume = volume;
            }
        }
        count++;
    }
}
