// Stand-in for the Wwise sound engine, which can't be had here: a posted event is logged, no
// sound is played.
using UnityEngine;

public static class AkSoundEngine
{
    public static uint PostEvent(uint in_eventID, GameObject in_gameObjectID)
    {
        Debug.Log("[sound] " + in_eventID + " on " + (in_gameObjectID ? in_gameObjectID.name : "none"));
        return in_eventID;
    }
}
