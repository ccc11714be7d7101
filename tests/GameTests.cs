using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine's state is static.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// xUnit makes a new instance for each test, so each test gets a scene of its own.
/// </summary>
public class GameTests
{
    private readonly GameplayController controller;
    private readonly GameObject red, blue;

    // Each test starts from a fresh scene with time scale 1.
    public GameTests()
    {
        // A test that pauses can leave the time scale changed.
        Time.timeScale = 1;
        controller = Scene.Build();
        // One frame lets the scripts start before anything is looked up.
        Wait(1 / 60f);
        red = GameObject.Find("Red");
        blue = GameObject.Find("Blue");
    }

    // The middles of the touch buttons in screen pixels at 800 by 480.
    private static readonly Vector2 RedButton = new Vector2(712, 24), BlueButton = new Vector2(88, 24);

    private static void Wait(float seconds)
    {
        // This waits whole 60 Hz frames: 4.1 s is 246 frames, 1/60 s is one, and 0 is none.
        for (int i = 0; i < Math.Round(seconds * 60); i++)
        {
            Engine.Frame(1 / 60f);
        }
    }

    private static string Words(string name)
    {
        return GameObject.Find(name).GetComponent<Text>().text;
    }

    private static Vector2 Velocity(GameObject go)
    {
        return go.GetComponent<Rigidbody2D>().velocity;
    }

    // The arrow's angle about its pirate, from -90 to 270.
    private static float Aim(string name)
    {
        float z = GameObject.Find(name).transform.eulerAngles.z;
        // Angles above 270 wrap negative, so 300 reads as -60 and a sweep through 0 stays
        // continuous.
        return z > 270 ? z - 360 : z;
    }

    private void StartMatch()
    {
        controller.Click1vs1Button();
        // This is the 4 s countdown plus a margin.
        Wait(4.1f);
    }

    // Five rounds in which both throw and each named hit lands.
    private void PlayFiveRounds(bool redHits, bool blueHits)
    {
        for (int i = 0; i < 5; i++)
        {
            // A 2.1 s wait covers the 2 s wait before each later round.
            Wait(i == 0 ? 0 : 2.1f);
            // K is Red's key and throws Bullet 1. D is Blue's key and throws Bullet 2.
            Input.Press(KeyCode.K);
            Input.Press(KeyCode.D);
            // One frame makes the thrown bullets active and findable.
            Wait(1 / 60f);
            GameObject bullet1 = GameObject.Find("Bullet 1"), bullet2 = GameObject.Find("Bullet 2");
            if (redHits)
            {
                Physics2D.Trigger(bullet1, blue);
            }
            if (blueHits)
            {
                Physics2D.Trigger(bullet2, red);
            }
        }
        // One frame lets the last hit count toward the score and the win.
        Wait(1 / 60f);
    }

    [Fact]
    public void TwoPlayerMatchStartsFromSpawnPointsAfterTheCountdown()
    {
        controller.Click1vs1Button();
        Wait(1 / 60f);
        Assert.Equal("3", Words("Start Text"));
        Assert.Equal("0", Words("Red Score"));
        Assert.Contains(red.transform.position.x, new[] { 3.5f, 4.5f, 5.5f, 6.5f });
        Assert.Contains(blue.transform.position.x, new[] { -3.5f, -4.5f, -5.5f, -6.5f });
        float redX = red.transform.position.x;
        Wait(4.1f);
        Assert.Null(GameObject.Find("Start Text"));
        Assert.True(red.GetComponent<Pirate>().haveBullet && blue.GetComponent<Pirate>().haveBullet);
        // Red moves with -1, so it walks left once the countdown ends.
        Assert.True(red.transform.position.x < redX);
    }

