/*
 * Drives the camera components frame by frame and checks where they end up. The components covered
 * are three ball-following zoom cameras, an intro camera dismissed by a tap, a finger-panned store
 * camera, two pinch movers and an upright-facing child. Each test builds objects inactive, wires
 * their fields through With callbacks and then activates them, so each component wakes with its
 * values already set. Zoom builds any zoom component on a fresh object that has its own Camera. V2
 * and V3 give the second and third zoom cameras the same bounds, so their framings can be compared
 * number for number.
 */
using UnityEngine;
using Xunit;

public class CameraTests
{
    /// <summary>
    /// Clears engine state left by earlier tests; xUnit makes a new instance for every test, so
    /// this runs before each one.
    /// </summary>
    public CameraTests()
    {
        EngineLoop.Reset();
    }

    /// <summary>
    /// The Camera is added before the zoom component, and set is applied before activation, so the
    /// component finds both in place when it wakes.
    /// </summary>
    private static T Zoom<T>(System.Action<T> set) where T : Component, new()
    {
        var go = Host.New(typeof(T).Name);
        go.With<Camera>();
        var zoom = go.With(set);
        go.SetActive(true);
        return zoom;
    }

    // Zoomed in at (0, 0) with size 5 (the camera's own), zoomed out at (10, 5) with size 10.
    private static CameraZoomV2 V2(GameScene s)
    {
        return Zoom<CameraZoomV2>(z =>
        {
            z.MaxX = 10; z.MaxY = 5; z.MaxSize = 10; z.MinSizeAfterHittingWall = 6; z.BallObj = s.Ball.gameObject;
        });
    }

    /// <summary>
    /// These are the same bounds as V2 plus the wall, which this camera frames instead of the ball
    /// after a wall hit.
    /// </summary>
    private static CameraZoomV3 V3(GameScene s)
    {
        return Zoom<CameraZoomV3>(z =>
        {
            z.MaxX = 10; z.MaxY = 5; z.MaxSize = 10; z.MinSizeAfterHittingWall = 6; z.BallObj = s.Ball.gameObject;
            z.Wall = s.Wall.transform;
        });
    }

    /// <summary>
    /// Compares to two decimal places; size is the orthographic half-height and x is the camera's
    /// world x.
    /// </summary>
    private static void AssertView(Component zoom, float size, float x)
    {
        Assert.Equal(size, zoom.GetComponent<Camera>().orthographicSize, 2);
        Assert.Equal(x, zoom.transform.position.x, 2);
    }

