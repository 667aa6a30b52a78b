/*
 * Runs the bottle-flip loop. A press on the background starts sampling drag velocities, and the
 * release averages them and launches the current bottle with a computed upward speed and spin.
 * FixedUpdate then watches the flight until the bottle either comes to rest, which scores and
 * spawns the next plane and bottle, or drops below y -12, which restarts through StartGame.
 * Bottles come from an ObjectPooling component, and Awake fills a four-slot Platform array, though
 * at most one platform is in use at a time and it is rescaled and slid to each new spot. Throws
 * are ignored until GeneratePlane has set planeCurrent and newPlaneCreated, which happens in
 * StartGame or after a scored landing.
 */
using UnityEngine;
public class GameScene : Singleton<GameScene>
{

    /// <summary>
    /// Y scale given to every plane GeneratePlane builds.
    /// </summary>
    private const float PLANE_HEIGHT = 0.3f;
    private const float PLANE_Z = 4;
    /// <summary>
    /// Largest plane x scale in world units; GeneratePlane derives its random length ranges from it
    /// and uses it outright for the first plane of a game or while the tutorial is on.
    /// </summary>
    private const int MAX_PLANE_LENGTH_COUNT = 3;

    /// <summary>
    /// Number of Platform objects Awake creates; every plane loop walks exactly this many slots.
    /// </summary>
    private const int PLANE_POOL_LENGTH = 4;

    // game scene
    private float height;
    /// <summary>
    /// Half of this is the x edge that plane placement stays within; it is 7.2 unless Start
    /// recomputes it from the orthographic camera in FIXED_HEIGHT mode.
    /// </summary>
    private static float width = 7.2f;
    /// <summary>
    /// Counts StartGame calls; every fourth one shows an interstitial ad.
    /// </summary>
    private int gameTimes = 0;

    public FastBlur[] cameraBlurEffect;

    public GameObject planePrefab;

    public GameObject sceneBackGround;

    // game objects
    public ObjectPooling bottleList;
    public Rigidbody bottleCurrent;
    /// <summary>
    /// BoxCollider of platformCurrent; it is the landing target, and FixedUpdate switches its
    /// isTrigger during a flight.
    /// </summary>
    public Collider planeCurrent;
    Platform platformCurrent;

    // physics & timing settings
    private bool holdingBottle = false;
    /// <summary>
    /// True from a launch until FixedUpdate sees the bottle stop or fall below y -12; FlickBottle
    /// refuses a new throw while it is set.
    /// </summary>
    private bool bottleFlying = false;
    /// <summary>
    /// Set on the first contact with the current plane; it stops the time-driven rotation in Update
    /// and blocks repeat collision sounds.
    /// </summary>
    private bool bottleColPlane = false;
    /// <summary>
    /// Set by FlickBottle when the launch apex clears the plane with margin; it picks the trigger
    /// rule in FixedUpdate and the rotation mode.
    /// </summary>
    private bool powerEnough = false;

	// tricky control
	public bool isUsePhysicsRotate = true;
	public bool isBackgroundSlower = true;
	
    // game data
    public int score;

    /// <summary>
    /// Captured in Awake; StartGame restores the camera to it and every plane is placed at its y.
    /// </summary>
    private Vector3 cameraOriginalPos;
    public Vector3 bottleFlipPos;

    UIManager uiManager;
	
	/// <summary>
	/// colorA and colorB share one index; RandomColorIndex draws from colorA.Length, so colorB
	/// needs at least as many entries.
	/// </summary>
	public Color[] colorA;
	public Color[] colorB;
	public int backgroundColorIndex = 0;
	/// <summary>
	/// Starts at -1 so the first pick can never count as a repeat.
	/// </summary>
	int backgroundColorIndexLast = -1;
	
	/// <summary>
	/// Off-screen spot where the pooled planes are instantiated.
	/// </summary>
	Vector3 stackPosition = new Vector3(-9999, -9999, -9999);
	/// <summary>
	/// Bottle from the previous landing, left standing on its plane; GeneratePlane wakes its
	/// rigidbody when the plane moves.
	/// </summary>
	Rigidbody bottleLast;
	bool isTutorialShowed = false;
	
