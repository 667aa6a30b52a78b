/*
 * Plays whole rounds through the scene that Scene.Build makes for each test, driving it with Drag,
 * Click, Host.Key and Host.Frames. Each test then reads the UI objects, the game's fields,
 * GamePreferences and the log of calls in AndroidJavaObject.calls. The constructor builds one
 * scene per test on top of SceneTest's empty host and data folder. The flick tests hold the tuning
 * together: a (0, 600) drag lands on the platform, a (600, 600) drag misses, and 60 or 90 frames
 * give the bottle time to settle.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests : SceneTest
{
    readonly Scene scene;

    public GameTests()
    {
        scene = Scene.Build();
    }

    /// <summary>
    /// Reads the game's current plane each time it is used, so it follows a new plane once one is
    /// generated.
    /// </summary>
    Transform Plane { get { return scene.game.planeCurrent.transform; } }

    [Fact]
    public void StartShowsTitleTutorialAndTheFirstPlatform()
    {
        Assert.All(new[] { scene.ui.title, scene.ui.panelTutorial, scene.ui.buttonSound, scene.ui.buttonShare }, go => Assert.True(go.activeInHierarchy));
        Assert.Equal("0", scene.ui.scoreCurrent.text);
        Assert.Equal("Best: 0", scene.ui.scoreHighest.text);
        Assert.Equal(0, Plane.position.x);
        Assert.Equal(3, Plane.localScale.x);
        // The position is compared as its two-decimal string, so small float noise still matches.
        Assert.Equal("(0.00, 0.00, -2.00)", scene.game.bottleCurrent.position.ToString());
        Assert.Contains("internalShowAdmob()", AndroidJavaObject.calls);
    }

    [Fact]
    public void FlickLandsOnThePlatformScoresAndKeepsTheBest()
    {
        Rigidbody first = scene.game.bottleCurrent;
        scene.Drag(0, 600);
        Assert.True(Played(SoundIds.SOUND_GO));
        Assert.True(scene.ui.scoreCurrent.gameObject.activeInHierarchy);
        Assert.False(scene.ui.panelTutorial.activeInHierarchy);

        Host.Frames(60);
        int score = scene.game.score;
        // Either score is allowed because physics rotation may leave the bottle upright (2) or
        // tilted (1), as the next test shows.
        Assert.InRange(score, 1, 2);
        Assert.True(Played(SoundIds.SOUND_BOARD3));
        Assert.Equal(score.ToString(), scene.ui.scoreCurrent.text);
        Assert.True(scene.ui.winAnimation.activeSelf && scene.ui.winAnimation.transform.localPosition.x > -310);
        // The first platform is 3 wide, so the next one is expected to be narrower.
        Assert.InRange(Plane.localScale.x, 1, 2.99f);
        // A landed bottle is replaced by a new one that waits kinematic for the next flick.
        Assert.NotSame(first, scene.game.bottleCurrent);
        Assert.True(scene.game.bottleCurrent.isKinematic);
        Assert.Equal(score, GamePreferences.Instance.Score);

        // Clearing the host but keeping this test's data path rebuilds the scene from the saved
        // prefs, so the best score must survive.
        Host.Clear();
        Host.SetDataPath(dataPath);
        Assert.Equal("Best: " + score, Scene.Build().ui.scoreHighest.text);
    }

    [Fact]
    public void UprightLandingScoresTwoAndTiltedOne()
    {
        // With physics rotation off the bottle stays upright and scores 2; with it on it tilts and
        // scores 1, and StartGame brings the score back to 0 first.
        scene.game.isUsePhysicsRotate = false;
        scene.Drag(0, 600);
        Host.Frames(60);
        Assert.Equal(2, scene.game.score);
        Assert.True(Played(SoundIds.SOUND_SCOREX));

        scene.game.isUsePhysicsRotate = true;
        scene.game.StartGame();
        scene.Drag(0, 600);
        Host.Frames(60);
        Assert.Equal(1, scene.game.score);
        Assert.True(Played(SoundIds.SOUND_SCORE));
    }

    [Fact]
    public void MissRestartsTheRoundWithNewColoursAndEveryFourthRoundAnInterstitial()
    {
        // The loop starts at 2 because the constructor's build is the first round, so the
        // interstitial is expected only on the fourth round and not before.
        for (int round = 2; round <= 4; round++)
        {
            int colour = scene.game.backgroundColorIndex;
            scene.Drag(600, 600);
            Host.Frames(90);
            Assert.True(Played(SoundIds.SOUND_FAIL));
            Assert.True(scene.ui.title.activeInHierarchy);
            Assert.Equal("(0.00, 0.00, -2.00)", scene.game.bottleCurrent.position.ToString());
            Assert.NotEqual(colour, scene.game.backgroundColorIndex);
            // Calls accumulate, so once the interstitial is logged it would stay; rounds 2 and 3
            // therefore must not have logged it.
            Assert.Equal(round == 4, AndroidJavaObject.calls.Contains("interShowAdmobIntertitial()"));
        }

        scene.game.StartGame();
        var background = scene.background.GetComponent<ColorChangableBackground>();
        // After StartGame the background's two colours are expected to come from colorA and colorB
        // at the current index.
        Assert.Equal(scene.game.colorA[scene.game.backgroundColorIndex], background.colorChangeA.color);
        Assert.Equal(scene.game.colorB[scene.game.backgroundColorIndex], background.colorChangeB.color);
    }

    [Fact]
    public void SoundButtonSwapsTheSpritesAndSilencesTheGame()
    {
        UIButton button = scene.ui.buttonSound.GetComponent<UIButton>();
        Assert.Equal("BT_soundon", button.normalSprite);
        scene.Click("Button_Sound_Mute");
        Assert.False(GamePreferences.Instance.IsSoundOn);
        // All four sprite states are swapped, so hovering or pressing the button cannot bring back
        // the sound-on icon.
        Assert.All(new[] { button.normalSprite, button.hoverSprite, button.pressedSprite, button.disabledSprite }, s => Assert.Equal("BT_soundoff", s));
        scene.Drag(0, 600);
        Assert.False(Played(SoundIds.SOUND_GO));
    }

    [Fact]
    public void ShareWritesAPngAndSharesItWithTheBestScore()
    {
        GamePreferences.Instance.Score = 7;
        scene.Click("Button_Share");
        string call = AndroidJavaObject.calls.Last();
        Assert.StartsWith("shareImage(", call);
        Assert.EndsWith(", an amazing game, 7)", call);
        // "shareImage(" is 11 characters, so the path runs from there to the first comma: for
        // "shareImage(/tmp/x.png, an amazing game, 7)" this gives Substring(11, 10) =
        // "/tmp/x.png".
        byte[] png = File.ReadAllBytes(call.Substring(11, call.IndexOf(',') - 11));
        // These are the first four bytes of the PNG file signature.
        Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, png.Take(4));
    }

    [Fact]
    public void RateMoreGamesAndTheVideoWhileOneIsReadyCallTheActivity()
    {
        // With no video ready, clicking the coin button reports false.
        Assert.False(scene.Click("Button_Get_Coins"));
        AdHelper.isVideoAvailable = true;
        // A frame passes so the UI picks up the new video flag before the click.
        Host.Frame();
        // Counting the calls first lets the check see only the calls these three clicks add.
        int before = AndroidJavaObject.calls.Count;
        Assert.True(scene.Click("Button_Get_Coins") && scene.Click("Button_Rate") && scene.Click("Button_More_Game"));
        Assert.Equal(new[] { "interShowRewardedVideo()", "internalRating()", "internalMoreGames()" }, AndroidJavaObject.calls.Skip(before));
        Assert.True(GamePreferences.Instance.IsMoreGameClicked);

        AdHelper.isVideoAvailable = false;
        Host.Frame();
        Assert.False(scene.ui.buttonFreeVideoCoin.activeSelf);
    }

    [Fact]
    public void ReviveNeedsFiveCoinsAndRetryStartsANewRound()
    {
        scene.ui.ShowRebornPanel(true);
        scene.Click("Button_BuyLife");
        // Zero coins cannot pay for a revive: the coins stay at 0, the coin text scales up to flag
        // this, and the panel stays open.
        Assert.Equal(0, GamePreferences.Instance.GetMoney(MoneyType.COIN));
        Assert.Equal("(1.40, 1.40, 1.00)", scene.ui.textDiamond.GetComponent<TweenScale>().to.ToString());
        Assert.True(scene.ui.panelReborn.activeSelf);

        GamePreferences.Instance.SaveMoney(MoneyType.COIN, 7);
        scene.game.bottleFlipPos = new Vector3(1, 2, 0);
        scene.Click("Button_BuyLife");
        // Seven coins less the five-coin revive leaves 2.
        Assert.Equal("# x 2", scene.ui.textDiamond.text);
        Assert.False(scene.ui.panelReborn.activeSelf);
        // A revive puts the bottle back at bottleFlipPos instead of the start position.
        Assert.Equal("(1.00, 2.00, 0.00)", scene.game.bottleCurrent.position.ToString());

        scene.ui.ShowRebornPanel(true);
        scene.Click("Button_Retry");
        Assert.False(scene.ui.panelReborn.activeSelf);
        Assert.True(scene.ui.title.activeInHierarchy);
        Assert.Equal("(0.00, 0.00, -2.00)", scene.game.bottleCurrent.position.ToString());
    }

    [Fact]
    public void TutorialLoopsLoadingScreenHidesAndKeysAndPromotionReachTheActivity()
    {
        UISprite hand = scene.ui.tutorialHand.GetComponent<UISprite>();
        Host.Frames(59);
        // After 59 frames the tutorial hand is expected part-faded; by frame 69 it is fully opaque
        // at its start height of -150.
        Assert.InRange(hand.alpha, 0.2f, 0.5f);
        Host.Frames(10);
        Assert.Equal(1, hand.alpha);
        Assert.Equal(-150, hand.transform.localPosition.y);
        Assert.DoesNotContain("internalHideFakeLoading()", AndroidJavaObject.calls);

        Host.Frames(31);
        // By frame 100 the fake loading screen is hidden, and it is hidden only once.
        Assert.Single(AndroidJavaObject.calls, "internalHideFakeLoading()");
        Host.Key(KeyCode.Escape);
        Assert.Contains("BackKeyPressed()", AndroidJavaObject.calls);
        Host.Frames(150);
        Assert.Contains("internalCrossPromote()", AndroidJavaObject.calls);
    }

    [Fact]
    public void DebugKeysWorkOnADesktopPlayerOnly()
    {
        float cameraY = Camera.main.transform.position.y;
        // SceneTest starts on Android, where the debug keys are expected to do nothing.
        Host.Key(KeyCode.C);
        Assert.Equal(cameraY, Camera.main.transform.position.y);

        Host.SetPlatform(RuntimePlatform.WindowsPlayer);
        Host.Key(KeyCode.C);
        // On a desktop player, C raises the camera by 0.1, compared to 3 decimals.
        Assert.Equal(cameraY + 0.1f, Camera.main.transform.position.y, 3);
        Host.Key(KeyCode.A);
        Assert.True(scene.ui.winAnimation.activeSelf);
        Host.Key(KeyCode.X);
        Assert.True(Played(SoundIds.SOUND_GO));
        Host.Key(KeyCode.S);
        Assert.Equal(0.1f, Time.timeScale);
    }

    [Fact]
    public void GeneratePlaneLengthFollowsTheScoreBandInsideTheWidthBesideTheLastPlane()
    {
        GamePreferences.Instance.IsTutorialOn = false;
        foreach (var band in new[] { (score: 5, longest: 3f), (score: 15, longest: 2.5f), (score: 25, longest: 2f) })
        {
            for (int i = 0; i < 10; i++)
            {
                // Edges come from centre and width: a plane centred at 0 with scale 3 spans -1.5
                // to 1.5.
                float lastLeft = Plane.position.x - Plane.localScale.x / 2, lastRight = lastLeft + Plane.localScale.x;
                scene.game.score = band.score;
                scene.game.GeneratePlane();
                // Frames pass before the new plane's position and scale are read.
                Host.Frames(15);
                float left = Plane.position.x - Plane.localScale.x / 2, right = left + Plane.localScale.x;
                // The longest allowed length shrinks with the score band: 3 at score 5, 2.5 at 15
                // and 2 at 25.
                Assert.InRange(Plane.localScale.x, 0.1f, band.longest);
                Assert.True(left >= -3.601f && right <= 3.601f);
                // The new plane must lie wholly left or wholly right of the last one; the 0.001
                // allows touching edges.
                Assert.True(right <= lastLeft + 0.001f || left >= lastRight - 0.001f);
            }
        }
    }

    [Fact]
    public void BackgroundColourNeverRepeatsTwiceInARow()
    {
        int last = scene.game.backgroundColorIndex;
        for (int i = 0; i < 50; i++)
        {
            // Fifty draws in a row must each differ from the colour index just before.
            scene.game.RandomColorIndex();
            Assert.NotEqual(last, scene.game.backgroundColorIndex);
            last = scene.game.backgroundColorIndex;
        }
    }
}
