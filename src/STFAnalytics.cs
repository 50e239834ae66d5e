/*
 * Wraps the Android analytics session calls in static methods. It tracks whether a session is open
 * and the id last used, so a repeat start with the same id is skipped. Pausing toggles: it ends an
 * open session, or restarts one with the stored id. Events are logged as a description, optionally
 * followed by a space and a value.
 */
using UnityEngine;

public class STFAnalytics
{
    private static bool hasSession;
    private static string sessionID = string.Empty;
    private static bool usingGoogleAnalytics = true;

    public static bool SessionStarted() { return hasSession; }
    public static string GetSessionID{ get{ return sessionID; } }

    /// <summary>
    /// This overload starts the session with the Android id and stores it.
    /// </summary>
    public static void StartSession(string _sessionIDAndroid, string _sessionIDiPhone, string _sessionIDiPad)
    {
        sessionID = _sessionIDAndroid;
        FlurryAndroid.onStartSession(_sessionIDAndroid, false, false);			
		Debug.Log("STFflurry start ANDROID session with id " + sessionID);
        hasSession = true;
    }
	
	public static void StartSession(string _sessionID)
    {
        // A different id starts a new session without ending the current one first.
        if (_sessionID == sessionID && hasSession)
        {
            return;
        }

        sessionID = _sessionID;

        FlurryAndroid.onStartSession(sessionID, false, false);			
		Debug.Log("STFflurry start ANDROID session with id " + sessionID);
        hasSession = true;
    }

    public static void StartSession(string _sessionIDiPhone, string _sessionIDiPad)
    {
        // This overload never calls the analytics library. It returns early only when a session is
        // already open under one of the two ids; otherwise it logs and marks a session as open.
        if(sessionID == _sessionIDiPad || sessionID == _sessionIDiPhone)
        {
            if(hasSession)
                return;
        }

        Debug.Log("ERROR! android iphone ipad confusion in STFanalytics startup");
        hasSession = true;
    }

    /// <summary>
    /// A pause ends an open session. If no session is open, one is reopened with the stored id.
    /// </summary>
    public static void OnAppPause()
    {
        if(hasSession)
        {
            EndSession();
        }
        else
        {
            FlurryAndroid.onStartSession(sessionID, false, false);
            hasSession = true;
        }
    }

    public static void EndSession()
    {
		FlurryAndroid.onEndSession();
		Debug.Log("STFAnalytics::EndSession");
		hasSession = false;
    }

    public static void LogEvent(string _eventDescription)
    {
        LogEvent(_eventDescription, string.Empty);
    }

    public static void LogEvent(string _eventDescription, string _eventValue)
    {
		string eventDescription = _eventDescription;
        // An empty value logs the description alone; "level" with "3" becomes "level 3".
        if (_eventValue != string.Empty)
        {
            eventDescription = _eventDescription + " " + _eventValue;
        }

        FlurryAndroid.logEvent(eventDescription, false);
    }
}