    // timing mgk based on quad-scaling
    private bool newPlaneCreated = false;
    /// <summary>
    /// Size and centre of the last plane; GeneratePlane puts the next plane in the free gap left or
    /// right of it, and StartGame resets both to 0.
    /// </summary>
    private float lastPlaneWidth = 0;
    private float lastPlaneX = 0;
    private float timeFlipStart;	// timing start for any motion
    private float timeTotal;	// time estimated

    private float bottleAngleStartZ;	// calculate target angle z to rotate this frame
    private float bottleAngleStartY;	// calculate target angle y to rotate this frame
    private float bottleAngleTargetY;	// calculate target angle y to rotate finally

	
	/// <summary>
	/// Filled once in Awake; a slot is free while its isUsing is false.
	/// </summary>
	Platform[] planePooling = new Platform[PLANE_POOL_LENGTH];
    // mgk based dragging
    Vector2[] dragVel = new Vector2[5];
    /// <summary>
    /// Next write slot of the five-entry ring buffer; dragVelCount caps at 5, so a release averages
    /// at most the last five samples.
    /// </summary>
    int dragVelTop = 0;
    int dragVelCount = 0;
    float timeStamp;

    // Use this for initialization
    protected override void Awake()
    {
        base.Awake();

        // bind objects
        bottleList = GetComponent<ObjectPooling>();
        uiManager = GetComponent<UIManager>();

        // One touch stream keeps a single drag feeding the velocity buffer.
        Input.multiTouchEnabled = false;

        // register UIEventListener
        UIEventListener.Get(sceneBackGround).onDrag = OnDrag;
        UIEventListener.Get(sceneBackGround).onPress = OnPress;
 		
        // remember some postions
        cameraOriginalPos = Camera.main.transform.position;
		
        // init stack planes
        for (int i = 0; i < PLANE_POOL_LENGTH; i++)
        {
            // Each plane starts inactive and free, so GetNextAvailiablePlaneInstance can hand it
            // out.
            GameObject go = (GameObject)Instantiate(planePrefab, stackPosition, Quaternion.identity);
            go.name = planePrefab.name + i;
            Platform plane = go.GetComponent<Platform>();
            GameHelper.SetActive(plane, false);
            planePooling[i] = plane;
            planePooling[i].isUsing = false;
        }

        score = 0;

        bottleCurrent = null;
		
        // Blur stays on until StartGame switches it off.
        EnableBlurEffect(true);
    }

    void Start()
    {
        // constant experimental values
        GlobalDefine.init();
        // Multiplying by 1f forces float division of the integer screen size.
        float screenAspect = 1f * Screen.width / Screen.height;

        // if camera is not setup in FIXED_HEIGHT mode, it will not fit the screen in different devices
        if (!Var.FIXED_HEIGHT)
        {
            // assume width is 7.2f here
            height = width / (2 * screenAspect) * 2f;
            // A visible height of at least 11.9 units gets the larger speed cap; for example,
            // width 7.2 on a 9:16 screen (aspect 0.5625) gives height 12.8, so VY_MAX is 27.7.
            if (height >= 11.9f)
                Var.VY_MAX = 27.7f;
            else
                Var.VY_MAX = 26.85f;
        }
        else
        {
            float orthSize = Camera.main.orthographicSize;
            // The width follows the orthographic size: size 6.4 at aspect 0.5625 gives width 7.2
            // and height 12.8.
            width = orthSize * 2 * screenAspect;
            height = orthSize * 2;
            if (height >= 11.9f)
                Var.VY_MAX = 27.7f;
            else
                Var.VY_MAX = 26.85f;
        }

        // Small phones get their own drag-to-speed divisors for FlickBottle.
        if (GlobalDefine.IsSmallPhone())
        {
            Var.XX_ADJUST = 400;
            Var.YY_ADJUST = 1000;
        }

        // create busket, and DRAG!!!
        GenerateBottle(true);
    }

    /// <summary>
    /// Takes the next pooled bottle and parks it kinematic at (0,0,-2); with disableAll, every
    /// pooled bottle is disabled first and none is kept as bottleLast.
    /// </summary>
    void GenerateBottle(bool disableAll)
    {
        if (disableAll)
        {
            bottleList.DisableAll();
            bottleCurrent = null;
        }

        if (bottleCurrent != null)
            bottleLast = bottleCurrent;

		SelfDisable bottle = bottleList.GetNextAvailiableInstance();
		bottleCurrent = bottle.GetComponent<Rigidbody>();
        ResetBottle(new Vector3(0, 0, -2f));
    }

