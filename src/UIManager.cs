/*
 * Drives the NGUI game screen. It wires buttons to OnButtonClick, switches the HUD between the
 * title state and the in-play state, shows the score, best score and coin count, and runs small
 * tweens. Start calls GlobalDefine.init and then Init, which resets the widgets and starts
 * GameScene. Update counts frames to time calls to AdHelper and to show or hide the free video
 * button. Coin changes arrive through the GamePreferences listener added in Awake, and pause
 * follows whichever of the game-over dialog or the reborn panel was toggled last.
 */
using UnityEngine;
using System.Collections;
public class UIManager : MonoBehaviour,OnButtonClickListener {
    //animations
    public GameObject winAnimation;

    public GameObject buttonMoreGame,buttonShare,buttonRate, buttonSound;
    UIButton buttonSoundBg;
    public GameObject buttonPreBottle,buttonNextBottle;
    public Animation scoreHigh;
    public UILabel scoreHighest, scoreCurrent;
    public UILabel textDiamond;
    public GameObject buttonFreeVideoCoin;
    public GameObject panelReborn;
    public GameObject buttonRebornYes,buttonRebornNo;
    public GameObject panelTutorial,tutorialHand,title;

    //script references
    UIRoot uiRoot;
    [HideInInspector] public bool gaming, pause;
    /// <summary>
    /// Default width in NGUI units, used until CalcNGUIWidthAndHeight replaces it during the first
    /// win animation.
    /// </summary>
    int nguiWidth = 480;
    bool nguiScreenSizeCalced;
    GameScene gameScene;
    public DialogGameOver dialogGameOver;

    /// <summary>
    /// Counts frames for the delayed host calls in Update. At the 60 fps target, 100 frames is
    /// about 1.7 seconds and 250 frames about 4.2 seconds.
    /// </summary>
    int frameCount;
    bool crossPromotePending = true;

    bool fakeLoadingShowing = true;
    
    //tutorial property
    float timeMoveStartDelay = 0.4f;
    /// <summary>
    /// The fade starts 0.2 s before the move ends, at 0.4 + 0.6 − 0.2 = 0.8 s, and lasts 0.3 s, so
    /// each tutorial loop takes 1.1 s.
    /// </summary>
    float timeMove = 0.6f;
    float timeFadeOut = 0.3f;

    //----------------------------------------------------
    void Awake() {
        Input.multiTouchEnabled = false;
        Application.targetFrameRate = 60;

        //for ease of referencing
        GamePreferences.Instance.coinAddListener += UpdateDiamond;
        uiRoot = GetComponent<UIRoot>();
        gameScene = GetComponent<GameScene>();

        GameHelper.InitButtonClickListener(buttonSound, ButtonId.Button_Sound_Mute, this);
        GameHelper.InitButtonClickListener(buttonMoreGame, ButtonId.Button_More_Game, this);
        GameHelper.InitButtonClickListener(buttonPreBottle, ButtonId.Button_Previous_Bottle, this);
        GameHelper.InitButtonClickListener(buttonNextBottle, ButtonId.Button_Next_Bottle, this);
        GameHelper.InitButtonClickListener(buttonRebornNo, ButtonId.Button_Retry, this);
        GameHelper.InitButtonClickListener(buttonRebornYes, ButtonId.Button_BuyLife, this);
        GameHelper.InitButtonClickListener(buttonFreeVideoCoin, ButtonId.Button_Get_Coins, this);
        GameHelper.InitButtonClickListener(buttonShare, ButtonId.Button_Share, this);
        GameHelper.InitButtonClickListener(buttonRate, ButtonId.Button_Rate, this);
        
        // UpdateMusicSound skips the sprite swap while this cached button is null.
        if(buttonSound != null) {
            buttonSoundBg = buttonSound.GetComponent<UIButton>();
        }
    }

