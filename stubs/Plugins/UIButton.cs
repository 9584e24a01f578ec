// Replacement for the EZ GUI plug-in: UIButton (pressed state, input delegates, method invoked when its event comes) and UIListItem.
using UnityEngine;

public class UIButton : EZControl
{
    public enum CONTROL_STATE
    {
        NORMAL,
        ACTIVE
    }

    public MonoBehaviour scriptWithMethodToInvoke;
    public string methodToInvoke = "";
    public POINTER_INFO.INPUT_EVENT whenToInvoke = POINTER_INFO.INPUT_EVENT.TAP;

    private CONTROL_STATE state = CONTROL_STATE.NORMAL;

    public CONTROL_STATE controlState
    {
        get { return state; }
    }

    internal override void OnInput(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
        {
            state = CONTROL_STATE.ACTIVE;
        }
        else if (ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE)
        {
            state = CONTROL_STATE.NORMAL;
        }
        base.OnInput(ref ptr);
        if (ptr.evt == whenToInvoke)
        {
            CallMethod(scriptWithMethodToInvoke, methodToInvoke);
        }
    }
}

// An item of a UIScrollList: a button that the list holds.
public class UIListItem : UIButton, IUIListObject
{
}
