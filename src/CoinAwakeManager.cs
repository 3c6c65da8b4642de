/*
 * Displays Value, passes it once to MainUIManager's AddCoin, then destroys itself after three
 * seconds of scaled game time.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class CoinAwakeManager : MonoBehaviour 
{
    public Text text;
    public int Value = 0;

	// Use this for initialization
	void Start () 
    {
        text.text = Value.ToString();
        MainUIManager.ShareInstance.AddCoin(Value);
        StartCoroutine(_start());
	}

    private IEnumerator _start() 
    {
        yield return new WaitForSeconds(3f);
        Destroy(gameObject);
    }
}
