/*
 * Returns a copy of a named iTween path with every node shifted by one offset. The stored path is
 * left unchanged, and null comes back when no path has that name.
 */
using UnityEngine;

public static class BR_iTweenPathExtensions
{
    public static Vector3[] GetPathOffset(this iTweenPath iTPath, string requestedName, Vector3 offset)
    {
        Vector3[] theNodes = iTweenPath.GetPath(requestedName);
        if (theNodes != null)
        {
            Vector3[] retNodes = new Vector3[theNodes.Length];
            for (int i = 0; i < theNodes.Length; i++)
            {
                // Example: node (1,2,0) with offset (0,5,0) becomes (1,7,0).
                retNodes[i] = theNodes[i] + offset;
            }
            return retNodes;
        }
        return null;
    }
}
