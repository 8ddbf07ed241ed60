using System.Collections;
using UnityEngine;
using UnityEngine.Video;

/// <summary>
/// The video on the persistent ads canvas: stopped and hidden while a game runs or the shop is
/// open, shown on the game-over screen and played once it is prepared.
/// </summary>
public class StreamVideo : MonoBehaviour
{
    public VideoPlayer videoPlayer;

    public void StopVideo()
    {
        videoPlayer.Stop();
        gameObject.SetActive(false);
    }

    public void PlayVideoOnReady()
    {
        gameObject.SetActive(true);
        StartCoroutine(PlayVideo());
    }

    IEnumerator PlayVideo()
    {
        videoPlayer.Prepare();
        // Hiding the object in StopVideo ends this wait as well.
        while (!videoPlayer.isPrepared)
        {
            yield return null;
        }
        videoPlayer.Play();
    }
}
