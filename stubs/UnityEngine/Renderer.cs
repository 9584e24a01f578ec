// Stand-in for the Unity engine: Renderer (enabled and materials; draws nothing)
namespace UnityEngine
{
    public class Renderer : Component
    {
        private Material[] mats = new Material[0];

        public bool enabled = true;

        public Material sharedMaterial
        {
            get { return mats.Length > 0 ? mats[0] : null; }
            set
            {
                if (mats.Length == 0)
                {
                    mats = new Material[1];
                }
                mats[0] = value;
            }
        }

        // The first use makes a copy of the shared material that only this renderer uses.
        public Material material
        {
            get { return mats.Length > 0 ? Own(0) : null; }
            set { sharedMaterial = value; }
        }

        public Material[] sharedMaterials
        {
            get { return (Material[])mats.Clone(); }
            set { mats = value == null ? new Material[0] : (Material[])value.Clone(); }
        }

        public Material[] materials
        {
            get
            {
                for (int i = 0; i < mats.Length; i++)
                {
                    Own(i);
                }
                return (Material[])mats.Clone();
            }
            set { sharedMaterials = value; }
        }

        private Material Own(int i)
        {
            Material m = mats[i];
            if (m != null && m.instanceOf != this)
            {
                m = new Material(m);
                m.name = mats[i].name + " (Instance)";
                m.instanceOf = this;
                mats[i] = m;
            }
            return m;
        }

        internal override void OnCloned(Component source)
        {
            mats = (Material[])mats.Clone();
        }
    }
}
