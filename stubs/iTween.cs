// Stand-in for the iTween animation library: MoveTo moves an object's position over time after
// a delay, eased, then sends the oncomplete message to the moved object.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear, easeOutQuad }

    Vector3 from, to;
    EaseType easeType;
    float delay, time, elapsed;
    string onComplete;

    public static Hashtable Hash(params object[] args)
    {
        var hash = new Hashtable();
        // An odd last argument is dropped here; iTween logs an error and returns null instead.
        for (int i = 0; i + 1 < args.Length; i += 2)
            hash[args[i]] = args[i + 1];
        return hash;
    }

    /// <summary>Keys: position, easetype, delay, time, oncomplete.</summary>
    public static void MoveTo(GameObject target, Hashtable args)
    {
        iTween tween = target.GetComponent<iTween>() ?? target.AddComponent<iTween>();
        tween.from = target.transform.position;
        tween.to = (Vector3)args["position"];
        // Missing easetype defaults to easeOutQuad here; iTween defaults to easeOutExpo.
        tween.easeType = args.ContainsKey("easetype") ? (EaseType)args["easetype"] : EaseType.easeOutQuad;
        tween.delay = args.ContainsKey("delay") ? (float)args["delay"] : 0;
        tween.time = args.ContainsKey("time") ? (float)args["time"] : 1;
        tween.onComplete = args["oncomplete"] as string;
        tween.elapsed = 0;
        tween.enabled = true;
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        if (elapsed < delay)
            return;
        float t = time > 0 ? Mathf.Clamp01((elapsed - delay) / time) : 1;
        float eased = easeType == EaseType.easeOutQuad ? t * (2 - t) : t;
        transform.position = from + (to - from) * eased;
        if (t >= 1)
        {
            enabled = false;
            if (onComplete != null)
                gameObject.SendMessage(onComplete);
        }
    }
}