    [Fact]
    public void ComputerPlaysBlueAndThrowsWhenItsArrowLinesUpWithRed()
    {
        controller.Click1vsComButton();
        Wait(4.1f);
        Assert.Null(GameObject.Find("Blue Button"));
        Input.Tap(BlueButton);
        Wait(1 / 60f);
        Assert.True(blue.GetComponent<Pirate>().haveBullet);
        // Red walks on, so it is put back every frame for up to 2 s, until Blue throws.
        for (int i = 0; i < 120 && blue.GetComponent<Pirate>().haveBullet; i++)
        {
            // Red stands 30 degrees up to the right, within rangeAttack.
            red.transform.position = blue.transform.position + new Vector3(3, 1.73f);
            Wait(1 / 60f);
        }
        Vector2 throwAt = Velocity(GameObject.Find("Bullet 2"));
        Assert.InRange(Mathf.Atan2(throwAt.y, throwAt.x) * Mathf.Rad2Deg, 25, 35);
    }

    // Its angle band is measured as if the bullet were on its right: up-left at 135 degrees is 45.
    [Fact]
    public void ComputerJumpsOnlyForALandedBulletWithinItsBandOnTheLeft()
    {
        controller.Click1vsComButton();
        Wait(4.1f);
        red.GetComponent<Pirate>().OffStart();
        blue.GetComponent<Pirate>().OffStart();
        controller.ClickBlueButton();
        GameObject bullet = GameObject.Find("Bullet 2");
        // Hitting the floor counts as landing, and only a landed bullet can make the AI jump.
        Physics2D.Collide(bullet, GameObject.Find("Floor"));
        // This bullet is atan(0.35 / 2), about 10 degrees up, which is below angleJumpMin of 20.
        bullet.transform.position = blue.transform.position + new Vector3(-2, 0.35f);
        Wait(1);
        Assert.Equal(0, Velocity(blue).y);
        // This bullet is 45 degrees up once mirrored, which is within 20 to 80. The jump speed is
        // 8.
        bullet.transform.position = blue.transform.position + new Vector3(-1, 1);
        Wait(1 / 60f);
        Assert.Equal(8, Velocity(blue).y);
    }

    [Fact]
    public void KeysAndButtonsThrowAHeldBulletAndJumpEmptyHanded()
    {
        StartMatch();
        Input.Tap(RedButton);
        controller.ClickBlueButton();
        Wait(1 / 60f);
        // Each pirate throws the way it faces: Red to the left, Blue to the right.
        Assert.True(Velocity(GameObject.Find("Bullet 1")).x < 0);
        Assert.True(Velocity(GameObject.Find("Bullet 2")).x > 0);
        // Both hands are now empty, so the same keys jump at jumpSpeed 8.
        Input.Press(KeyCode.D);
        Input.Press(KeyCode.K);
        Wait(1 / 60f);
        Assert.Equal(8, Velocity(blue).y);
        Assert.Equal(8, Velocity(red).y);
    }

    [Fact]
    public void ArrowsSweepBetweenHorizontalAndAngleMaxOnTheFacingSide()
    {
        StartMatch();
        float[] blueAims = new float[120], redAims = new float[120];
        for (int i = 0; i < 120; i++)
        {
            Wait(1 / 60f);
            blueAims[i] = Aim("Blue Arrow");
            redAims[i] = Aim("Red Arrow");
        }
        Assert.InRange(blueAims.Min(), -2, 2);
        Assert.InRange(blueAims.Max(), 58, 62);
        // Red faces left, so its sweep from 0 to 60 is mirrored to 120 to 180.
        Assert.InRange(redAims.Min(), 118, 122);
        Assert.InRange(redAims.Max(), 178, 182);
    }

    [Fact]
    public void AWallTurnsAPirateFlipsItAndReAimsItsArrow()
    {
        StartMatch();
        Physics2D.Trigger(blue, GameObject.Find("Right Wall"));
        float x = blue.transform.position.x;
        Wait(2);
        Assert.True(blue.transform.position.x < x);
        Assert.True(blue.GetComponent<SpriteRenderer>().flipX);
        Assert.InRange(Aim("Blue Arrow"), 118, 182);
    }

