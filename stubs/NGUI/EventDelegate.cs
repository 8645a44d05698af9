// Stand-in for NGUI's EventDelegate (a callback kept in a widget's event list).
using System.Collections.Generic;

public class EventDelegate
{
    public delegate void Callback();

    private Callback mCallback;

    public EventDelegate(Callback call)
    {
        mCallback = call;
    }

    /// <summary>Runs the callback; false when there is none.</summary>
    public bool Execute()
    {
        if (mCallback == null)
        {
            return false;
        }
        mCallback();
        return true;
    }

    /// <summary>Runs every delegate of the list, in order; the list may change while it runs.</summary>
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null)
        {
            return;
        }
        foreach (EventDelegate del in list.ToArray())
        {
            if (del != null)
            {
                del.Execute();
            }
        }
    }

    /// <summary>Adds the callback unless the list already holds the same one.</summary>
    public static EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        foreach (EventDelegate del in list)
        {
            if (del != null && del.mCallback == callback)
            {
                return del;
            }
        }
        EventDelegate added = new EventDelegate(callback);
        list.Add(added);
        return added;
    }
}
