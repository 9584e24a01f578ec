// Replacement for the EZ GUI plug-in: its shared types (control interfaces, pointer events, delegates) and the base of its input-taking controls.
using System;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;

public interface IUIObject
{
}

public interface IUIListObject : IUIObject
{
}

public struct POINTER_INFO
{
    public enum INPUT_EVENT
    {
        PRESS,
        RELEASE,
        TAP
    }

    public INPUT_EVENT evt;
    public IUIObject targetObj;
}

public delegate void EZInputDelegate(ref POINTER_INFO ptr);

public delegate void EZValueChangedDelegate(IUIObject obj);

public delegate void ItemSnappedDelegate(IUIObject item);

public class EZAnimation
{
    public enum EASING_TYPE
    {
        Linear,
        ExponentialIn
    }
}

// A control that takes the device's pointer events and hands them to its input delegates.
public abstract class EZControl : MonoBehaviour, IUIObject
{
    private EZInputDelegate inputDelegates;

    public void AddInputDelegate(EZInputDelegate del)
    {
        inputDelegates += del;
    }

    internal virtual void OnInput(ref POINTER_INFO ptr)
    {
        if (inputDelegates != null)
        {
            inputDelegates(ref ptr);
        }
    }

    // Calls the parameterless method of that name on script, found at any access level.
    internal static void CallMethod(MonoBehaviour script, string method)
    {
        if (script == null || string.IsNullOrEmpty(method))
        {
            return;
        }
        for (Type t = script.GetType(); t != null; t = t.BaseType)
        {
            MethodInfo m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            if (m != null)
            {
                try
                {
                    m.Invoke(m.IsStatic ? null : script, null);
                }
                catch (TargetInvocationException e)
                {
                    ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                }
                return;
            }
        }
        Debug.LogWarning("EZ GUI: " + script.GetType().Name + " has no method " + method);
    }
}