    void Start() {
        GlobalDefine.init();
        Init();
    }
    void Update() {
        frameCount++;

        // The flag makes the host call to hide the loading screen happen only once, on the first
        // frame past 100.
        if(fakeLoadingShowing && frameCount > 100) {
            fakeLoadingShowing = false;
            AdHelper.HideFakeLoading();
        }

        // crossPromotePending clears only when the host reports the promo was shown, so after
        // frame 250 it is retried every frame while the title is up. The host call is skipped
        // until the other conditions hold.
        if(crossPromotePending && frameCount > 250 && (title != null && title.active) && AdHelper.ShowCrossPromote()) {
            crossPromotePending = false;
        }

        // The video button is hidden whenever no video is available. It is shown only while the
        // title or the reborn panel is active. Otherwise its state is left alone, so the hiding
        // done in ShowScoreOrButton holds during play.
        if (buttonFreeVideoCoin != null) {
            if (!AdHelper.isVideoAvailable) {
                if (buttonFreeVideoCoin.active) {
                    GameHelper.SetActive(buttonFreeVideoCoin, false);
                }
            } else if ((title != null && title.active) || (panelReborn != null && panelReborn.active)) {
                if (!buttonFreeVideoCoin.active) {
                    GameHelper.SetActive(buttonFreeVideoCoin, true);
                }
            }
        }

        // In Unity the Android back key arrives as Escape. Backspace is forwarded to the host the
        // same way.
        if (Input.GetKeyUp(KeyCode.Escape) || Input.GetKeyUp(KeyCode.Backspace)) {
            AdHelper.BackKeyPressed();
        }
    }

    //call in Start()---------------------------------------
    public void Init() {
        //init SFX
        UpdateMusicSound(GamePreferences.Instance.IsMusicOn, GamePreferences.Instance.IsSoundOn);

        GameHelper.SetActive(winAnimation, false);
        GameHelper.SetActive(panelReborn, false);
        GameHelper.SetActive(textDiamond, false);

        // Init starts in the title state. ShowDialog also sets pause to false here, before pause
        // is set again below.
        ShowScoreOrButton(false);
        UpdateDiamond(0, false);
        ShowChooseBottle(false);
        ShowDialog(DialogId.DialogGameOver, false);

        AdHelper.HideBannerAds();

        gameScene.StartGame();
        gaming = true;
        pause = false;
    }

    /// <summary>
    /// True shows only the current score. False shows the best score, the menu buttons and the
    /// title. The video button is hidden on true but not shown again on false; Update shows it
    /// again when a video is available.
    /// </summary>
    public void ShowScoreOrButton(bool scoreVisible) {
        GameHelper.SetActive(scoreCurrent, scoreVisible);
        GameHelper.SetActive(scoreHighest, !scoreVisible);
        GameHelper.SetActive(buttonSound, !scoreVisible);
        GameHelper.SetActive(buttonMoreGame, !scoreVisible);
        GameHelper.SetActive(buttonShare, !scoreVisible);
        GameHelper.SetActive(buttonRate, !scoreVisible);
        GameHelper.SetActive(title, !scoreVisible);

        if (scoreVisible) {
            GameHelper.SetActive(buttonFreeVideoCoin, false);
        }
    }

    public void ShowDialog(int dialogId, bool visible) {
        if(dialogId == DialogId.DialogGameOver) {
            GameHelper.SetActive(dialogGameOver, visible);
            pause = visible;
        }
    }

    public void ShowChooseBottle(bool visible) {
        GameHelper.SetActive(buttonPreBottle, visible);
        GameHelper.SetActive(buttonNextBottle, visible);
    }

    public void ShowRebornPanel(bool visible) {
        GameHelper.SetActive(panelReborn, visible);
        pause = visible;
    }

    public void UpdateDiamond(int coinCount, bool animate) {
        if (textDiamond == null) {
            return;
        }

        // The label is rebuilt from the stored coin balance, not from the coinCount argument.
        textDiamond.text = "# x " + GamePreferences.Instance.GetMoney(MoneyType.COIN);
    }

