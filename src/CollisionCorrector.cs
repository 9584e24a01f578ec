/*
 * Keeps a fast object (a bullet) from passing through a collider between two physics steps: while
 * on, each fixed step looks along the line from where the object was at the last step to where it
 * is now and, when another collider lies on it, moves the object to the hit point.
 */
using UnityEngine;

public class CollisionCorrector : MonoBehaviour
{
    private bool isOn;
    private Transform myTransform;
    private Collider myCollider;
    private Vector3 previousPosition;
    private RaycastHit hitInfo;
    private int maxCasts = 8;

    /// <summary>
    /// Turning it on starts the line from where the object is now.
    /// </summary>
    public bool IsOn
    {
        get { return isOn; }
        set
        {
            isOn = value;
            if (myTransform != null)
            {
                previousPosition = myTransform.position;
            }
        }
    }

    void Awake()
    {
        myTransform = transform;
        myCollider = collider;
        previousPosition = myTransform.position;
    }

    void FixedUpdate()
    {
        if (!isOn)
        {
            return;
        }

        Vector3 currentPosition = myTransform.position;
        Vector3 start = previousPosition;
        // The object's own collider sits at the end of the line, and triggers do not stop it, so
        // the cast goes on past them (a cast that starts inside a collider does not hit it).
        for (int i = 0; i < maxCasts && start != currentPosition; i++)
        {
            if (!Physics.Linecast(start, currentPosition, out hitInfo))
            {
                break;
            }
            if (hitInfo.collider != myCollider && !hitInfo.collider.isTrigger)
            {
                myTransform.position = hitInfo.point;
                break;
            }
            start = hitInfo.point + (currentPosition - start).normalized * 0.001f;
        }
        previousPosition = myTransform.position;
    }
}
