/*
 * Drives two changing colors into the renderer's shared material each frame, after making sure
 * that material uses the shader named by shaderName.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ColorChangableBackground : MonoBehaviour
{
    private bool isColorChangeShader = false;
    public HSBColorChange colorChangeA = new HSBColorChange();
    public HSBColorChange colorChangeB = new HSBColorChange();
    
    public string shaderName = "Custom/ColorChange1";

    void Awake()
    {
        this.colorChangeA.Init();
        this.colorChangeB.Init();
        Renderer renderer = GetComponent<Renderer>();

        if (renderer == null || renderer.sharedMaterial == null)
        {
            return;
        }


        // The shader is replaced only when its name differs, and the flag is set only when a
        // renderer and material exist, so LateUpdate otherwise does nothing.
        if (renderer.sharedMaterial.shader.name != this.shaderName)
        {
            renderer.sharedMaterial.shader = Shader.Find(this.shaderName);
        }
        this.isColorChangeShader = true;
    }

    void LateUpdate()
    {
        if (this.isColorChangeShader)
        {            
            this.colorChangeA.Update();
            this.colorChangeB.Update();
            // Writing to the shared material changes every object that uses it.
            base.renderer.sharedMaterial.SetColor("_FogColor", this.colorChangeA.color);
            base.renderer.sharedMaterial.SetColor("_SkyColor", this.colorChangeB.color);

        }
    }
}
