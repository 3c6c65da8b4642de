/*
 * Exposes the most recently awakened wait layer through a static accessor, which is cleared
 * whenever an instance is destroyed.
 */
using UnityEngine;

//购买钻石时显示的等待界面
public class BuyWaitLayerManager : MonoBehaviour 
{
    private static BuyWaitLayerManager _manager = null;
    public static BuyWaitLayerManager ShareManager 
    {
        get { return _manager; }
    }

    void Awake() 
    {
        _manager = this;
    }

    void OnDestroy() 
    {
        _manager = null;
    }
}
