// Stand-in for NGUI's EventDelegate: a callback kept in a list (UITweener.onFinished) and run when
// the event fires.
using System.Collections.Generic;

public class EventDelegate
{
    public delegate void Callback();

    Callback mCallback;

    internal EventDelegate(Callback call)
    {
        mCallback = call;
    }

    /// <summary>Adds the callback unless the list already holds the same target and method.</summary>
    public static void Add(List<EventDelegate> list, Callback callback)
    {
        if (list == null)
        {
            return;
        }
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i] != null && list[i].mCallback == callback)
            {
                return;
            }
        }
        list.Add(new EventDelegate(callback));
    }

    /// <summary>Runs every callback of the list in order.</summary>
    internal static void Execute(List<EventDelegate> list)
    {
        if (list == null)
        {
            return;
        }
        EventDelegate[] copy = list.ToArray();
        for (int i = 0; i < copy.Length; i++)
        {
            if (copy[i] != null && copy[i].mCallback != null)
            {
                copy[i].mCallback();
            }
        }
    }
}
