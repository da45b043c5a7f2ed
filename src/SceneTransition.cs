/*
 * Plays a camera zoom between scenes. With CloseScene off, the transition camera shrinks from size
 * 0.8 to 0.01 and the object then turns itself off. With CloseScene on, it grows back to 0.8 after
 * a half-second pause and then loads NextSceneToLoad.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneTransition : TrickBehaviour2D
{
    public static SceneTransition Instance;

    public Camera TransitionCamera;

    public bool CloseScene;

    public float TransitionDurationOpen;
    public float TransitionDurationClose;

    public string NextSceneToLoad;

    private bool _doingTransition;

    public override void Awake()
    {
        base.Awake();

        Instance = this;
    }

    public void DoTransition()
    {
        if (_doingTransition)
        {
            return;
        }

        // Guards against overlapping calls. Only the opening tween's completion clears it, so a
        // closing transition runs just once.
        _doingTransition = true;

        if (CloseScene)
        {
            MusicManager.Instance.PlayLiftOffSound();
            StartCoroutine(CloseSceneWithDelay(0.5F));
        }
        else
        {
            TransitionCamera.orthographicSize = 0.8F;

            // SetUpdate(true) runs the tween on unscaled time, so it plays even at Time.timeScale
            // 0. The camera zoom below starts at 40% of the duration: 0.8 s in for a 2 s open.
            TransitionCamera.DOOrthoSize(0.01F, TransitionDurationOpen).OnComplete(Disable).SetUpdate(true);
            //zoom in action
            Invoke("StartCameraZoomIn", TransitionDurationOpen * 0.4f);
        }
    }

    private void TransitionToScene()
    {
        SceneManager.LoadScene(NextSceneToLoad);
    }

    private void StartCameraZoomIn()
    {
        CameraZoom.Instance.Initialize();
    }

    private void Disable()
    {
        _doingTransition = false;

        if (!CloseScene)
        {
            gameObject.SetActive(false);
        }
    }

    private IEnumerator CloseSceneWithDelay(float delay)
    {
        yield return new WaitForSecondsRealtime(delay);

        TransitionCamera.DOOrthoSize(0.8F, TransitionDurationClose).OnComplete(TransitionToScene).SetUpdate(true);
    }
}
