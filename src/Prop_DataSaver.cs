/*
 * Keeps DataToBeSaved in one small XML file under Application.persistentDataPath, written and read
 * line by line with VerySimpleXml. Each method returns whether it worked.
 */
using System;
using System.IO;
using UnityEngine;

public class Prop_DataSaver : MonoBehaviour
{
    public string fileName = "SaveData.xml";

    private string rootNode = "SaveData";
    private string premiumBonusNode = "hasAwaredPremiumBonus";

    /// <summary>
    /// Built on every access, so a change to fileName takes effect on the next save, read or
    /// delete.
    /// </summary>
    private string FilePath
    {
        get { return Path.Combine(Application.persistentDataPath, fileName); }
    }

    public bool SaveData(DataToBeSaved data)
    {
        try
        {
            // Does nothing if the folder already exists.
            Directory.CreateDirectory(Application.persistentDataPath);
            // The false argument overwrites the file, so each save replaces the whole file.
            using (StreamWriter writer = new StreamWriter(FilePath, false))
            {
                writer.WriteLine(VerySimpleXml.StartNode(rootNode));
                // bool.ToString writes "True" or "False", which bool.Parse in GatherData reads
                // back without regard to case.
                writer.WriteLine(VerySimpleXml.StartNode(premiumBonusNode, 1) + data.hasAwaredPremiumBonus.ToString() + VerySimpleXml.EndNode(premiumBonusNode));
                writer.WriteLine(VerySimpleXml.EndNode(rootNode));
            }
            return true;
        }
        catch (Exception e)
        {
            Debug.LogError("ERROR: (" + gameObject.name + ") failed to save " + FilePath + ": " + e.Message);
            return false;
        }
    }

    /// <summary>
    /// False when there is no file or it holds no value.
    /// </summary>
    public bool GatherData(ref DataToBeSaved data)
    {
        if (!File.Exists(FilePath))
        {
            return false;
        }

        try
        {
            bool found = false;
            foreach (string line in File.ReadAllLines(FilePath))
            {
                // A line counts only when it holds both the opening and closing node, so the value
                // must sit on one line, as SaveData writes it; if several lines match, the last
                // one wins.
                if (line.Contains(VerySimpleXml.StartNode(premiumBonusNode)) && line.Contains(VerySimpleXml.EndNode(premiumBonusNode)))
                {
                    // A value that is not a bool makes bool.Parse throw, and the catch below then
                    // returns false.
                    data.hasAwaredPremiumBonus = bool.Parse(VerySimpleXml.NodeValue(line, premiumBonusNode).Trim());
                    found = true;
                }
            }
            return found;
        }
        catch (Exception e)
        {
            Debug.LogError("ERROR: (" + gameObject.name + ") failed to read " + FilePath + ": " + e.Message);
            return false;
        }
    }

    /// <summary>
    /// False when there was no file to delete.
    /// </summary>
    public bool DeleteData()
    {
        try
        {
            // Inside the try, so an error from checking or deleting is logged and returns false.
            if (!File.Exists(FilePath))
            {
                return false;
            }
            File.Delete(FilePath);
            return true;
        }
        catch (Exception e)
        {
            Debug.LogError("ERROR: (" + gameObject.name + ") failed to delete " + FilePath + ": " + e.Message);
            return false;
        }
    }
}
