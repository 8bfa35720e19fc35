using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the shared Variables results in step with the UI: every setter writes the stored value and
/// then raises the matching event.
/// </summary>
public class VariablesUpdater : Singleton<VariablesUpdater>
{

    [Serializable]
    public struct ResultEvents
    {
        public UnityEventInt HitNumberChanged;
        public UnityEventInt MissedNumberChanged;
        public UnityEventInt ErrorNumberChanged;
    }

    [SerializeField, UnityEngine.Tooltip("Called whenever a field of left result changed")]
    public ResultEvents ResultLeftChangeEvents;

    [SerializeField, UnityEngine.Tooltip("Called whenever a field of right result changed")]
    public ResultEvents ResultRightChangeEvents;

    [SerializeField, UnityEngine.Tooltip("Called whenever a field of all result changed")]
    public ResultEvents ResultAllChangeEvents;

    [SerializeField, UnityEngine.Tooltip("Called whenever the reaction time changed")]
    private UnityEventFloat OnReactionTimeChanged;

    /// <summary>
    /// The timer for the client.
    /// </summary>
    [SerializeField, UnityEngine.Tooltip("The timer for the client.")]
    private Timer _timer;

    /// <summary>
    /// Any value other than the three hand modes throws KeyNotFoundException.
    /// </summary>
    public ResultEvents GetEvents(HitMethod hitMethod)
    {
        switch(hitMethod)
        {
            case HitMethod.LeftHand: return ResultLeftChangeEvents;
            case HitMethod.RightHand: return ResultRightChangeEvents;
            case HitMethod.AnyHand: return ResultAllChangeEvents;
        }

        throw new KeyNotFoundException();
    }

#region Left
    /// <summary>
    /// Current results for left hand. returned by copy. In order to set the value of an element of the struct, use the getter for result.
    /// </summary>
    public Result ResultLeft { get => Variables.Results[HitMethod.LeftHand]; private set => Variables.Results[HitMethod.LeftHand] = value; }

    /// <summary>
    /// Current number of hit for left hand.
    /// </summary>
    public int HitNumberLeft
    {
        get { return ResultLeft.HitNumber; }
        set
        {
            // Writing the same value again fires no event, so listeners only hear of real changes.
            if (HitNumberLeft == value)
                return;

            // Result is copied out, changed and written back, because changing a field of the
            // returned copy would leave the stored value untouched.
            Result res = ResultLeft;
            res.HitNumber = value;
            ResultLeft = res;
            // The event fires after the write, so listeners reading Variables.Results see the new
            // value.
            ResultLeftChangeEvents.HitNumberChanged.Invoke(value);
        }
    }

    /// <summary>
    /// Current number of missed for left hand.
    /// </summary>
    public int MissedNumberLeft
    {
        get { return ResultLeft.MissedNumber; }
        set
        {
            if (MissedNumberLeft == value)
                return;

            Result res = ResultLeft;
            res.MissedNumber = value;
            ResultLeft = res;
            ResultLeftChangeEvents.MissedNumberChanged.Invoke(value);
        }
    }

    /// <summary>
    /// Current number of errors for left hand.
    /// </summary>
    public int ErrorNumberLeft
    {
        get { return ResultLeft.ErrorNumber; }
        set
        {
            if (ErrorNumberLeft == value)
                return;

            Result res = ResultLeft;
            res.ErrorNumber = value;
            ResultLeft = res;
            ResultLeftChangeEvents.ErrorNumberChanged.Invoke(value);
        }
    }
#endregion

#region Right

    /// <summary>
    /// Current results for right hand. returned by copy. In order to set the value of an element of the struct, use the getter for result.
    /// </summary>
    public Result ResultRight { get => Variables.Results[HitMethod.RightHand]; private set => Variables.Results[HitMethod.RightHand] = value; }

    /// <summary>
    /// Current number of hit for right hand.
    /// </summary>
    public int HitNumberRight
    {
        get { return ResultRight.HitNumber; }
        set
        {
            if (HitNumberRight == value)
                return;

            Result res = ResultRight;
            res.HitNumber = value;
            ResultRight = res;
            ResultRightChangeEvents.HitNumberChanged.Invoke(value);
        }
    }

    /// <summary>
    /// Current number of missed for right hand.
    /// </summary>
    public int MissedNumberRight
    {
        get { return ResultRight.MissedNumber; }
        set
        {
            if (MissedNumberRight == value)
                return;

            Result res = ResultRight;
            res.MissedNumber = value;
            ResultRight = res;
            ResultRightChangeEvents.MissedNumberChanged.Invoke(value);
        }
    }

    /// <summary>
    /// Current number of errors for right hand.
    /// </summary>
    public int ErrorNumberRight
    {
        get { return ResultRight.ErrorNumber; }
        set
        {
            if (ErrorNumberRight == value)
                return;

            Result res = ResultRight;
            res.ErrorNumber = value;
            ResultRight = res;
            ResultRightChangeEvents.ErrorNumberChanged.Invoke(value);
        }
    }
#endregion

#region All

    /// <summary>
    /// Current results total. returned by copy. In order to set the value of an element of the struct, use the getter for result.
    /// </summary>
    public Result ResultAll { get => Variables.Results[HitMethod.AnyHand]; private set => Variables.Results[HitMethod.AnyHand] = value; }

    /// <summary>
    /// Total number of hit.
    /// </summary>
    public int HitNumberAll
    {
        get { return ResultAll.HitNumber; }
        set
        {
            if (HitNumberAll == value)
                return;

            Result res = ResultAll;
            res.HitNumber = value;
            ResultAll = res;
            ResultAllChangeEvents.HitNumberChanged.Invoke(value);
        }
    }

    /// <summary>
    /// Total number of missed.
    /// </summary>
    public int MissedNumberAll
    {
        get { return ResultAll.MissedNumber; }
        set
        {
            if (MissedNumberAll == value)
                return;

            Result res = ResultAll;
            res.MissedNumber = value;
            ResultAll = res;
            ResultAllChangeEvents.MissedNumberChanged.Invoke(value);
        }
    }

    /// <summary>
    /// Total number of errors.
    /// </summary>
    public int ErrorNumberAll
    {
        get { return ResultAll.ErrorNumber; }
        set
        {
            if (ErrorNumberAll == value)
                return;

            Result res = ResultAll;
            res.ErrorNumber = value;
            ResultAll = res;
            ResultAllChangeEvents.ErrorNumberChanged.Invoke(value);
        }
    }

    #endregion

    /// <summary>
    /// Current reaction time.
    /// </summary>
    public float ReactionTime
    {
        get { return Variables.ReactionTime; }
        set
        {
            // Exact float comparison: only the very same value skips the event.
            if (value == Variables.ReactionTime)
                return;

            Variables.ReactionTime = value;
            OnReactionTimeChanged.Invoke(value);
        }
    }

    protected override void Awake()
    {
        base.Awake();

        // The total time is set before InfiniteTime, so turning infinite mode on stops the timer
        // with the new total already in place.
        _timer.TotalTime = Variables.TotalTime;
        _timer.InfiniteTime = !Variables.TimeLimit;
    }
}
