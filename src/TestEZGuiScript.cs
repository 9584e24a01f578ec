/*
 * Asks Unity, once when the component starts, to unload assets nothing references anymore.
 */
using UnityEngine;

public class TestEZGuiScript : MonoBehaviour
{

    void Start()
    {
        Resources.UnloadUnusedAssets();
    }

}
