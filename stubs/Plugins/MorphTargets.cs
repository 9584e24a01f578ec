// Replacement for the MorphTargets script: SetMorph moves its MeshFilter's vertices from the base mesh toward each attribute mesh by its progress.
using UnityEngine;

public class MorphTargets : MonoBehaviour
{
    public Mesh sourceMesh;
    public Mesh[] attributeMeshes = new Mesh[0];
    public float[] attributeProgress = new float[0];

    private Vector3[] baseVertices;

    public void SetMorph()
    {
        MeshFilter filter = GetComponent<MeshFilter>();
        if (filter == null)
        {
            return;
        }
        if (baseVertices == null)
        {
            // The base is sourceMesh, or else the filter's mesh as first found.
            Mesh source = sourceMesh != null ? sourceMesh : filter.sharedMesh;
            if (source == null)
            {
                return;
            }
            baseVertices = (Vector3[])source.vertices.Clone();
        }
        Vector3[] result = (Vector3[])baseVertices.Clone();
        for (int k = 0; k < attributeMeshes.Length && k < attributeProgress.Length; k++)
        {
            Vector3[] target = attributeMeshes[k] != null ? attributeMeshes[k].vertices : null;
            if (target == null || target.Length != result.Length)
            {
                continue;
            }
            for (int i = 0; i < result.Length; i++)
            {
                result[i] += (target[i] - baseVertices[i]) * attributeProgress[k];
            }
        }
        filter.mesh.vertices = result;
    }
}