    public void UpdateScore(int score, bool playAnimation) {
        if(scoreCurrent != null) {
            scoreCurrent.text = "" + score;

            if (playAnimation) {
                StartCoroutine(_PlayScaleAnimation(scoreCurrent.gameObject, 1.2f));
            }
        }

        int highestScore = GamePreferences.Instance.Score;
        // For example, with a stored best of 12 a score of 15 stores 15 and loops the rotate
        // animation ping-pong. A later score of 16 leaves it playing, and a score of 15 or lower
        // stops it and resets the rotation.
        if (score > highestScore) {
            highestScore = score;
            GamePreferences.Instance.Score = score;

            if(scoreHigh != null && ! scoreHigh.isPlaying) {
                scoreHigh["rotate"].wrapMode = WrapMode.PingPong;
                scoreHigh.Play("rotate");
            }
        } else if(scoreHigh != null) {
            scoreHigh.Stop();
            scoreHigh.transform.localEulerAngles = Vector3.zero;
        }

        if(scoreHighest != null) {
            scoreHighest.text = "Best: " + highestScore;
        }
    }

    public void UpdateMusicSound(bool musicOn, bool soundOn) {
        GamePreferences.Instance.IsMusicOn = musicOn;
        GamePreferences.Instance.IsSoundOn = soundOn;

        // All four button states get the same sprite, so the button keeps its sound on or off
        // image while pressed or hovered.
        if(buttonSoundBg != null) {
            string spriteName = soundOn ? "BT_soundon" : "BT_soundoff";
            buttonSoundBg.normalSprite = spriteName;
            buttonSoundBg.disabledSprite = spriteName;
            buttonSoundBg.pressedSprite = spriteName;
            buttonSoundBg.hoverSprite = spriteName;
        }
    }

    //callback for button
    public void OnButtonClick(string buttonName, int buttonId) {
        SoundManager.Instance.PlaySound(SoundIds.SOUND_BUTTON);

        switch (buttonId) {
            case ButtonId.Button_Music_Mute:
                UpdateMusicSound(!GamePreferences.Instance.IsMusicOn, GamePreferences.Instance.IsSoundOn);
                break;
            case ButtonId.Button_Sound_Mute:
                UpdateMusicSound(GamePreferences.Instance.IsMusicOn, !GamePreferences.Instance.IsSoundOn);
                break;
            case ButtonId.Button_Share:
                AdHelper.ShareImage();
                break;
            case ButtonId.Button_Rate:
                AdHelper.Rating();
                break;
            case ButtonId.Button_Get_Coins:
                AdHelper.ShowRewardVideo();
                break;
            case ButtonId.Button_BuyLife:
                // Reborn costs 5 coins. With fewer coins, only the coin label pulses up to 1.4
                // scale and the panel stays open.
                if (GamePreferences.Instance.GetMoney(MoneyType.COIN) < 5) {
                    StartCoroutine(_PlayScaleAnimation(textDiamond.gameObject, 1.4f));
                } else {
                    GamePreferences.Instance.SaveMoney(MoneyType.COIN, -5);
                    ShowRebornPanel(false);
                    GameHelper.SetActive(buttonFreeVideoCoin, false);
                    // The run continues by resetting the bottle at gameScene.bottleFlipPos instead
                    // of calling StartGame.
                    gameScene.ResetBottle(gameScene.bottleFlipPos);
                }
                break;
            case ButtonId.Button_Retry:
                ShowRebornPanel(false);
                ShowScoreOrButton(false);//hide score just to be refresh
                gameScene.StartGame();
                break;
            case ButtonId.Button_More_Game:
                GamePreferences.Instance.IsMoreGameClicked = true;
                AdHelper.ShowMoreGames();
                break;
        }
    }

    public void ShowTutorial(bool visible) {
        GameHelper.SetActive(panelTutorial, visible);
        if (visible) {
            PlayTutorialAnimation();
        } else {
            // Only hiding writes the preference; showing the tutorial leaves IsTutorialOn
            // unchanged.
            GamePreferences.Instance.IsTutorialOn = false;
        }
    }

