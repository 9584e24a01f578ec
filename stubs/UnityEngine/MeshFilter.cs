// Stand-in for the Unity engine: MeshFilter (the mesh of an object)
namespace UnityEngine
{
    public sealed class MeshFilter : Component
    {
        private Mesh shared;
        private bool owned;

        public Mesh sharedMesh
        {
            get { return shared; }
            set
            {
                shared = value;
                owned = false;
            }
        }

        // The first use makes a copy of the shared mesh that only this filter uses.
        public Mesh mesh
        {
            get
            {
                if (!owned && shared != null)
                {
                    Mesh copy = (Mesh)shared.CloneAsset();
                    copy.name = shared.name + " Instance";
                    shared = copy;
                    owned = true;
                }
                return shared;
            }
            set { sharedMesh = value; }
        }

        internal override void OnCloned(Component source)
        {
            owned = false;
        }
    }
}
