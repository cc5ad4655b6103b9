/*
 * Holds static multiplayer event delegates that other code subscribes to; each trigger method
 * invokes its delegate only when it has subscribers, because invoking a null delegate throws.
 */
using UnityEngine;

public class EventsManager : MonoBehaviour
{
    public delegate void MultiPlayerEvents();

    public static MultiPlayerEvents OnConnectToNetwork;
    public static MultiPlayerEvents OnRoomCreated;
    public static MultiPlayerEvents On;
    public static MultiPlayerEvents OnDisconnect;
    public static MultiPlayerEvents OnRoomCreationFailed;

    public static void OnRoomCreatedTrigger()
    {
        if (OnRoomCreated != null)
        {
            OnRoomCreated();
        }
    }

    public static void OnRoomCreationFailedTrigger()
    {
        if (OnRoomCreationFailed != null)
            OnRoomCreationFailed();
    }
}
