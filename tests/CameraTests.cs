/*
 * Checks the camera in a scene: the opening transition, the entrance zoom with or without a pan,
 * the closing transition that loads the next scene, and the smaller camera helpers. Entrance and
 * Transition build the shared objects. Each test then moves time with Host.Run or Host.Frame and
 * checks sizes, positions and flags once the set durations have passed. Entrance clears the static
 * CameraSmoothness.FreezeCameraMovement flag first, because the pan test expects the zoom itself
 * to set it.
 */
using UnityEngine;
using Xunit;

public class CameraTests : HostTest
{
    /// <summary>The main camera (size 10) with its entrance zoom from 20, and a second floor to fade.</summary>
    static CameraZoom Entrance(bool pan)
    {
        CameraSmoothness.FreezeCameraMovement = false;
        var camera = Scenes.Camera();
        Scenes.Music(Scenes.Go("Music"));
        var board = Scenes.Go("Board").AddComponent<BoardStateManager>();
        board.SecondFloor = Scenes.Go("SecondFloor");
        Scenes.Go("Roof", board.SecondFloor).AddComponent<SpriteRenderer>();
        // The camera centre at y −5 is where the pan should end, which the first test checks. With
        // pan false, the second test expects the camera to stay at the origin instead.
        return Scenes.Wired<CameraZoom>(camera.gameObject, zoom =>
        {
            zoom.ZoomedOutSize = 20f;
            zoom.DoCameraPan = pan;
            zoom.CameraPanDuration = 0.5f;
            zoom.CameraCenter = Scenes.Go("CameraCenter");
            zoom.CameraCenter.transform.position = new Vector3(0f, -5f, 0f);
        });
    }

    /// <summary>
    /// The close flag picks the closing variant. The open (1 s) and close (0.5 s) durations set how
    /// long the tests wait, and a 1.1 s run covers either one.
    /// </summary>
    static SceneTransition Transition(bool close)
    {
        var transition = Scenes.Go("Transition").AddComponent<SceneTransition>();
        transition.TransitionCamera = Scenes.Go("TransitionCamera").AddComponent<Camera>();
        transition.CloseScene = close;
        transition.TransitionDurationOpen = 1f;
        transition.TransitionDurationClose = 0.5f;
        transition.NextSceneToLoad = "Next";
        return transition;
    }

    [Fact]
    public void TransitionOpensZoomsTheBoardInAndPansThenClosingLoadsTheNextScene()
    {
        var zoom = Entrance(true);
        var camera = Camera.main;
        var opening = Transition(false);
        // Before the transition starts, the main camera already sits at the zoomed-out size 20,
        // not its resting size of 10.
        Assert.Equal(20f, camera.orthographicSize);

        opening.DoTransition();
        // 1.1 s is just past the 1 s open duration, so the transition camera has shrunk to 0.01
        // and its object has been deactivated.
        Host.Run(1.1f);
        Assert.Equal(0.01f, opening.TransitionCamera.orthographicSize, 3);
        Assert.False(opening.gameObject.activeSelf);
        // After a further 2.8 s, 3.9 s in all, the entrance zoom has brought the main camera from
        // 20 down to 10.
        Host.Run(2.8f);
        Assert.Equal(10f, camera.orthographicSize, 3);
        // One more second lets the pan finish. The roof sprite under the second floor has faded to
        // alpha 0, the camera has reached the centre's y of −5, movement is frozen and the zoom
        // has disabled itself.
        Host.Run(1f);
        Assert.Equal(0f, BoardStateManager.Instance.SecondFloor.GetComponentsInChildren<SpriteRenderer>()[0].color.a, 3);
        Assert.Equal(-5f, camera.transform.position.y, 3);
        Assert.True(CameraSmoothness.FreezeCameraMovement);
        Assert.False(zoom.enabled);

        bool loaded = false;
        // Loading the scene named Next flips loaded. The closing transition's 0.5 s fits inside
        // the 1.1 s run that follows.
        Host.AddScene("Next", () => loaded = true);
        Transition(true).DoTransition();
        Host.Run(1.1f);
        Assert.True(loaded);
    }

