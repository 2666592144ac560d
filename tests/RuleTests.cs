/*
 * Pins down the rules that the time abilities, the music and the bump rest on, each checked on a
 * freshly loaded Level scene. These are the level caps, cooldowns, drain rate, an unlimited limit,
 * no music restart on the same channel, and the bump limit.
 */
using System.Reflection;
using Cinemachine;
using UnityEngine;
using Xunit;

// The rules that the jobs rest on, where they can break.
public class RuleTests : GameTest
{
    /// <summary>
    /// Looked up on each use, so it always refers to the scene of the current test.
    /// </summary>
    CustomTimeManager time { get { return Get<CustomTimeManager>("GameManager"); } }

    [Fact]
    public void FastForwardAndRewindStepUpThreeLevels()
    {
        float[] fast = new float[4], rewind = new float[4];
        for (int i = 0; i < 4; i++)
        {
            time.FastForward();
            fast[i] = time.TimeScale;
        }
        for (int i = 0; i < 4; i++)
        {
            time.Rewind();
            rewind[i] = time.TimeScale;
        }
        // Each call raises one level, 1.5, 2 then 4, and a fourth call stays at 4; Rewind mirrors
        // this with negative scales, and RewindMultiplication reads 3 at the top.
        Assert.Equal(new[] { 1.5f, 2, 4, 4 }, fast);
        Assert.Equal(3, time.RewindMultiplication);
        Assert.Equal(new[] { -1.5f, -2, -4, -4 }, rewind);
    }

    [Fact]
    public void CooldownsBlockOnlyAFreshStart()
    {
        time.FastForward();
        Run("wait 1.5");
        time.Play();
        // half of the limit used gives half the cooldown
        time.FastForward();
        // Straight after stopping, a fresh start is refused and the scale stays 1; 0.6 s later it
        // is allowed again.
        Assert.Equal(1, time.TimeScale);
        Run("wait 0.6");
        time.FastForward();
        Assert.Equal(1.5f, time.TimeScale);
        time.Pause();
        Run("wait 2.1");
        // an ability that ran out gets its full cooldown
        time.Pause();
        Assert.Equal(1, time.TimeScale);
    }

    [Fact]
    public void HigherLevelsDrainFaster()
    {
        time.FastForward();
        time.FastForward();
        time.FastForward();
        Run("wait 0.5");
        // At the top level 0.5 s of running leaves 0.5 remaining, and about 1 s ends it;
        // ActiveTimeRemaining then returns -1.
        Assert.Equal(0.5, time.ActiveTimeRemaining(), 2);
        Run("wait 0.52");
        Assert.False(time.FastTimeActive);
        Assert.Equal(-1, time.ActiveTimeRemaining());
    }

    [Fact]
    public void NegativeLimitNeverExpires()
    {
        // Reflection sets the private limit to -1, so Slow is still active after 5 s and reports 1
        // remaining.
        typeof(CustomTimeManager).GetField("SlowTimeLimit", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(time, -1f);
        time.Slow();
        Run("wait 5");
        Assert.True(time.SlowTimeActive);
        Assert.Equal(1, time.ActiveTimeRemaining());
    }

    [Fact]
    public void SameChannelDoesNotRestartTheMusic()
    {
        AudioSource music = Get<AudioSource>("MusicBox");
        Run("wait 2");
        Get<ChangeChannel>("ChannelDial").SetChannel(0);
        Run("wait 0.5");
        // Choosing the channel that already plays keeps the intro running, so it reaches its main
        // loop at the usual time.
        Assert.Equal("PastDayNL", music.clip.name);
        Assert.Equal(1, music.volume);
        Run("wait 0.6");
        Assert.Equal("PastDay", music.clip.name);
    }

    [Fact]
    public void BumpAtItsLimitStillShakes()
    {
        Bump bump = Get<Bump>("TV");
        bump.BumpOnLeft();
        Run("wait 0.4");
        bump.BumpOnLeft();
        // A left bump at state 2 leaves the state and the button offset unchanged, but it still
        // pushes the player and shakes the camera.
        Assert.Equal(2, bump.currentState);
        Assert.Equal(new Vector2(20, 0), bump.ButtonsGroup.anchoredPosition);
        Assert.Equal(2000, Get<Rigidbody2D>("Player").velocity.x);
        Assert.NotNull(Get<CinemachineBasicMultiChannelPerlin>("InGameCam").m_NoiseProfile);
    }
}
