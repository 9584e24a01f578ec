/*
 * Gives this object's renderer the material Prop_MaterialManager loads for materialName.
 */
using UnityEngine;

public class Prop_MaterialLoader : MonoBehaviour
{
    public string materialName;

    public void UpdateMaterial()
    {
        if (renderer == null)
        {
            Debug.LogError("ERROR: (" + gameObject.name + ") failed to find a Renderer for material " + materialName);
            return;
        }

        Material material = Prop_MaterialManager.instance.MaterialForKey(materialName);
        if (material != null)
        {
            // Assigns the shared material, so no per-object copy is made; when the manager returns
            // null, the current material stays.
            renderer.sharedMaterial = material;
        }
    }
}