    [Fact]
    public void TransitionIgnoresASecondCallAndTheZoomStopsWithoutAPan()
    {
        var zoom = Entrance(false);
        var opening = Transition(false);
        opening.DoTransition();
        Host.Run(0.5f);
        float size = opening.TransitionCamera.orthographicSize;
        // A second DoTransition during a running transition must not restart it, so the transition
        // camera keeps its mid-way size.
        opening.DoTransition();
        Assert.Equal(size, opening.TransitionCamera.orthographicSize);

        // Without a pan the zoom still disables itself within 4 s in all, but the camera stays at
        // the origin instead of moving to the centre.
        Host.Run(3.5f);
        Assert.False(zoom.enabled);
        Assert.Equal(Vector3.zero, Camera.main.transform.position);
    }

    [Fact]
    public void CameraHelpersSetTargetsZoomInFindTheCameraAndBlink()
    {
        var camera = Scenes.Camera();
        var balls = Scenes.Go("Balls").AddComponent<BallGenerator2d>();
        var ball = Scenes.Go("Ball", null, "BALL");
        ball.AddComponent<Collider2D>();
        ball.transform.position = new Vector3(5f, 6f, 0f);
        var setter = Scenes.Go("TargetSetter").AddComponent<CameraTargetSetter>();
        setter.FollowBall = setter.FollowCamera = true;
        setter.CameraCenter = Scenes.Go("CameraCenter");
        setter.CameraCenter.transform.position = new Vector3(-3f, -4f, 0f);
        Host.Frame();

        // Each call touches the setter with the ball, runs a frame and returns the camera's x.
        // With both targets followed, x is the midpoint (5 + −3) / 2 = 1. With only the ball
        // followed, x stays 1 during multiball, and only outside multiball does it reach the ball
        // at 5.
        System.Func<float> touch = () =>
        {
            Host.Touch(ball, setter.gameObject);
            Host.Frame();
            return camera.transform.position.x;
        };
        Assert.Equal(1f, touch(), 3);
        setter.FollowCamera = false;
        balls.IsMultiBall = true;
        Assert.Equal(1f, touch(), 3);
        balls.IsMultiBall = false;
        Assert.Equal(5f, touch(), 3);

        var zoom = camera.gameObject.AddComponent<ZoomTowards>();
        zoom.ZoomedInSize = 4f;
        Host.Frame();
        // The zoom reaches size 4 within 0.3 s even at time scale 0, so it runs on unscaled time.
        // The scale is then set back to 1 so the steps after it run normally.
        zoom.SetZooming(true, ball, 50f);
        Time.timeScale = 0f;
        Host.Run(0.3f);
        Assert.Equal(4f, camera.orthographicSize);
        Time.timeScale = 1f;

        var canvas = Scenes.Go("Canvas").AddComponent<Canvas>();
        // Adding the locator is enough to assign the scene's camera to the canvas's worldCamera.
        canvas.gameObject.AddComponent<CanvasCameraLocator>();
        Assert.Same(camera, canvas.worldCamera);

        var eye = Scenes.Go("CameraEye");
        var animator = Scenes.Animator(eye);
        var script = eye.AddComponent<CameraEye>();
        // Fixing the closed time at 0.5 s and the open time at 1 s makes the eye predictable: the
        // open state is playing at 0.8 s and the close state at 1.8 s.
        script.MinCloseDuration = script.MaxCloseDuration = 0.5f;
        script.MinOpenDuration = script.MaxOpenDuration = 1f;
        Host.Run(0.8f);
        Assert.Equal("CameraEyeOpen", Host.PlayedState(animator));
        Host.Run(1f);
        Assert.Equal("CameraEyeClose", Host.PlayedState(animator));
    }
}
