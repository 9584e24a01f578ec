// Host entry of the EZ GUI replacement: the device's pointer input on the control of an object.
using UnityEngine;

public static class EZGUIDevice
{
    // Pointer press on the control on go.
    public static bool Press(GameObject go)
    {
        EZControl c = ControlOn(go);
        if (c == null)
        {
            return false;
        }
        Send(c, POINTER_INFO.INPUT_EVENT.PRESS);
        return true;
    }

    // Release, then tap.
    public static bool Release(GameObject go)
    {
        EZControl c = ControlOn(go);
        if (c == null)
        {
            return false;
        }
        Send(c, POINTER_INFO.INPUT_EVENT.RELEASE);
        Send(c, POINTER_INFO.INPUT_EVENT.TAP);
        return true;
    }

    // Press, release and tap.
    public static bool Tap(GameObject go)
    {
        EZControl c = ControlOn(go);
        if (c == null)
        {
            return false;
        }
        Send(c, POINTER_INFO.INPUT_EVENT.PRESS);
        Send(c, POINTER_INFO.INPUT_EVENT.RELEASE);
        Send(c, POINTER_INFO.INPUT_EVENT.TAP);
        return true;
    }

    // A UISlider: press, move it to value, release.
    public static bool Slide(GameObject go, float value)
    {
        UISlider slider = ControlOn(go) as UISlider;
        if (slider == null)
        {
            return false;
        }
        Send(slider, POINTER_INFO.INPUT_EVENT.PRESS);
        if (slider != null)
        {
            slider.Value = value;
        }
        Send(slider, POINTER_INFO.INPUT_EVENT.RELEASE);
        return true;
    }

    // A UIScrollList: the user scrolls it to item index, where it snaps.
    public static bool Scroll(GameObject go, int index)
    {
        if (go == null || !go.activeInHierarchy)
        {
            return false;
        }
        UIScrollList list = go.GetComponent<UIScrollList>();
        if (list == null || !list.enabled || index < 0 || index >= list.Count)
        {
            return false;
        }
        list.ScrollToItem(index, 0f);
        return true;
    }

    private static EZControl ControlOn(GameObject go)
    {
        if (go == null || !go.activeInHierarchy)
        {
            return null;
        }
        foreach (EZControl c in go.GetComponents<EZControl>())
        {
            if (c.enabled)
            {
                return c;
            }
        }
        return null;
    }

    private static void Send(EZControl c, POINTER_INFO.INPUT_EVENT evt)
    {
        if (c == null)
        {
            return;
        }
        POINTER_INFO ptr = new POINTER_INFO();
        ptr.evt = evt;
        ptr.targetObj = c;
        c.OnInput(ref ptr);
    }
}
