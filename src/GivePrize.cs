/*
 * A prize that opens the award layer prefab when collected, with a static visibility counter
 * limiting how many appear.
 */
using UnityEngine;

public class GivePrize : Prize
{
    public GameObject awardLayerPrefab;

    private SpriteRenderer _renderer;

    public static int ShowCreateCount = 0;
    public void Awake()
    {
        base.Awake();
        _renderer = GetComponent<SpriteRenderer>();
        onGetPrize = _onGetPrize;
    }

    void Start() 
    {
        // Once two have been counted, newly started prizes hide and remove themselves.
        if (ShowCreateCount >= 2)
        {
            _renderer.enabled = false;
            Destroy(this.gameObject);
        }
    }

	public void OnBecameVisible () 
    {
        base.OnBecameVisible();

        ShowCreateCount += 1;

        // For example, counts 1 and 2 survive, while the third visible prize and any later one are
        // destroyed.
        if(ShowCreateCount > 2)
        {
            _renderer.enabled = false;
            Destroy(this.gameObject);
        }
	}

    private void _onGetPrize(Prize p)
    {
        Instantiate(awardLayerPrefab);
    }
}
