/*
 * Shows the stats of DisplayRocket.ShareRocket and two tech values in seven text fields, each as a
 * four-digit zero-padded number. Awake and OnDestroy set and clear a static instance, and callers
 * run Refresh to update the fields.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class RocketInfoViewManager : MonoBehaviour 
{
    public Text massValue;
    public Text oilValue;
    public Text oilCostValue;
    public Text forceValue;
    public Text angleValue;
    public Text protectValue;
    public Text suctionValue;

	static RocketInfoViewManager _manager = null;
    public static RocketInfoViewManager ShareManager
    {
        get
        {
            return _manager;
        }
    }
	
	void Awake ()
	{
	    _manager = this;
	}
	
	void OnDestroy ()
	{
	    _manager = null;
	}

    /// <summary>
    /// Angle velocity is multiplied by 20, and the protection and suction tech values by 50, before
    /// padding.
    /// </summary>
    public void Refresh()
    {
        massValue.text = _fix(DisplayRocket.ShareRocket.mass());
        oilValue.text = _fix (DisplayRocket.ShareRocket.oil());
        oilCostValue.text = _fix(DisplayRocket.ShareRocket.OilCost());
        forceValue.text = _fix(DisplayRocket.ShareRocket.force());
        angleValue.text = _fix((int)(DisplayRocket.ShareRocket.angleVelocity()*20));
        List<TechItemInfo> techItems = GameDataManager.ShareManager.getTechItemInfos();
        protectValue.text = _fix((int)(techItems[0].level * techItems[0].perLevelUp*50));
        suctionValue.text = _fix((int)(techItems[4].level * techItems[4].perLevelUp*50));
    }

    /// <summary>
    /// Pads to four characters, so 42 becomes "0042". Any value longer than four characters, such
    /// as 12345, shows as "9999".
    /// </summary>
    string _fix(int value)
    {
        int count = value.ToString().Length;
        if (count > 4)
        {
            return "9999";
        }
        string s = string.Empty;
        for (int i = 0; i < 4 - count; i++)
        {
            s += "0";
        }
        s += value.ToString();
        return s;
    }
}
