/*
 * Plays an intro video as a fixed timeline, then loads NextScene. A full-screen overlay fades out
 * while the video is prepared, sounds start around playback, and the overlay fades back in
 * WaitTime seconds after Play. With WaitTime 5, Play happens at 2.2 s, the fade back at 7.2 s and
 * the scene load at 8.2 s.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Video;

public class StreamVideo : MonoBehaviour
{
    public RawImage Fade;
    public float WaitTime;
    public string NextScene;
    public GameObject InitSound,MiddleSound, EndSound;

    VideoPlayer VideoPlayer;

    void Start()
    {
        // Keeps the application running when it loses focus, so the timeline is not paused
        // mid-sequence.
        Application.runInBackground = true;
        VideoPlayer = GetComponent<VideoPlayer>();
        StartCoroutine(PlayVideo());
    }

    IEnumerator PlayVideo()
    {
        yield return new WaitForSeconds(1);
        Fade.DOFade(0, 1.5f).SetEase(Ease.Linear);
        VideoPlayer.Prepare();
        yield return new WaitForSeconds(1);
        InitSound.SetActive(true);
        InitSound.GetComponent<AudioSource>().DOFade(0.3f, .5f);
        yield return new WaitForSeconds(.2f);
        VideoPlayer.Play();
        yield return new WaitForSeconds(0.8f);
        MiddleSound.SetActive(true);
        // Subtracting the 0.8 s already waited makes the gap from Play to the closing fade equal
        // WaitTime.
        yield return new WaitForSeconds(WaitTime-0.8f);
        Fade.DOFade(1, 1f).SetEase(Ease.Linear);
        yield return new WaitForSeconds(1);
        SceneManager.LoadScene(NextScene);
    }
}
