/*
 * Finds a transform by exact name among the object and all its descendants, inactive ones
 * included, and toggles its active flag. If the name is not found, the lookup returns null and
 * SetChildActive does nothing.
 */
using UnityEngine;

public static class BR_GameObjectExtensions
{
    public static void SetChildActive(this GameObject theObject, string childName, bool isActive)
    {
		Transform childTransform = theObject.GetChildTransform(childName);
		
        if (childTransform != null)
        {
			childTransform.gameObject.active = isActive;
        }
    }

    public static Transform GetChildTransform(this GameObject theObject, string childName)
    {
        Transform[] transforms = theObject.GetComponentsInChildren<Transform>(true);

        foreach (Transform childTransform in transforms)
        {
            if (childTransform.name.Equals(childName))
            {
                return childTransform;
            }
        }

        return null;
    }
}
