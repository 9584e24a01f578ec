// The host's scene-building helpers: plain objects, blank placeholder art and EZ GUI controls.
using UnityEngine;

public static class Parts
{
    // A new object named name under parent (a root object when parent is null).
    public static GameObject Child(GameObject parent, string name)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            go.transform.parent = parent.transform;
            go.transform.localPosition = Vector3.zero;
        }
        return go;
    }

    public static GameObject Child(GameObject parent, string name, Vector3 localPosition)
    {
        GameObject go = Child(parent, name);
        go.transform.localPosition = localPosition;
        return go;
    }

    // A new object under parent carrying a component T.
    public static T Add<T>(GameObject parent, string name) where T : Component
    {
        return Child(parent, name).AddComponent<T>();
    }

    public static BoxCollider Box(GameObject go, Vector3 center, Vector3 size, bool trigger)
    {
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.center = center;
        box.size = size;
        box.isTrigger = trigger;
        return box;
    }

    // Adds clips of one length to go's Animation (made if missing); the first clip ever added
    // becomes the default clip.
    public static Animation Anim(GameObject go, float length, params string[] clips)
    {
        Animation anim = go.GetComponent<Animation>();
        if (anim == null)
        {
            anim = go.AddComponent<Animation>();
            anim.playAutomatically = false;
        }
        foreach (string name in clips)
        {
            AnimationClip clip = new AnimationClip();
            clip.name = name;
            clip.length = length;
            anim.AddClip(clip, name);
            if (anim.clip == null)
            {
                anim.clip = clip;
            }
        }
        return anim;
    }

    public static AudioClip Sound(string name, float length)
    {
        return AudioClip.Create(name, (int)(length * 44100), 1, 44100, false, false);
    }

    public static Material Mat(string name)
    {
        Material mat = new Material(Shader.Find("Diffuse"));
        mat.name = name;
        return mat;
    }

    public static Mesh Quad(string name)
    {
        Mesh mesh = new Mesh();
        mesh.name = name;
        mesh.vertices = new Vector3[] { new Vector3(-1, -1, 0), new Vector3(1, -1, 0), new Vector3(-1, 1, 0), new Vector3(1, 1, 0) };
        return mesh;
    }

    // A MeshFilter with a quad and a MeshRenderer with the material (a new plain one when null).
    public static Renderer Render(GameObject go, Material mat)
    {
        go.AddComponent<MeshFilter>().sharedMesh = Quad(go.name);
        MeshRenderer r = go.AddComponent<MeshRenderer>();
        r.sharedMaterial = mat != null ? mat : Mat(go.name);
        return r;
    }

    // A UIButton under parent whose methodToInvoke is method on script (none when script is null).
    public static UIButton Button(GameObject parent, string name, MonoBehaviour script, string method)
    {
        return Button(parent, name, script, method, POINTER_INFO.INPUT_EVENT.TAP);
    }

    public static UIButton Button(GameObject parent, string name, MonoBehaviour script, string method, POINTER_INFO.INPUT_EVENT when)
    {
        UIButton btn = Add<UIButton>(parent, name);
        btn.scriptWithMethodToInvoke = script;
        btn.methodToInvoke = method;
        btn.whenToInvoke = when;
        return btn;
    }

    public static SpriteText Text(GameObject parent, string name, string text)
    {
        SpriteText st = Add<SpriteText>(parent, name);
        st.Text = text;
        return st;
    }

    public static UIPanelManager Panels(GameObject parent, string name)
    {
        return Add<UIPanelManager>(parent, name);
    }

    // A UIPanel child of a panel manager; its object is returned for adding its controls.
    public static GameObject Panel(UIPanelManager mgr, string name)
    {
        return Add<UIPanel>(mgr.gameObject, name).gameObject;
    }

    // A store panel whose three buttons buy 15, 40 and 100 invincibilities through the script's handlers.
    public static GameObject Store(UIPanelManager mgr, string name, MonoBehaviour script)
    {
        GameObject store = Panel(mgr, name);
        foreach (string amount in new string[] { "15", "40", "100" })
        {
            Button(store, "btnInvincibility" + amount, script, "OnIAPInvincibility" + amount);
        }
        return store;
    }

    // A one-shot particle effect prefab (leaves, petals) with its emitter's life and emission.
    public static GameObject Particles(string name, float energy, float minEmission, float maxEmission)
    {
        GameObject go = new GameObject(name);
        Render(go, null);
        ParticleEmitter pe = go.AddComponent<ParticleEmitter>();
        pe.maxEnergy = energy;
        pe.minEmission = minEmission;
        pe.maxEmission = maxEmission;
        go.AddComponent<SpecialEffect>().isOneShot = true;
        return Prefab(go);
    }

    public static PackedSprite Sprite(GameObject parent, string name, float length, params string[] anims)
    {
        PackedSprite ps = Add<PackedSprite>(parent, name);
        foreach (string a in anims)
        {
            ps.AddAnimation(a, length);
        }
        return ps;
    }

    // The tree becomes a prefab asset (no messages, not found, not in physics).
    public static GameObject Prefab(GameObject root)
    {
        EngineHost.MarkPrefab(root);
        return root;
    }
}
