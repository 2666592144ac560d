/*
 * Runs the game's own time scale, separate from Unity's Time.timeScale: one ability at a time
 * (fast forward, rewind, slow or pause) sets TimeScale, and Play puts it back to 1. Each ability
 * gets a duration budget that Update counts down in real frame time, and Play runs when it runs
 * out. Other scripts read TimeScale to move platforms, and ActiveTimeRemaining to show how much of
 * the budget is left. When an ability ends, its cooldown is set in proportion to the share of the
 * budget it used, and it only counts down while that ability is off.
 */
using UnityEngine;

//controls the time manipulation in the game
//in this file controls all the time scales of the abilities
public class CustomTimeManager : MonoBehaviour
{
    //variables for handling time durations
    public float TimeScale = 1;

    /// <summary>
    /// A negative limit makes Update skip the countdown, so the ability lasts until something calls
    /// Play or another ability replaces it.
    /// </summary>
    [SerializeField] [Tooltip("Negative for No Limit")] private float FastTimeLimit = 3;
    private float FastTimeLimitTracker;
    public bool FastTimeActive;

    /// <summary>
    /// Speeds for fast-forward levels one to three; FastForwardMultiplication picks the next one to
    /// apply.
    /// </summary>
    [SerializeField] private float FastForwardScale1 = 1.5f;
    [SerializeField] private float FastForwardScale2 = 2;
    [SerializeField] private float FastForwardScale3 = 4;

    /// <summary>
    /// Holds 0 when off, or the current level from 1 to 3; Update also multiplies the duration
    /// drain by it.
    /// </summary>
    public ushort FastForwardMultiplication = 0;

    [SerializeField] [Tooltip("Negative for No Limit")] private float RewindTimeLimit = 3;
    private float RewindTimeLimitTracker;
    public bool RewindTimeActive;

    /// <summary>
    /// Rewind scales are negative, so platforms that scale their step by TimeScale move backwards.
    /// </summary>
    [SerializeField] private float RewindScale1 = -1.5f;
    [SerializeField] private float RewindScale2 = -2;
    [SerializeField] private float RewindScale3 = -4;

    public ushort RewindMultiplication = 0;

    [SerializeField] [Tooltip("Negative for No Limit")] private float SlowTimeLimit = 3;
    private float SlowTimeLimitTracker;
    public bool SlowTimeActive;

    [SerializeField] private float SlowTimeScale = 0.25f;

    [SerializeField] [Tooltip("Negative for No Limit")] private float PauseTimeLimit = 2;
    private float PauseTimeLimitTracker;
    public bool PauseTimeActive;

    private float FastForwardCooldownTracker;
    [SerializeField] private float FastForwardCooldown = 1;

    private float RewindCooldownTracker;
    [SerializeField] private float RewindCooldown = 1;

    /// <summary>
    /// This has no default, so at 0 SlowCooldownTracker stays 0 and Slow is never blocked by a
    /// cooldown.
    /// </summary>
    [SerializeField] private float SlowCooldown;
    private float SlowCooldownTracker;

    [SerializeField] private float PauseCooldown = 3;
    private float PauseCooldownTracker;

    //each frame track the time durations of each ability and it's cooldowns and reset as needed
    private void Update()
    {
        // Level 2 fast forward with a limit of 3 drains 2 per second, so it ends after 1.5 s. Once
        // Play has zeroed the tracker, the cooldown comes out as (1 - 0/3) * FastForwardCooldown,
        // which is the full cooldown.
        if (FastTimeActive && FastTimeLimit >= 0)
        {
            FastTimeLimitTracker -= FastForwardMultiplication * Time.deltaTime;
            if (FastTimeLimitTracker <= 0)
                Play();
            FastForwardCooldownTracker = (1 - (FastTimeLimitTracker / FastTimeLimit)) * FastForwardCooldown;
        }
        else if (RewindTimeActive && RewindTimeLimit >= 0)
        {
            RewindTimeLimitTracker -= RewindMultiplication * Time.deltaTime;
            if (RewindTimeLimitTracker <= 0)
                Play();
            RewindCooldownTracker = (1 - (RewindTimeLimitTracker / RewindTimeLimit)) * RewindCooldown;
        }
        else if (SlowTimeActive && SlowTimeLimit >= 0)
        {
            SlowTimeLimitTracker -= Time.deltaTime;
            if (SlowTimeLimitTracker <= 0)
                Play();
            SlowCooldownTracker = (1 - (SlowTimeLimitTracker / SlowTimeLimit)) * SlowCooldown;
        }
        else if (PauseTimeActive && PauseTimeLimit >= 0)
        {
            PauseTimeLimitTracker -= Time.deltaTime;
            if (PauseTimeLimitTracker <= 0)
                Play();
            PauseCooldownTracker = (1 - (PauseTimeLimitTracker / PauseTimeLimit)) * PauseCooldown;
        }

        // Cooldowns only decay while their ability is off, so a running ability keeps its cooldown
        // at the share used so far.
        if (!RewindTimeActive && RewindCooldownTracker > 0)
            RewindCooldownTracker -= Time.deltaTime;
        if (!FastTimeActive && FastForwardCooldownTracker > 0)
            FastForwardCooldownTracker -= Time.deltaTime;
        if (!SlowTimeActive && SlowCooldownTracker > 0)
            SlowCooldownTracker -= Time.deltaTime;
        if (!PauseTimeActive && PauseCooldownTracker > 0)
            PauseCooldownTracker -= Time.deltaTime;
    }
    
