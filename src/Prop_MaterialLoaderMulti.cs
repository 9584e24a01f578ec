/*
 * Gives this object's renderer the materials Prop_MaterialManager loads for materialNames, one a
 * material slot.
 */
using UnityEngine;

public class Prop_MaterialLoaderMulti : MonoBehaviour
{
    public string[] materialNames;

    public void UpdateMaterial()
    {
        if (renderer == null)
        {
            Debug.LogError("ERROR: (" + gameObject.name + ") failed to find a Renderer for its materials");
            return;
        }

        // sharedMaterials returns a copy of the array, so the reassignment at the end is what
        // applies the changes.
        Material[] materials = renderer.sharedMaterials;
        // When the lengths match, slots whose key gives no material keep their current material.
        // On a mismatch, a new array is built and those slots stay null: for example, three names
        // on a renderer with two materials gives a fresh array of three.
        if (materials == null || materials.Length != materialNames.Length)
        {
            materials = new Material[materialNames.Length];
        }
        for (int i = 0; i < materialNames.Length; i++)
        {
            Material material = Prop_MaterialManager.instance.MaterialForKey(materialNames[i]);
            if (material != null)
            {
                materials[i] = material;
            }
        }
        renderer.sharedMaterials = materials;
    }
}