    [Fact]
    public void ZoomCamerasFrameTheBallThroughServeHitsAndWallHitsAndTheIntroCameraLeaves()
    {
        GameObject intro = null;
        CameraZoom v1 = null;
        // The intro camera and the first zoom camera are added inside the callback, so they wake
        // together with the scene.
        var s = GameScene.Build(scene =>
        {
            intro = Host.New("IntroCamera");
            intro.With<Camera>();
            intro.With<IntroCamera>();
            intro.SetActive(true);
            v1 = Zoom<CameraZoom>(z =>
            {
                z.MinSize = 5; z.MaxSize = 8; z.ExtraBumpMaxSize = 9; z.MaxYBump = 2; z.Ball = scene.Ball.gameObject;
            });
            scene.Wall.gameObject.With<BallHitWall>();
        });
        var v2 = V2(s);
        var v3 = V3(s);
        // This first tap serves the ball and also dismisses the intro camera.
        Host.Tap(new Vector2(540, 400));
        Assert.False(intro.activeSelf);

        // The served ball rises: the first camera grows upward until the ball is in view.
        s.Ball.transform.position = new Vector3(7, 7);
        EngineLoop.Run(0.5f);
        var size1 = v1.GetComponent<Camera>().orthographicSize;
        // The camera has grown from its MinSize of 5 but not past its MaxSize of 8.
        Assert.InRange(size1, 5.5f, 8);
        // The ball's height relative to the camera lies within one half-height, so the ball is in
        // view.
        Assert.InRange(7 - v1.transform.position.y, -size1, size1);

        // A hit within the serve's one-second zoom-out ends it: the view follows the ball at once
        // (x 7 is halfway from -5 to 19).
        Host.Tap(new Vector2(540, 400));
        s.PutBallOnBat();
        s.Ball.transform.position = new Vector3(7, 0);
        Host.Frames(2);
        AssertView(v2, 7.5f, 5);
        AssertView(v3, 7.5f, 5);

        // After a wall hit the closest view is wider; the third camera frames the wall instead.
        s.Wall.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D(s.Ball.BallCollider));
        s.Ball.transform.position = new Vector3(-5, 0);
        Host.Frames(2);
        // With the ball at -5 the second camera returns to its zoomed-in x of 0, but its size
        // reads 7.5 rather than its starting 5.
        AssertView(v2, 7.5f, 0);
        // The third camera places the wall on a scale by x / 21 and maps it to size 6 to 10 and x
        // 0 to 10. A wall at x 8, for example, gives t ≈ 0.381, size ≈ 7.52 and x ≈ 3.81.
        var t = s.Wall.transform.position.x / 21;
        AssertView(v3, Mathf.Lerp(6, 10, t), 10 * t);
    }

    [Theory]
    [InlineData(1920, -20, 5, 0)]
    [InlineData(1920, 40, 10, 10)]
    [InlineData(2160, 40, 11.25f, 8.889f)]
    public void ZoomCamerasStayWithinTheirBoundsScaledForNarrowScreens(int height, float ballX, float size, float x)
    {
        // Screen.height is set before the build so the cameras read it on waking. 2160 / 1920 =
        // 1.125, so MaxSize 10 becomes 11.25 and MaxX 10 becomes 10 / 1.125 ≈ 8.889.
        Screen.height = height;
        var s = GameScene.Build();
        var v2 = V2(s);
        var v3 = V3(s);
        Host.Tap(new Vector2(540, 400));
        // A ball at -20 or 40 lies past one bound or the other, so the view clamps at its
        // zoomed-in or zoomed-out end.
        s.Ball.transform.position = new Vector3(ballX, 0);
        // 1.2 s outlasts the serve's one-second zoom-out.
        EngineLoop.Run(1.2f);
        AssertView(v2, size, x);
        AssertView(v3, size, x);
    }

    [Fact]
    public void FirstZoomCameraFollowsAMovingBallOnlyTowardItsSideAndBelowItsTopBound()
    {
        var ball = Host.New("Ball");
        var body = ball.With<Rigidbody2D>(b => b.velocity = new Vector2(-5, 0));
        ball.transform.position = new Vector3(30, 0);
        ball.SetActive(true);
        var zoom = Zoom<CameraZoom>(z => { z.MinSize = 5; z.Ball = ball; });
        var camera = zoom.GetComponent<Camera>();
        Host.Frames(10);
        // While the ball moves left from x 30, the camera stays at MinSize and does not follow it.
        Assert.Equal(5, camera.orthographicSize);

        body.velocity = new Vector2(5, 0);
        Host.Frames(10);
        // Once the ball moves right for ten frames, the view widens well past 20.
        Assert.True(camera.orthographicSize > 20);
        Assert.InRange(zoom.transform.position.y, 0, 1.83f);
        // The view's right edge, x plus the half-width (size times aspect), reaches past the
        // ball's x of 30.
        Assert.True(zoom.transform.position.x + camera.orthographicSize * camera.aspect > 30);
    }

    [Fact]
    public void StoreCameraPansWithTheFingerWithinItsBoundsAndEasesToAStop()
    {
        var cam = Host.New("StoreCamera", null, "MainCamera");
        cam.With<Camera>();
        cam.With<Rigidbody>();
        cam.With<PanningOnlyCamera>(p =>
        {
            // Speed 0.01 turns screen pixels into world units; the y bounds are wide enough that
            // only x clamps.
            p.Speed = 0.01f; p.MinX = -1; p.MaxX = 0.8f; p.MinY = -10; p.MaxY = 10; p.MinSlowDownTime = 0.2f; p.MaxSlowDownTime = 1;
        });
        var input = Host.New("StoreInput");
        var button = Host.New("Button", input);
        button.With<RectTransform>().sizeDelta = new Vector2(200, 200);
        // The 200 × 200 button is listed as a rect to ignore, so a touch that begins on it does
        // not pan.
        input.With<StoreInputHandler>(h => h.ScaleWithScreenSizeUiRectsToIgnore = new[] {button.GetComponent<RectTransform>()});
        cam.SetActive(true);
        input.SetActive(true);

        // A drag up and left moves the view down and right, x stopping at MaxX; y glides on, then stops.
        Drag(new Vector2(500, 900), new Vector2(-50, 10));
        Assert.Equal(new Vector3(0.8f, -0.2f, 0), cam.transform.position);
        Assert.True(PanningOnlyCamera.DidMove());
        // After release, y keeps gliding for a slow-down time between 0.2 and 1 s and ends between
        // -2 and -0.5.
        EngineLoop.Run(1);
        var stopped = cam.transform.position;
        Assert.InRange(stopped.y, -2, -0.5f);
        Assert.Equal(0.8f, stopped.x);
        // Ten further frames show that the glide has ended, not just slowed.
        Host.Frames(10);
        Assert.Equal(stopped, cam.transform.position);
        // A tap after it does not glide again.
        Host.Tap(new Vector2(500, 900));
        Host.Frames(10);
        Assert.Equal(stopped, cam.transform.position);

        // A drag that starts on a UI button does not pan.
        Drag(Vector2.zero, new Vector2(0, 100));
        Assert.Equal(stopped, cam.transform.position);
    }

    /// <summary>
    /// Runs one finger through a full gesture, one frame per phase: Began at from, two Moved frames
    /// each reporting step as their delta, Ended at the last point, then no touches.
    /// </summary>
    private static void Drag(Vector2 from, Vector2 step)
    {
        Input.SetTouch(from, TouchPhase.Began);
        Host.Frames(1);
        for (var i = 1; i <= 2; i++)
        {
            Input.SetTouch(from + step * i, TouchPhase.Moved, step);
            Host.Frames(1);
        }
        Input.SetTouch(from + step * 2, TouchPhase.Ended);
        Host.Frames(1);
        Input.SetTouches();
    }

    [Theory]
    [InlineData(false, 2, 5)]
    [InlineData(false, 3, 0)]
    [InlineData(true, 3, 5)]
    [InlineData(true, 2, 0)]
    public void PinchMovesByHowMuchTheMeasuredFingersClose(bool three, int fingers, float moved)
    {
        var go = Host.New("Pinched");
        if (three) go.With<PinchMove3>(p => p.sensitivityZ = 0.1f);
        else go.With<PinchMove2>(p => p.sensitivityZ = 0.1f);
        go.SetActive(true);
        // The outer fingers close from 200 to 150 apart; a middle one moves far.
        var first = new Touch {position = new Vector2(125, 500), deltaPosition = new Vector2(25, 0), phase = TouchPhase.Moved};
        var middle = new Touch {position = new Vector2(200, 900), deltaPosition = new Vector2(0, 300), phase = TouchPhase.Moved};
        var last = new Touch {position = new Vector2(275, 500), deltaPosition = new Vector2(-25, 0), phase = TouchPhase.Moved};
        // Each mover reacts only to its own finger count, two or three. The expected 5 with three
        // fingers shows that the middle finger's 300-pixel move is not measured.
        Input.SetTouches(fingers == 2 ? new[] {first, last} : new[] {first, middle, last});
        Host.Frames(1);
        Assert.Equal(moved, go.transform.localPosition.z, 3);
    }

    [Fact]
    public void FaceCameraStaysUprightUnderATurnedParent()
    {
        var parent = Host.New("Flipped");
        // Turned 180° about z, the parent maps local (1, 0) to world (-1, 0).
        parent.transform.rotation = Quaternion.Euler(0, 0, 180);
        var face = Host.New("Face", parent);
        face.transform.localPosition = new Vector3(1, 0);
        face.With<FaceCamera>();
        parent.SetActive(true);
        Host.Frames(1);
        // The face's world rotation is zeroed despite the parent's turn, while its position still
        // follows the parent.
        Assert.Equal(Vector3.zero, face.transform.eulerAngles);
        Assert.Equal(new Vector3(-1, 0), face.transform.position);
    }
}
