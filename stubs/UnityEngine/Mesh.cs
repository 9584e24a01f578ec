// Stand-in for the Unity engine: Mesh (vertices only)
namespace UnityEngine
{
    public sealed class Mesh : Object
    {
        private Vector3[] verts = new Vector3[0];

        // Like Unity, reading and writing copy the array.
        public Vector3[] vertices
        {
            get { return (Vector3[])verts.Clone(); }
            set { verts = value == null ? new Vector3[0] : (Vector3[])value.Clone(); }
        }

        internal override Object CloneAsset()
        {
            Mesh copy = (Mesh)MemberwiseClone();
            copy.verts = (Vector3[])verts.Clone();
            return copy;
        }
    }
}
