/*
 * Bridges Unity code to methods on the Android host activity. One persistent instance, kept by
 * Awake, looks up the current activity once through the UnityPlayer Java class and caches it in
 * static fields. Each static wrapper then forwards one call by name. Every wrapper does nothing,
 * or returns false, while that activity is null, so they can be called before Init runs or where
 * no activity was found. Sharing runs a coroutine on the instance that captures the screen to a
 * PNG and then passes the file path to the activity.
 */
using UnityEngine;
using System.Collections;


public class AdHelper : MonoBehaviour {

    /// <summary>
    /// Read each frame by UIManager to decide whether the free video button may be shown.
    /// </summary>
    public static bool isVideoAvailable;
    public static AndroidJavaClass jc;
    public static AndroidJavaObject currentActivity;

    void Awake()
    {
        // The first instance becomes the singleton and survives scene loads. Any later copy
        // destroys its own GameObject and returns before the frame rate is set or Init runs.
        if (_instance == null)
        {
            _instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
            return;
        }

        Application.targetFrameRate = 60;

        Init();
    }

    static AdHelper _instance = null;

    public void OnApplicationQuit()
    {
        // release reference on exit
        Destroy(gameObject);
        _instance = null;
    }
	//-------------------------------------------------------------------------
    public void Init()
    {
        // The Java lookup runs only while the cached activity is still null. The static fields
        // outlive any instance, so a later Init call reuses them.
        if (currentActivity == null)
        {
            jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
        }

    }
    public static void BackKeyPressed()
    {
        if (currentActivity != null)
        {
            currentActivity.Call("BackKeyPressed");
        }
    }

    public static void HideFakeLoading()
    {
        if (currentActivity != null)
        {
            currentActivity.Call("internalHideFakeLoading");
        }
    }

    public static void ShowBannerAds()
    {
        if (currentActivity != null)
        {
            currentActivity.Call("internalShowAdmob");
        }
    }

    public static void HideBannerAds()
    {
        if (currentActivity != null)
        {
            currentActivity.Call("internalHideAdmob");
        }
    }

    public static bool ShowCrossPromote()
    {
        if (currentActivity != null)
        {
            return currentActivity.Call<bool>("internalCrossPromote");
        }
        return false;
    }

    public static void ShowMoreGames()
    {
        if (currentActivity != null)
        {
            currentActivity.Call("internalMoreGames");
        }
    }

    public static void ShareImage()
    {
        // The screenshot coroutine needs a MonoBehaviour to run on, so sharing is skipped when no
        // instance exists.
        if (_instance == null)
        {
            return;
        }

        _instance.StartCoroutine(TakeScreenshot(null, delegate (string imagePath)
        {
            // The stored best score from GamePreferences goes to the host as the extra data.
            ShareImage(imagePath, "an amazing game", GamePreferences.Instance.Score);
        }));
    }

    public static void ShareImage(string imagePath, string text, int extraData)
    {
        if (currentActivity != null)
        {
            currentActivity.Call("shareImage", imagePath, text, extraData);
        }
    }

    public static void Rating()
    {
        if (currentActivity != null)
        {
            currentActivity.Call("internalRating");
        }
    }

    public static void ShowInstitialAds()
    {
        if (currentActivity != null)
        {
            currentActivity.Call("interShowAdmobIntertitial");
        }
    }

    public static void ShowRewardVideo()
    {
        if (currentActivity != null)
        {
            currentActivity.Call("interShowRewardedVideo");
        }
    }

    public static IEnumerator TakeScreenshot(System.Action onStart, System.Action<string> onFinish)
    {
        if (onStart != null)
        {
            onStart();
        }

        // Waiting for the end of the frame lets ReadPixels copy the fully rendered frame rather
        // than one still being drawn.
        yield return new WaitForEndOfFrame();

        int width = Screen.width;
        int height = Screen.height;

        Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);
        tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        tex.Apply();

        // Only the PNG bytes are needed after encoding, so the texture is destroyed here to free
        // its memory.
        byte[] screenshot = tex.EncodeToPNG();
        Destroy(tex);
        // The name is the current local time as a Windows file time in 100 ns ticks, so shares
        // made at different moments get different files.
        string imagePath = Application.persistentDataPath + "/" + System.DateTime.Now.ToFileTime().ToString() + ".png";
        System.IO.File.WriteAllBytes(imagePath, screenshot);

        if (onFinish != null)
        {
            onFinish(imagePath);
        }
    }
}
