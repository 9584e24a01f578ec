// Replacement for the EZ GUI plug-in: UIRadioBtn (a tap sets it; one true among the buttons of its group under the same parent).
using UnityEngine;

public class UIRadioBtn : EZControl
{
    public int radioGroup;

    private bool value;

    public bool Value
    {
        get { return value; }
        set
        {
            this.value = value;
            if (value && transform.parent != null)
            {
                foreach (UIRadioBtn other in transform.parent.GetComponentsInChildren<UIRadioBtn>(true))
                {
                    if (other != this && other.radioGroup == radioGroup && other.transform.parent == transform.parent)
                    {
                        other.value = false;
                    }
                }
            }
        }
    }

    internal override void OnInput(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            Value = true;
        }
        base.OnInput(ref ptr);
    }
}
