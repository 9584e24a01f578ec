/*
 * Persists a single flag, the store manager's HasAwaredPremiumBonus value, through the assigned
 * Prop_DataSaver. Each method passes the saver's success result straight back to the caller.
 */
using UnityEngine;

public class FileSaver : MonoBehaviour
{
    public Prop_DataSaver saver;
    
    public bool WriteData()
    {
        DataToBeSaved data = new DataToBeSaved ();
        data.hasAwaredPremiumBonus = Managers.StoreMgr.HasAwaredPremiumBonus;
        if(saver.SaveData(data))
        {
            return true;
        }

        return false;
    }

    public bool ReadData()
    {
        DataToBeSaved data = new DataToBeSaved ();
        // The store manager is changed only when GatherData reports success, so a failed read
        // leaves its current value untouched.
        if(saver.GatherData (ref data))
        {
            Managers.StoreMgr.HasAwaredPremiumBonus = data.hasAwaredPremiumBonus;
            return true;
        }

        return false;
    }

    public bool DeleteData()
    {
        if(saver.DeleteData())
        {
            return true;
        }
        
        return false;
    }    
    
}