    //animation
    public void PlayWinAnimation() {
        if (winAnimation == null) {
            return;
        }
        StartCoroutine(_PlayWinAnimation());
    }

    IEnumerator _PlayWinAnimation() {
        //calc ngui screen width
        if (! nguiScreenSizeCalced) {
            // The width is computed once, on the first win animation, and reused for every later
            // one.
            nguiScreenSizeCalced = true;
            CalcNGUIWidthAndHeight();
        }

        // Off-screen x is half the NGUI width plus a 70 unit margin, using integer halving. With
        // the default width of 480, offScreenX is 310, so the banner enters from -310, stops at 0
        // and leaves to +310.
        float offScreenX = nguiWidth / 2 + 70;
        winAnimation.transform.localPosition = new Vector3(-offScreenX, 100, 0);

        GameHelper.SetActive(winAnimation, true);

        TweenPosition animation = TweenPosition.Begin(winAnimation, 0.3f, new Vector3(0, 100, 0));
        animation.usingAnimationCurve = false;
        animation.method = UITweener.Method.BackOut;
        animation.xFactor = 1;

        // Waiting twice the 0.3 s entry time holds the banner at the centre for about 0.3 s before
        // it slides out in 0.2 s.
        yield return new WaitForSeconds(0.3f * 2);

        animation = TweenPosition.Begin(winAnimation, 0.2f, new Vector3(offScreenX, 100, 0));
        animation.usingAnimationCurve = false;
        animation.method = UITweener.Method.BackIn;
        animation.xFactor = 1;
    }

    /// <summary>
    /// The object grows to finalScale over 0.2 s and then shrinks back to 1, for example to 1.2 for
    /// the score label.
    /// </summary>
    IEnumerator _PlayScaleAnimation(GameObject go, float finalScale) {
        TweenScale animation = TweenScale.Begin(go, 0.2f, new Vector3(finalScale, finalScale, 1));
        animation.usingAnimationCurve = false;
        animation.method = UITweener.Method.Linear;
        animation.xFactor = 1;

        yield return new WaitForSeconds(0.2f);

        animation = TweenScale.Begin(go, 0.2f, new Vector3(1, 1, 1));
        animation.usingAnimationCurve = false;
        animation.method = UITweener.Method.Linear;
        animation.xFactor = 1;
    }

    void PlayTutorialAnimation() {
        // Each finished fade calls back through TutorialOnFinished, so the animation repeats until
        // this check fails.
        if (tutorialHand == null || !tutorialHand.active) {
            return;
        }

        // The hand rises 160 units, from y −150 to y 10. Alpha is set back to 1 below because the
        // previous loop's fade left it at 0.
        tutorialHand.transform.localPosition = new Vector3(130, -150, 0);

        TweenPosition animation = TweenPosition.Begin(tutorialHand, timeMove, new Vector3(130, 10, 0));
        animation.usingAnimationCurve = false;
        animation.delay = timeMoveStartDelay;
        animation.method = UITweener.Method.BackOut;
        animation.xFactor = 1;

        tutorialHand.GetComponent<UISprite>().alpha = 1;

        TweenAlpha fadeAnimation = TweenAlpha.Begin(tutorialHand, timeFadeOut, 0);
        fadeAnimation.usingAnimationCurve = false;
        fadeAnimation.delay = timeMove + timeMoveStartDelay - 0.2f;
        fadeAnimation.method = UITweener.Method.Linear;
        fadeAnimation.xFactor = 1;

        EventDelegate.Add(fadeAnimation.onFinished, delegate () {
            TutorialOnFinished();
        });
    }

    public void TutorialOnFinished() {
        PlayTutorialAnimation();
    }

    void CalcNGUIWidthAndHeight() {
        if (uiRoot == null) {
            return;
        }
        // For example, with activeHeight 640 on a 720x1280 screen, scale is 0.5 and nguiWidth
        // becomes 360, which gives an off-screen x of 250.
        float scale = (float)uiRoot.activeHeight / Screen.height;
        nguiWidth = Mathf.CeilToInt(Screen.width * scale);
    }
}
