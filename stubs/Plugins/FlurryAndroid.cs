// Stand-in for the Flurry analytics plug-in (FlurryAndroid): every call is only logged.
using UnityEngine;

public static class FlurryAndroid
{
    public static void onStartSession(string apiKey, bool arg1, bool arg2)
    {
        Debug.Log("Flurry onStartSession: " + apiKey + ", " + arg1 + ", " + arg2);
    }

    public static void onEndSession()
    {
        Debug.Log("Flurry onEndSession");
    }

    public static void logEvent(string eventId, bool timed)
    {
        Debug.Log("Flurry logEvent: " + eventId + ", " + timed);
    }
}
