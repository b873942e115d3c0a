/*
 * Routes input events to callbacks set up in the inspector. A caller passes a button or axis id
 * and a player number. The listener returns at once when it is inactive or when the player differs
 * from its own. Otherwise it invokes each entry in the matching list whose id equals the given
 * one, in list order, and passes the value on for axes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

[AddComponentMenu("Input/Input Listener")]
public class InputListener : MonoBehaviour
{
    /// <summary>
    /// Concrete non-generic subclasses let Unity serialize these events in the inspector.
    /// </summary>
    [Serializable] public class FloatEvent : UnityEvent<float> {}
    [Serializable] public class VoidEvent : UnityEvent {}

    [Serializable] public class EntryButton
    {
        public InputEventButton EventId;
        public VoidEvent Callback = new VoidEvent();
    }

    [Serializable] public class EntryAxis
    {
        public InputEventAxis EventId = InputEventAxis.RStickAxisX;
        public FloatEvent Callback = new FloatEvent();
    }

    public List<EntryButton> ButtonDelegates = new List<EntryButton>();
    public List<EntryAxis> AxisDelegates = new List<EntryAxis>();
    /// <summary>
    /// Must exactly equal the player passed to Execute, or every event is ignored.
    /// </summary>
    public int Player = 1; 
    public bool Active = true;

    protected InputListener() { }

    public void Execute(InputEventButton id, int player)
    {
        if (!Active) {
			return;
		}
		if (player != Player) {
			return;
		}

        if (ButtonDelegates == null)
            return;

        // Entries sharing the same id each fire, so one event can trigger several callbacks.
        foreach (var del in ButtonDelegates.Where(del => del.EventId == id && del.Callback != null))
            del.Callback.Invoke();
    }

    public void Execute(InputEventAxis id, float value, int player)
    {
        if (!Active) {
			return;
		}
		if (player != Player) {
			return;
		}

        if (AxisDelegates == null)
            return;

        foreach (var del in AxisDelegates.Where(del => del.EventId == id && del.Callback != null))
            del.Callback.Invoke(value);
    }
}
