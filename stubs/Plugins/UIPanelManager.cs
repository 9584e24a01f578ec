// Replacement for the EZ GUI plug-in: UIPanelManager and UIPanel (BringIn shows the named child panel and hides the one shown before; Dismiss hides it).
using UnityEngine;

public class UIPanelManager : MonoBehaviour
{
    public enum MENU_DIRECTION
    {
        Forwards,
        Backwards,
        TOLEFT
    }

    private UIPanel current;

    public UIPanel CurrentPanel
    {
        get { return current; }
    }

    // Panels start hidden, all but one brought in before this.
    void Awake()
    {
        foreach (UIPanel panel in GetComponentsInChildren<UIPanel>(true))
        {
            if (panel != current)
            {
                panel.gameObject.SetActive(false);
            }
        }
    }

    public void BringIn(string panelName)
    {
        UIPanel panel = null;
        foreach (UIPanel p in GetComponentsInChildren<UIPanel>(true))
        {
            if (p.name == panelName)
            {
                panel = p;
                break;
            }
        }
        if (panel == null)
        {
            Debug.LogWarning("EZ GUI: " + name + " has no panel " + panelName);
            return;
        }
        if (current != null && current != panel)
        {
            Hide(current);
        }
        current = panel;
        panel.gameObject.SetActive(true);
        System.Console.WriteLine("Panel: " + panelName + " shown");
    }

    public void Dismiss()
    {
        if (current != null)
        {
            Hide(current);
        }
        current = null;
    }

    public void Dismiss(MENU_DIRECTION direction)
    {
        Dismiss();
    }

    private static void Hide(UIPanel panel)
    {
        panel.gameObject.SetActive(false);
        System.Console.WriteLine("Panel: " + panel.name + " hidden");
    }
}

// A panel of controls under a UIPanelManager, found by its object's name.
public class UIPanel : MonoBehaviour
{
}
