/*
 * Forwards integer event codes from Msg to the native host. On iPhone it calls the imported native
 * functions, and on Android it calls methods on the current Unity activity. In the macOS editor it
 * loops the code back through Message to the onMsg delegate. A single persistent instance, set in
 * Awake and kept across scene loads, is reached through ShareManager.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public class Msg
{
    public static int GameStart = 0;

    public static int BuyDiamond = 1;
    public static int BuyDiamondSuccess = 2;
    public static int EnterDiamondBuyLayer = 3;
    public static int PlayGame = 4;
    public static int FinishGame = 5;
    public static int BuyTech = 6;
    public static int BuyEquipment = 7;
    public static int BoxAwardShow = 8; //宝箱界面显示
    public static int BoxAwardSuccess = 9;
}

public class DeliverManager : MonoBehaviour
{
    [DllImport("__Internal")]
    private static extern void send(int msg);

    [DllImport("__Internal")]
    private static extern void sendMsg(int id, string msg);

    public delegate void OnMsg(int msg);
    public OnMsg onMsg;

    private static DeliverManager _manager = null;
    public static DeliverManager ShareManager
    {
        get { return _manager;  }
    }

    /// <summary>
    /// Each newly awakened instance overwrites the static reference, and DontDestroyOnLoad keeps it
    /// alive across scenes.
    /// </summary>
    void Awake()
    {
        _manager = this;
        DontDestroyOnLoad(gameObject);
    }
    void OnDestroy()
    {
        _manager = null;
    }

    public void Send(int msg) 
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
            send(msg);
        // This check is not chained to the iPhone one, but the platforms differ, so at most one
        // branch runs.
        if (Application.platform == RuntimePlatform.OSXEditor)
            Message(msg.ToString());
        else if (Application.platform == RuntimePlatform.Android)
        {
            //定义一个Android类并实例化插件中的MainActivity类
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            // currentActivity is the running Android activity, and onUnitySend receives the code
            // as a string.
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");

            //调用MainActiivty类中指定的方法，
            jo.Call("onUnitySend", msg.ToString());
            jo.Dispose();
            jc.Dispose();
        }
    }

    public void SendMsg(int id, string msg = "")
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
            sendMsg(id, msg);
        // In the editor, only id is looped back and the msg text is dropped.
        if (Application.platform == RuntimePlatform.OSXEditor)
            Message(id.ToString());
        else if (Application.platform == RuntimePlatform.Android)
        {
            //定义一个Android类并实例化插件中的MainActivity类
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");

            //调用MainActiivty类中指定的方法，
            jo.Call("onUnitySendMsg", id.ToString(), msg);
            jo.Dispose();
            jc.Dispose();
        }
    }

    /// <summary>
    /// Parses the string back to an int, so non-numeric text throws a FormatException; with no
    /// delegate set, the message is dropped.
    /// </summary>
    public void Message(string msg) 
    {
        if (onMsg != null)
        {
            onMsg(int.Parse(msg));
        }
    }
}