    [Fact]
    public void AThrownBulletBouncesOffWallsAndSettlesOnGroundOnlyWhenFalling()
    {
        StartMatch();
        Input.Press(KeyCode.K);
        Wait(1 / 60f);
        GameObject bullet = GameObject.Find("Bullet 1");
        float launchX = Velocity(bullet).x;
        Physics2D.Collide(bullet, GameObject.Find("Left Wall"));
        // The left wall turns the bullet and halves its speed. The right wall then turns it back
        // at the same half speed.
        Assert.Equal(launchX * -0.5f, Velocity(bullet).x);
        Physics2D.Collide(bullet, GameObject.Find("Right Wall"));
        Assert.Equal(launchX * 0.5f, Velocity(bullet).x);
        // A bullet moving up through the platform must not settle.
        bullet.transform.position = new Vector3(0, 0.5f);
        Physics2D.Collide(bullet, GameObject.Find("Platform"));
        Assert.NotEqual(0, Velocity(bullet).y);
        // A falling bullet settles: it stops sideways and moves to the "Bullet" layer.
        bullet.GetComponent<Rigidbody2D>().velocity = new Vector2(1, -3);
        Wait(1 / 60f);
        Physics2D.Collide(bullet, GameObject.Find("Platform"));
        Wait(1 / 60f);
        Assert.Equal(0, Velocity(bullet).x);
        Assert.Equal(LayerMask.NameToLayer("Bullet"), bullet.layer);
    }

    [Fact]
    public void AnEmptyHandedPirateTakesALandedBulletButNotOneInFlight()
    {
        StartMatch();
        Input.Press(KeyCode.K);
        Wait(1 / 60f);
        GameObject bullet = GameObject.Find("Bullet 1");
        // A bullet still in flight cannot be picked up.
        Physics2D.Trigger(red, bullet);
        Assert.False(red.GetComponent<Pirate>().haveBullet);
        Physics2D.Collide(bullet, GameObject.Find("Floor"));
        Physics2D.Trigger(red, bullet);
        Assert.True(red.GetComponent<Pirate>().haveBullet);
        // A held bullet is inactive again, so Find misses it.
        Assert.Null(GameObject.Find("Bullet 1"));
        Input.Press(KeyCode.K);
        Wait(1 / 60f);
        Assert.True(Velocity(GameObject.Find("Bullet 1")).x < 0);
    }

    [Fact]
    public void AHitRemovesThePirateWithAnExplosionScoresAndStartsTheNextRound()
    {
        StartMatch();
        Input.Press(KeyCode.K);
        Wait(1 / 60f);
        Physics2D.Trigger(GameObject.Find("Bullet 1"), blue);
        Wait(1 / 60f);
        Assert.Null(GameObject.Find("Blue"));
        Assert.NotNull(GameObject.Find("Explosion(Clone)"));
        Assert.Equal("1", Words("Red Score"));
        // 2.1 s is past the 2 s wait before the next round.
        Wait(2.1f);
        Assert.True(blue.GetComponent<Pirate>().haveBullet && blue.activeSelf);
    }

    [Fact]
    public void ABulletScoresOnlyAgainstTheOtherSideAndNotOnceLanded()
    {
        StartMatch();
        Input.Press(KeyCode.K);
        Wait(1 / 60f);
        GameObject bullet = GameObject.Find("Bullet 1");
        // A pirate's own bullet does not count against it, and a landed bullet does not count at
        // all.
        Physics2D.Trigger(bullet, red);
        Physics2D.Collide(bullet, GameObject.Find("Floor"));
        Physics2D.Trigger(bullet, blue);
        Assert.True(red.activeSelf && blue.activeSelf);
        Assert.Equal("0", Words("Red Score"));
        Assert.Equal("0", Words("Blue Score"));
    }

