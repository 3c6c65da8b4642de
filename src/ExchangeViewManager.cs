/*
 * Holds the exchange offers and re-checks each against the player's current diamond count, on
 * Start and whenever Refresh is called, for example by ExchangeItem after a purchase. ShareManager
 * is null before Awake and after destruction.
 */
using UnityEngine;

public class ExchangeViewManager : MonoBehaviour
{
	public ExchangeItem[] items; 
    private static ExchangeViewManager _shareManager = null;
	public static ExchangeViewManager ShareManager {get {return _shareManager;}}

	void Awake()
	{
		_shareManager = this;
	}
	
	void OnDestroy()
	{
		_shareManager = null;
	}

	void Start()
	{
		Refresh ();
	}

	public void Refresh()
	{
		int diamound = GameDataManager.ShareManager.getDiamond ();
		for (int i = 0; i < items.Length; ++i) {
			items[i].Refresh(diamound);
		}
	}
}
