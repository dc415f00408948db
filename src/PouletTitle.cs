/*
 * Plays the intro video and its sound on Start, then after 3 s switches to the first panel and
 * starts the music instance.
 */
using FMODUnity;
using UnityEngine;
using UnityEngine.Video;

public class PouletTitle : MonoBehaviour
{
    [SerializeField] private VideoPlayer videoPlayer;
    [SerializeField] private string videoFileName;

    void Start()
    {
        videoPlayer.Play();
        RuntimeManager.PlayOneShot(SoundManager.Instance.poulet);
        // Invoke looks up Switch by its name.
        Invoke("Switch", 3f);
    }

    void Switch()
    {
        GameManager.instance.SetFirstPanel();
        SoundManager.Instance.musicInstance.start();
    }
}
