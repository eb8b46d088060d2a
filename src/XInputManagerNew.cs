/*
 * Each Update, done at most once a frame, rebuilds the touch list and passes each registered
 * listener its own copy. A finger keeps its XInputUnitNew, with its begin position, from frame to
 * frame until a new touch begins on it.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Turns the engine's touches into XInputUnitNew once a frame and hands them to its listeners. A
/// released finger is handed on once, in the frame it lifts.
/// </summary>
public class XInputManagerNew : XSingleton<XInputManagerNew>
{
    private List<IXInputManagerNew> listenerList = new List<IXInputManagerNew>();
    private List<XInputUnitNew> inputUnitList = new List<XInputUnitNew>();
    /// <summary>
    /// Matches no frame count, so the first Update always does its work.
    /// </summary>
    private int updatedFrame = -1;

    public void EventListener_Register(IXInputManagerNew listener)
    {
        if (this.listenerList.Contains(listener) == false)
            this.listenerList.Add(listener);
    }

    public void EventListener_Unregister(IXInputManagerNew listener)
    {
        this.listenerList.Remove(listener);
    }

    /// <summary>
    /// True while any finger is neither released nor canceled.
    /// </summary>
    public bool ValidInputExists()
    {
        foreach (XInputUnitNew inputUnit in this.inputUnitList)
        {
            if (inputUnit.state != XInputUnitNew.State.Released && inputUnit.state != XInputUnitNew.State.Canceled)
                return true;
        }
        return false;
    }

    public void Update()
    {
        // A second call in the same frame would otherwise notify listeners again.
        if (this.updatedFrame == Time.frameCount)
            return;
        this.updatedFrame = Time.frameCount;

        // Rebuilt from Input.touches alone, so lifted fingers drop out the next frame.
        List<XInputUnitNew> newList = new List<XInputUnitNew>();
        foreach (Touch touch in Input.touches)
        {
            XInputUnitNew inputUnit = this.inputUnitList.Find(item => item.fingerId == touch.fingerId);
            // Began replaces any unit kept for that finger id, resetting beginPosition.
            if (inputUnit == null || touch.phase == TouchPhase.Began)
            {
                inputUnit = new XInputUnitNew();
                inputUnit.fingerId = touch.fingerId;
                inputUnit.beginPosition = touch.position;
            }
            inputUnit.currentPosition = touch.position;
            inputUnit.state = ToState(touch.phase);
            newList.Add(inputUnit);
        }
        this.inputUnitList = newList;

        // ToArray lets listeners unregister during the loop; the list is copied, but its units are
        // shared.
        foreach (IXInputManagerNew listener in this.listenerList.ToArray())
        {
            listener.IXInputManagerNew_HandleTouch(new List<XInputUnitNew>(this.inputUnitList));
        }
    }

    private static XInputUnitNew.State ToState(TouchPhase phase)
    {
        switch (phase)
        {
            case TouchPhase.Began: return XInputUnitNew.State.Began;
            case TouchPhase.Moved: return XInputUnitNew.State.Moved;
            case TouchPhase.Stationary: return XInputUnitNew.State.Stationary;
            case TouchPhase.Ended: return XInputUnitNew.State.Released;
            // Canceled and any other phase map to Canceled.
            default: return XInputUnitNew.State.Canceled;
        }
    }
}
