/// <summary>
/// Mutable data holder of public fields, with no methods and no validation of values.
/// </summary>
public class StageItem {
    public int Sequence;
    public string ID;
    public string Title;
    public string WithdrawType;
    public int PreCondition;
    public int TargetDegree = 0;
    public string Detail;
    public float Percent;
    public string Status;
}
