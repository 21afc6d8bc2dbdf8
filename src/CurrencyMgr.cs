/*
 * Holds the player's gold as a double. It is loaded from LocalSave in Init, and any change through
 * the Gold property saves it and sends GoldChange.
 */
using UnityEngine;

public class CurrencyMgr : Singleton<CurrencyMgr>
{
    public void Init()
    {
        // Sets the field rather than the property, so loading neither saves nor sends GoldChange.
        // With nothing stored, it parses "0".
        gold = double.Parse(LocalSave.GetString(GOLD, @"0"));
    }

    public void Clear()
    {

    }

    //增加金币
    public void AddGold(double value, bool playFx = false)
    {
        Gold += value;
        if (playFx)
        {
            Send.SendMsg(SendType.PlayCashFx);
        }
    }

    #region Gold
    public double Gold
    {
        get { return gold; }
        set
        {
            gold = value;
            LocalSave.SetString(GOLD, value.ToString());
            Send.SendMsg(SendType.GoldChange);
        }
    }
    private double gold;
    private const string GOLD = @"Gold";
    #endregion
}