    [Fact]
    public void FiveHitsWinAndATapAfterTheRestartCountdownStartsANewMatch()
    {
        StartMatch();
        PlayFiveRounds(false, true);
        Assert.Equal("Blue wIn", Words("Win Text"));
        Assert.Equal("5", Words("Blue Score"));
        // A tap during the 3 s restart countdown is ignored.
        Input.Tap(RedButton);
        Wait(0.1f);
        Assert.StartsWith("- Tap to restart (", Words("Restart Text"));
        Wait(3);
        Input.Tap(RedButton);
        Wait(0.1f);
        Assert.Null(GameObject.Find("Win Text"));
        Assert.Equal("0", Words("Blue Score"));
        Assert.Equal("3", Words("Start Text"));
    }

    [Fact]
    public void BothReachingFiveInOneRoundIsADraw()
    {
        StartMatch();
        PlayFiveRounds(true, true);
        Assert.Equal("Draw", Words("Win Text"));
    }

    // The text in the middle of each of the next four seconds.
    private static string[] EachSecond(string name)
    {
        string[] words = new string[4];
        for (int i = 0; i < 4; i++)
        {
            // Each reading falls in the middle of its second: at 0.5, 1.5, 2.5 and 3.5 s.
            Wait(0.5f);
            words[i] = Words(name);
            Wait(0.5f);
        }
        return words;
    }

    [Fact]
    public void CountdownsShowTheWholeSecondsLeft()
    {
        controller.Click1vs1Button();
        Assert.Equal(new[] { "3", "2", "1", "Go" }, EachSecond("Start Text"));
        // This moves just past the 4 s countdown.
        Wait(0.1f);
        PlayFiveRounds(true, false);
        Assert.Equal(new[] { "- Tap to restart ( 3 ) -", "- Tap to restart ( 2 ) -", "- Tap to restart ( 1 ) -", "- Tap to restart -" },
            EachSecond("Restart Text"));
    }

    [Fact]
    public void PauseFreezesResumeGoesOnAndHomeReturnsToTheMenu()
    {
        StartMatch();
        controller.Pause();
        float x = red.transform.position.x;
        Wait(1);
        Assert.Equal(x, red.transform.position.x);
        Assert.NotNull(GameObject.Find("Paused"));
        controller.Resume();
        Wait(1);
        Assert.True(red.transform.position.x < x);
        controller.Pause();
        controller.ClickHomeButton();
        x = red.transform.position.x;
        Wait(1);
        Assert.Equal(x, red.transform.position.x);
        Assert.NotNull(GameObject.Find("Menu"));
        Assert.Null(GameObject.Find("Paused"));
    }

    [Fact]
    public void HomeCancelsAPendingCountdownOrNextRound()
    {
        controller.Click1vs1Button();
        Wait(1);
        controller.Pause();
        controller.ClickHomeButton();
        float x = red.transform.position.x;
        // Home during the countdown must stop the match from starting.
        Wait(4);
        Assert.Equal(x, red.transform.position.x);
        Assert.Null(GameObject.Find("Start Text"));
        controller.Click1vs1Button();
        Wait(1 / 60f);
        Assert.Equal("3", Words("Start Text"));
        Wait(4.1f);
        Input.Press(KeyCode.K);
        Wait(1 / 60f);
        Physics2D.Trigger(GameObject.Find("Bullet 1"), blue);
        Wait(1);
        controller.Pause();
        controller.ClickHomeButton();
        // Home must also cancel the round that was waiting to start.
        Wait(2.1f);
        Assert.False(blue.activeSelf);
        // The next round of a new match still waits the whole timeWaitNext.
        StartMatch();
        Input.Press(KeyCode.K);
        Wait(1 / 60f);
        Physics2D.Trigger(GameObject.Find("Bullet 1"), blue);
        // 1.5 s is under the 2 s wait, so a wait left over from the cancelled match must not fire
        // early.
        Wait(1.5f);
        Assert.False(blue.activeSelf);
    }

    [Fact]
    public void NoPauseAfterAWin()
    {
        StartMatch();
        PlayFiveRounds(true, false);
        controller.Pause();
        Assert.Equal(1, Time.timeScale);
        Assert.Null(GameObject.Find("Paused"));
    }

