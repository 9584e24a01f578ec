// Replacement for the EZ GUI plug-in: UISlider (Value 0..1 starting at defaultValue, value-changed and input delegates).
using UnityEngine;

public class UISlider : EZControl
{
    public float defaultValue;

    private bool valueSet;
    private float value;
    private EZValueChangedDelegate changeDelegates;

    public float Value
    {
        get { return valueSet ? value : defaultValue; }
        set
        {
            float v = Mathf.Clamp01(value);
            bool changed = v != Value;
            this.value = v;
            valueSet = true;
            if (changed && changeDelegates != null)
            {
                changeDelegates(this);
            }
        }
    }

    public void AddValueChangedDelegate(EZValueChangedDelegate del)
    {
        changeDelegates += del;
    }
}
