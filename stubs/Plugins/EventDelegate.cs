// Stand-in for NGUI's EventDelegate: a list of parameterless callbacks that a widget or a tween runs.
using System.Collections.Generic;

public class EventDelegate
{
    public delegate void Callback();

    Callback mCallback;

    public EventDelegate(Callback call) { mCallback = call; }

    public void Execute()
    {
        if (mCallback != null) mCallback();
    }

    // Adds the callback unless the list already holds the same one.
    public static EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        if (list == null || callback == null) return null;
        foreach (EventDelegate d in list)
            if (d.mCallback == callback) return d;
        EventDelegate del = new EventDelegate(callback);
        list.Add(del);
        return del;
    }

    // Replaces everything in the list with the one callback.
    public static EventDelegate Set(List<EventDelegate> list, Callback callback)
    {
        if (list == null) return null;
        list.Clear();
        return Add(list, callback);
    }

    // Runs a snapshot of the list, so callbacks may change it.
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        foreach (EventDelegate d in list.ToArray())
            if (d != null) d.Execute();
    }
}