    [Fact]
    public void RateOpensTheStorePage()
    {
        StringWriter console = new StringWriter();
        TextWriter before = Console.Out;
        Console.SetOut(console);
        controller.ClickRateButton();
        // Console.Out is restored before the assert, so a failing assert still reports normally.
        Console.SetOut(before);
        Assert.Contains("play.google.com/store/apps/details?id=", console.ToString());
    }

    // Scale and position follow the screen's size against 800 by 480.
    [Theory]
    [InlineData(1600, 960, 2f)]
    [InlineData(800, 480, 1f)]
    public void CanvasScaleFitsItsObjectsToTheScreen(int width, int height, float ratio)
    {
        // The size must be set before Build and restored afterwards, so other tests see 800 by
        // 480.
        Screen.width = width;
        Screen.height = height;
        Scene.Build();
        Wait(1 / 60f);
        Screen.width = 800;
        Screen.height = 480;
        Transform button = GameObject.Find("Red Button").transform;
        Assert.Equal(ratio, button.localScale.x);
        Assert.Equal(ratio, button.localScale.y);
        // At ratio 2, the button is at (13, -9) and its scale is 2.
        Assert.Equal(6.5f * ratio, button.position.x);
        Assert.Equal(-4.5f * ratio, button.position.y);
    }

    [Fact]
    public void AnExplosionRemovesItselfAfterItsAliveTime()
    {
        StartMatch();
        Input.Press(KeyCode.K);
        Wait(1 / 60f);
        Physics2D.Trigger(GameObject.Find("Bullet 1"), blue);
        Wait(0.5f);
        Assert.NotNull(GameObject.Find("Explosion(Clone)"));
        Wait(0.6f);
        Assert.Null(GameObject.Find("Explosion(Clone)"));
    }

    [Fact]
    public void AdmobLoadsTheInterstitialAtStartAndCloseReleasesIt()
    {
        Admob admob = UnityEngine.Object.FindObjectsOfType<Admob>().Last();
        Assert.True(admob.interstitialVideo.IsLoaded());
        admob.CloseBanner();
        admob.Close();
        Assert.False(admob.interstitialVideo.IsLoaded());
    }

    // No script throws a sword, so it runs on the engine's frames alone.
    [Fact]
    public void ASwordTurnsTheWayItIsThrownBouncesOffWallsAndStopsFallingOnGround()
    {
        GameObject go = new GameObject("Sword");
        EdgeCollider2D edge = go.AddComponent<EdgeCollider2D>();
        Rigidbody2D rg = go.AddComponent<Rigidbody2D>();
        Sword sword = go.AddComponent<Sword>().Set("rg", rg).Set("edgeCollider", edge).Set("speedRotate", 360f);
        sword.Fire(new Vector2(-4, 6));
        // Thrown left at 360 degrees a second, it turns -36 degrees in 0.1 s: 0 becomes 324.
        Engine.Frame(0.1f);
        Assert.Equal(324, go.transform.eulerAngles.z, 2);
        Assert.True(edge.isTrigger);
        // The sword passes through as a trigger until it falls, and then its collider becomes
        // solid.
        Physics2D.Trigger(go, GameObject.Find("Left Wall"));
        rg.velocity = new Vector2(rg.velocity.x, -3);
        Engine.Frame(0.1f);
        Assert.False(edge.isTrigger);
        Physics2D.Collide(go, GameObject.Find("Right Wall"));
        Assert.Equal(-1, rg.velocity.x);
        Physics2D.Collide(go, GameObject.Find("Platform"));
        // Once grounded it stops turning, so it stays at 324 - 36 = 288.
        Engine.Frame(0.1f);
        Assert.Equal(0, rg.velocity.y);
        Assert.False(edge.isTrigger);
        Assert.Equal(288, go.transform.eulerAngles.z, 2);
        // Thrown right, it turns the other way: 288 + 36 = 324.
        sword.Fire(new Vector2(4, 6));
        Engine.Frame(0.1f);
        Assert.Equal(324, go.transform.eulerAngles.z, 2);
    }
}
