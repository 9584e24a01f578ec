/// <summary>
/// What Prop_DataSaver keeps in its file.
/// </summary>
public class DataToBeSaved
{
    public bool hasAwaredPremiumBonus;
}
