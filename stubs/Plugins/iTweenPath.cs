// Replacement for iTween's iTweenPath: a named list of nodes, registered while enabled, that GetPath returns.
using System;
using System.Collections.Generic;
using UnityEngine;

public class iTweenPath : MonoBehaviour
{
    public string pathName = "";
    public List<Vector3> nodes = new List<Vector3>();

    private static readonly Dictionary<string, iTweenPath> paths = new Dictionary<string, iTweenPath>(StringComparer.OrdinalIgnoreCase);

    void OnEnable()
    {
        if (pathName != null)
        {
            paths[pathName] = this;
        }
    }

    void OnDisable()
    {
        iTweenPath p;
        if (pathName != null && paths.TryGetValue(pathName, out p) && ReferenceEquals(p, this))
        {
            paths.Remove(pathName);
        }
    }

    // A copy of the nodes of the path of that name, or null.
    public static Vector3[] GetPath(string requestedName)
    {
        iTweenPath p;
        if (requestedName != null && paths.TryGetValue(requestedName, out p) && p != null)
        {
            return p.nodes.ToArray();
        }
        return null;
    }

    internal static void Clear()
    {
        paths.Clear();
    }
}
