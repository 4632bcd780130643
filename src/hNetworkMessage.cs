using UnityEngine;

/// <summary>
/// Sends messages to the opponent. They go over JNI to the game's Android side, which passes them
/// on through the game's server.
/// </summary>
public class hNetworkMessage
{
    public static readonly hNetworkMessage getInstance = new hNetworkMessage();

    /// <summary>
    /// Hands the message id and its two values to the Android activity's JniMessage.
    /// </summary>
    public void JniMessage(int iId, int iValue1, int iValue2)
    {
        AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        activity.Call("JniMessage", iId, iValue1, iValue2);
    }
}