    //reset all the time
    public void Reset()
    {
        Play();
        // Play leaves cooldowns alone, so Reset clears them here to make every ability usable
        // right away.
        FastForwardCooldownTracker = 0;
        RewindCooldownTracker = 0;
        SlowCooldownTracker = 0;
        PauseCooldownTracker = 0;
    }

    //used to reset all the other ablities in order to only use one at a time
    private void ResetOtherTimeAbilities(string exclude = "")
    {
        // The empty default matches no name, so Play clears all four. Cooldown trackers are kept,
        // so an ability that gets cut off keeps the partial cooldown it had built up.
        if (exclude != "Rewind")
        {
            RewindTimeActive = false;
            RewindMultiplication = 0;
            RewindTimeLimitTracker = 0;
        }
        if (exclude != "FastForward")
        {
            FastTimeActive = false;
            FastForwardMultiplication = 0;
            FastTimeLimitTracker = 0;
        }
        if (exclude != "Slow")
        {
            SlowTimeActive = false;
            SlowTimeLimitTracker = 0;
        }
        if (exclude != "Pause")
        {
            PauseTimeActive = false;
            PauseTimeLimitTracker = 0;
        }
    }

    //start/restart normal time

    public void Play()
    {
        TimeScale = 1;
        ResetOtherTimeAbilities();
    }

    //fast forward time
    public void FastForward()
    {
        // Pressing again while active raises the level without refilling the duration, and after
        // level 3 further presses are ignored. While off, the ability is blocked until its
        // cooldown reaches 0.
        if (FastForwardMultiplication == 3 || (!FastTimeActive && FastForwardCooldownTracker > 0))
            return;
        ResetOtherTimeAbilities("FastForward");
        switch (FastForwardMultiplication)
        {
            case 0:
                TimeScale = FastForwardScale1;
                break;
            case 1:
                TimeScale = FastForwardScale2;
                break;
            case 2:
                TimeScale = FastForwardScale3;
                break;
        }
        ++FastForwardMultiplication;

        if (!FastTimeActive)
        {
            FastTimeActive = true;
            // The budget is only filled when the ability starts, so moving to a higher level keeps
            // the time already used.
            FastTimeLimitTracker = FastTimeLimit;
        }
    }

    //rewind time
    public void Rewind()
    {
        // Works like FastForward: each press steps up to the next negative scale, to at most three
        // levels.
        if (RewindMultiplication == 3 || (!RewindTimeActive && RewindCooldownTracker > 0))
            return;
        ResetOtherTimeAbilities("Rewind");
        switch (RewindMultiplication)
        {
            case 0:
                TimeScale = RewindScale1;
                break;
            case 1:
                TimeScale = RewindScale2;
                break;
            case 2:
                TimeScale = RewindScale3;
                break;
        }
        ++RewindMultiplication;

        if (!RewindTimeActive)
        {
            RewindTimeActive = true;
            RewindTimeLimitTracker = RewindTimeLimit;
        }
    }

    //slow time
    public void Slow()
    {
        // Slow has a single level, so a second press while it is active does nothing.
        if (SlowTimeActive || (SlowCooldownTracker > 0))
            return;
        ResetOtherTimeAbilities("Slow");
        TimeScale = SlowTimeScale;
        SlowTimeActive = true;
        SlowTimeLimitTracker = SlowTimeLimit;
    }

    //pause time
    public void Pause()
    {
        if (PauseTimeActive || (PauseCooldownTracker > 0))
            return;
        ResetOtherTimeAbilities("Pause");
        // The duration still counts down during a pause, because Update uses Unity's
        // Time.deltaTime and not this TimeScale.
        TimeScale = 0;
        PauseTimeActive = true;
        PauseTimeLimitTracker = PauseTimeLimit;
    }

    /// <summary>
    /// Gives the active ability's remaining budget as a fraction from 1 down to 0, or -1 when
    /// nothing is active. With a negative limit the tracker stays equal to the limit, so this
    /// returns 1.
    /// </summary>
    public float ActiveTimeRemaining()
    {
        if (FastTimeActive)
            return FastTimeLimitTracker / FastTimeLimit;
        if (RewindTimeActive)
            return RewindTimeLimitTracker / RewindTimeLimit;
        if (SlowTimeActive)
            return SlowTimeLimitTracker / SlowTimeLimit;
        if (PauseTimeActive)
            return PauseTimeLimitTracker / PauseTimeLimit;

        return -1;
    }
}