    // Update is called once per frame
    void Update()
    {	
		// Desktop-only test keys: C raises the camera, X throws a fixed flick, S slows time to 0.1
		// and A plays the win animation.
		if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.OSXPlayer)
		{
	        if (Input.GetKey(KeyCode.C))
	        {
	            Vector3 p = Camera.main.transform.position;
	            Camera.main.transform.position = new Vector3(p.x, p.y + 0.1f, p.z);
	        }
			
	        if (Input.GetKeyUp(KeyCode.X))
	        {	
	            FlickBottle(new Vector2(0.1f, 0.2f));
	        }

	        if (Input.GetKeyUp(KeyCode.S))
	        {	
	            Time.timeScale = 0.1f;
	        }
			
	        if (Input.GetKeyUp(KeyCode.A))
	        {	
				uiManager.PlayWinAnimation();
	        }
		}

        // tricky control: rotate the bottle by elapsed time each frame instead of by physics
        if (powerEnough && !isUsePhysicsRotate && !bottleColPlane)
        {
            // Real time ignores Time.timeScale, so this fraction of timeTotal runs from 0 at
            // launch to 1 at timeTotal.
            float lerpValue = Mathf.Clamp01((Time.realtimeSinceStartup - timeFlipStart) / timeTotal);

            // X makes one full turn over timeTotal, Y eases to its target and Z holds; with
            // timeTotal 1.2 s and 0.6 s elapsed, lerpValue is 0.5 and x is 180.
            bottleCurrent.transform.localEulerAngles = new Vector3(
                360 * lerpValue,
                Mathf.Lerp(bottleAngleStartY, bottleAngleTargetY, lerpValue),
                bottleAngleStartZ);
        }
    }

    void FixedUpdate()
    {
        if (!bottleFlying)
            return;

        // With enough power the plane stays a trigger while the bottle rises faster than 2, so the
        // bottle passes up through it and it turns solid near the apex; without enough power the
        // bottle falls through.
        if (planeCurrent != null)
        {
            if (powerEnough)
            {
                // is enough verticle impulse,our flip momentum is well controlled. you can't throw target to the end.
                planeCurrent.isTrigger = (bottleCurrent.velocity.y > 2f);
            }
            else
            {
                planeCurrent.isTrigger = true;
            }
        }

        // A speed under 0.001 counts as at rest and scores the throw.
        if (bottleCurrent.velocity.magnitude < 0.001f)
        {
            bottleFlying = false;
            newPlaneCreated = false;

            // get extra score if bottle is nearly up straight
			float	bottleUpAngle = Vector3.Angle(bottleCurrent.transform.up, Vector3.up);
            // An angle under one degree from vertical scores 2, any other resting angle scores 1.
            if (Mathf.Abs(bottleUpAngle) < 1)
            {
                score += 2;
                Singleton<SoundManager>.Instance.PlaySound(SoundIds.SOUND_SCOREX);
            }
            else
            {
                score++;
                Singleton<SoundManager>.Instance.PlaySound(SoundIds.SOUND_SCORE);
            }

            // GeneratePlane runs first, so the bottle it wakes is the one before the bottle that
            // just landed; GenerateBottle then moves the landed bottle into bottleLast.
            GeneratePlane();
            GenerateBottle(false);
			
            uiManager.PlayWinAnimation();
            uiManager.UpdateScore(score, true);
        }
        else if (bottleCurrent.transform.position.y < -12)
        {
            bottleFlying = false;
            Singleton<SoundManager>.Instance.PlaySound(SoundIds.SOUND_FAIL);
            uiManager.ShowScoreOrButton(false);
            StartGame();
        }
    }

    /// <summary>
    /// Frees every pooled plane and drops the scene references without touching score.
    /// </summary>
    public void ClearAll()
    {
        for (int i = 0; i < PLANE_POOL_LENGTH; i++)
        {
            planePooling[i].Disable();
        }

        planeCurrent = null;
        platformCurrent = null;
        bottleCurrent = null;
		bottleLast = null;
    }
	
	/// <summary>
	/// A repeat of the last index steps to the next one: with 4 colours, last 3 and a draw of 3,
	/// the result is 0; with a single colour it stays 0.
	/// </summary>
	public void RandomColorIndex()
	{
		backgroundColorIndex = Random.Range(0, colorA.Length);
		if (backgroundColorIndex == backgroundColorIndexLast)
		{
			backgroundColorIndex = (backgroundColorIndex + 1) % colorA.Length;
		}
		backgroundColorIndexLast = backgroundColorIndex;
	}
	
    public void StartGame()
    {
		AdHelper.ShowBannerAds();
		
		RandomColorIndex();
		// The chosen pair becomes the start colours of the background's two colour animators.
		ColorChangableBackground background = sceneBackGround.GetComponent<ColorChangableBackground>();
		// Only the start colours are set here; Init then snaps them and finds where their cycle
		// begins.
		background.colorChangeA.color = colorA[backgroundColorIndex];
		background.colorChangeB.color = colorB[backgroundColorIndex];
		background.colorChangeA.Init();
		background.colorChangeB.Init();
		
		// recover camera pos
		Camera.main.transform.position = cameraOriginalPos;

        // clear last game scene
        for (int i = 0; i < PLANE_POOL_LENGTH; i++)
        {
            planePooling[i].Disable();
        }

        planeCurrent = null;
        platformCurrent = null;
        // Blur from Awake is switched off once play begins.
        EnableBlurEffect(false);

        // All bottles are disabled and a fresh one is spawned, so bottleLast is also cleared.
        GenerateBottle(true);

        lastPlaneX = lastPlaneWidth = 0;
        gameTimes++;

        if (gameTimes % 4 == 0)
        {
			AdHelper.ShowInstitialAds();
        }

		// reset UI status
        uiManager.pause = false;
        score = 0;
		
        // With score 0 this first plane is always full length and centred at x 0.
        GeneratePlane();

        uiManager.UpdateScore(score, false);
        // The tutorial shows only on the first StartGame of this scene.
        uiManager.ShowTutorial(!isTutorialShowed);

        if (!isTutorialShowed)
        {
            isTutorialShowed = true;
        }
    }

    /// <summary>
    /// Picks a random length that shrinks with score: 2 to 3 below 10, 1.5 to 2.5 below 20, and 1
    /// to 2 after that. It places the plane in the gap beside the last one and then moves the
    /// single active platform there.
    /// </summary>
    public void GeneratePlane()
    {
        // calculat new plane pos and width
        float planeLength = MAX_PLANE_LENGTH_COUNT;
		
		if (score < 10)
		{
        	planeLength = Random.Range(2f, MAX_PLANE_LENGTH_COUNT);
		}
		else if (score < 20)
		{
        	planeLength = Random.Range(1.5f, MAX_PLANE_LENGTH_COUNT - 0.5f);
		}
		else
		{
        	planeLength = Random.Range(1f, MAX_PLANE_LENGTH_COUNT - 1);
		}
		
        // Edges of the last plane; the left gap runs from -width/2 to pl and the right gap from pr
        // to width/2.
        float pl = lastPlaneX - lastPlaneWidth * 0.5f;
        float pr = lastPlaneX + lastPlaneWidth * 0.5f;

        float planeX = 0;
        bool flagInit = false;

        // Shrinks by 0.8 until one gap fits: with width 7.2 and a last plane of width 3 at x 0,
        // both gaps are 2.1, so a length of 2.5 becomes 2.0 and stops.
        while (pl + 0.5f * width < planeLength && 0.5f * width - pr < planeLength)
		{
			planeLength *= 0.8f;
            Debug.Log("======= " + 0.5f * width + "  " + planeLength);
		}
		
        // The centre is drawn so the whole plane stays inside the left gap: from the example,
        // planeX falls between -2.6 and -2.5.
        if (pl + 0.5f * width >= planeLength)
        {
            planeX = -0.5f * width + 0.5f * planeLength + Random.Range(0, pl + 0.5f * width - planeLength);
            flagInit = true;
        }

        // The right gap is tried when the left one failed, or on a coin flip; if it does not fit,
        // the left placement stands.
        if (!flagInit || Random.value < 0.5f)
        {
            if (0.5f * width - pr >= planeLength)
            {
                planeX = pr + 0.5f * planeLength + Random.Range(0, 0.5f * width - pr - planeLength);
            }
        }
		
		if (GamePreferences.Instance.IsTutorialOn || score == 0)
		{
	        planeLength = MAX_PLANE_LENGTH_COUNT;
	        planeX = 0;
		}

        lastPlaneWidth = planeLength;
        lastPlaneX = planeX;

        // generate plane pos
        Vector3 newPlanePos = new Vector3(planeX, cameraOriginalPos.y, 0);
        Vector3 newPlaneScale = new Vector3(planeLength, PLANE_HEIGHT, 8f);

		// The first plane comes from the pool; later ones reuse it, rescaled in place, and tween
		// to the new spot over 0.2 s.
		if (platformCurrent == null)
		{
			platformCurrent = GetNextAvailiablePlaneInstance();
			planeCurrent = platformCurrent.GetComponent<BoxCollider>();
			platformCurrent.Initialize(null, -1, newPlanePos, newPlaneScale);
		}
		else
		{
			Vector3 oldPlanePos = platformCurrent.transform.position;
			platformCurrent.Initialize(null, -1, oldPlanePos, newPlaneScale);
			GameHelper.MoveToPosition(platformCurrent.gameObject, oldPlanePos, newPlanePos, iTween.EaseType.easeOutQuad, 0, 0.2f, "AnimationEnd");
			if (bottleLast != null)
				bottleLast.WakeUp();
		}

        // Opens FlickBottle for the next throw.
        newPlaneCreated = true;
    }

    /// <summary>
    /// Holds the bottle kinematic and upright at resetPos until FlickBottle releases it; physics
    /// rotation gets a centre of mass 0.15 below the origin.
    /// </summary>
    public void ResetBottle(Vector3 resetPos)
    {
        bottleCurrent.isKinematic = true;
		

        if (isUsePhysicsRotate)
        {
            // center of mass adjust
            bottleCurrent.centerOfMass = -Vector3.up * 0.15f;
        }
        else
        {
            bottleCurrent.centerOfMass = Vector3.zero;
        }

        bottleCurrent.transform.position = resetPos;
        bottleCurrent.transform.rotation = Quaternion.identity;

        bottleFlying = false;
    }

    void FlickBottle(Vector2 direction)
    {
        // Downward flicks and throws before a plane exists, while paused or mid-flight are
        // dropped.
        if (!newPlaneCreated || planeCurrent == null || uiManager.pause || (direction.y < 0) || bottleFlying)
        {
            return;
        }

        // adapt UI
        uiManager.ShowScoreOrButton(true);
        uiManager.ShowChooseBottle(false);
        // reduce 1/2
        direction /= 2.0f;
        // calculate target speed
        direction = new Vector2(
            Mathf.Clamp(direction.x / Var.XX_ADJUST, -0.6f, 0.6f),
            GameUtils.ClampScale(direction.y, 0, Var.YY_ADJUST, 0.6f, 1f));

        // The halved drag x over XX_ADJUST is clamped to ±0.6 and later times 7.5, so sideways
        // speed is at most 4.5; the y from ClampScale scales VY_MAX.
        Physics.gravity = new Vector3(0, Var.GRAVITY, 0);
        float vy = direction.y * Var.VY_MAX, accelY = Mathf.Abs(Physics.gravity.y);
        float timeTotalDrop = vy / accelY;
        float maxYTravel = vy * timeTotalDrop * 0.5f;
        // The rise time is vy/g and the apex height is vy²/(2g); spaceLeft is the apex height
        // above the plane less a 0.55 margin. With vy 20, g 20 and the plane 6 above, that is 10 -
        // 6 - 0.55 = 3.45.
        float spaceLeft = maxYTravel - (planeCurrent.transform.position.y - bottleCurrent.position.y) - 0.400f - 0.15f;
        // This is the time to fall spaceLeft from the apex: sqrt(2·3.45/20) ≈ 0.59 s in the
        // example.
        float dropTimeNeeded = spaceLeft < 0 ? 0 : Mathf.Sqrt(2 * spaceLeft / accelY);
        powerEnough = spaceLeft >= 0;
		
        // Kinematic while being repositioned, so it moves to z 0 (plane depth) and resets rotation
        // before physics resumes.
        bottleCurrent.isKinematic = true;
        Vector3 bottleP = bottleCurrent.position;
        bottleFlipPos = new Vector3(bottleP.x, bottleP.y, 0);
        bottleCurrent.position = bottleFlipPos;
        bottleCurrent.transform.localEulerAngles = Vector3.zero;
        bottleCurrent.isKinematic = false;
        bottleCurrent.velocity = new Vector3(7.5f * direction.x, vy, 0);
		
		// A fixed torque spins the bottle by physics; otherwise Update animates it toward a Y tilt
		// of -20 times x, at most ±12 degrees.
		if (!powerEnough || isUsePhysicsRotate)
		{
	        bottleCurrent.AddTorque(146.5f, 0, 0);
			
		}
		else
		{
	        bottleAngleStartZ = 0;
	        bottleAngleStartY = 0;
			bottleAngleTargetY = bottleAngleStartY - direction.x * 20;
		}
		
        // Rise time plus half the fall time, so 1 + 0.29 ≈ 1.29 s in the example; Update's full
        // turn finishes at this time.
        timeTotal = timeTotalDrop + dropTimeNeeded * 0.5f;
        timeFlipStart = Time.realtimeSinceStartup;
        holdingBottle = false;
        bottleFlying = true;
        bottleColPlane = false;

		AdHelper.HideBannerAds();
        uiManager.ShowTutorial(false);

        Singleton<SoundManager>.Instance.PlaySound(SoundIds.SOUND_GO);

    }

    /// <summary>
    /// Tweens only the camera's y to the given value.
    /// </summary>
    void MoveCamera(float delay, float time, float y)
    {
        Vector3 pos = Camera.main.transform.position;
        Vector3 newPos = new Vector3(pos.x, y, pos.z);
        GameHelper.MoveToPosition(Camera.main.gameObject, pos, newPos,
            iTween.EaseType.easeOutQuad, delay, time, "AnimationEnd");
    }

    void AnimationEnd()
    {

    }

    /// <summary>
    /// Only the first contact with the current plane counts; other colliders are ignored.
    /// </summary>
    public void CollisionWithPlane(Collider collider)
    {
        if (bottleColPlane || collider != planeCurrent)
            return;

        bottleColPlane = true;

        Singleton<SoundManager>.Instance.PlaySound(SoundIds.SOUND_BOARD3);
    }

    /// <summary>
    /// A press clears the ring buffer; a release with at least one drag sample flicks with their
    /// mean, and a release with none does nothing.
    /// </summary>
    void OnPress(GameObject go, bool pressed)
    {
        if (pressed)
        {
            holdingBottle = true;

            for (int i = 0; i < dragVel.Length; i++)
                dragVel[i] = Vector2.zero;

            dragVelTop = dragVelCount = 0;
        }
        else
        {
            if (dragVelCount > 0)
            {
                Vector2 vel = Vector2.zero;
                for (int i = 0; i < dragVelCount; i++)
                    vel += dragVel[i];

                FlickBottle(vel / dragVelCount);
            }
        }

        timeStamp = Time.realtimeSinceStartup;
    }

    // Dragging is all this project is about. Other stuffs are just special effects.
    void OnDrag(GameObject go, Vector2 delta)
    {
        if (!holdingBottle)
            return;

        // The first sample is timed from the press; each delta becomes pixels per second.
        float deltaTime = Time.realtimeSinceStartup - timeStamp;
        timeStamp = Time.realtimeSinceStartup;

        dragVel[dragVelTop] = delta / deltaTime;
        dragVelTop = (dragVelTop + 1) % dragVel.Length;
        dragVelCount = Mathf.Min(dragVelCount + 1, dragVel.Length);
    }

    public void EnableBlurEffect(bool enabled)
    {
        // With no effects assigned there is nothing to toggle.
        if (cameraBlurEffect == null)
            return;

        for (int i = 0; i < cameraBlurEffect.Length; i++)
        {
            cameraBlurEffect[i].enabled = enabled;
        }
    }
	
	/// <summary>
	/// Returns the first free slot in order, or null when all are in use.
	/// </summary>
	private Platform GetNextAvailiablePlaneInstance()
	{
		for (int i = 0; i < PLANE_POOL_LENGTH; i++)
        {
			if (planePooling[i].isUsing == false)
			{
				return planePooling[i];
			}
        }
		
		return null;
	}
}
