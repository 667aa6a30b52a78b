/*
 * Pooled landing plane: Initialize activates, places and scales it and marks it in use; Disable
 * hides it, parks it at stackPosition and frees it. After Dismiss, Update drops it under gravity
 * each frame until it is disabled.
 */
using UnityEngine;

public class Platform : MonoBehaviour
{

    public bool isUsing = false;
    bool isDismiss = false;
    public GameObject textureObject;
    float vy = 0;

	public Vector3 stackPosition;

    /// <summary>
    /// Materials are optional; null or an out-of-range index keeps the current material.
    /// </summary>
    public void Initialize(Material[] materials, int materialIndex, Vector3 position, Vector3 localScale)
    {
        GameHelper.SetActive(gameObject, true);

        transform.position = position;
        transform.localScale = localScale;
        isUsing = true;
        isDismiss = false;

        if (materials != null && materialIndex >= 0 && materialIndex < materials.Length)
        {
            textureObject.GetComponent<Renderer>().sharedMaterial = materials[materialIndex];
        }

        // Texture repeats by the x/y scale ratio, so it keeps its aspect as planes narrow; each
        // plane sets it on its own copy of the material.
        textureObject.GetComponent<Renderer>().material.SetTextureScale("_MainTex", new Vector2(localScale.x / localScale.y, 1));
    }

    public void Dismiss()
    {
        isDismiss = true;
        vy = 0;
    }

    void Update()
    {
        if (!isUsing || !isDismiss)
            return;

        // vy builds up from gravity each frame, so the fall speeds up.
        vy += Physics.gravity.y * Time.deltaTime;
        transform.position += new Vector3(0, vy * Time.deltaTime, 0);
    }

    public void Disable()
    {
        GameHelper.SetActive(gameObject, false);

		transform.position = stackPosition;
        isUsing = false;
        isDismiss = false;
    }
}
