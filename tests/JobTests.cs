/*
 * Drives each game behaviour end to end on a Level scene that the base class loads afresh for
 * every test. Each test finds objects and components by name and calls their public methods, or
 * feeds input and time through Run commands such as hold, release, touch, part, key and wait. It
 * then asserts on the component state that results. Parallel runs are switched off for the
 * assembly, so shared static state such as the time scale, the pad buttons and the quit flag is
 * only touched by one test at a time.
 */
using System.Linq;
using Cinemachine;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// One test for each job of the game.
public class JobTests : GameTest
{
    [Fact]
    public void ChannelDialShowsThatEraAlone()
    {
        ChangeChannel dial = Get<ChangeChannel>("ChannelDial");
        // A dial value of 0.4 selects channel 2, so the counter reads 2 and only the middle era
        // object is active.
        dial.SetChannel(0.4f);
        Assert.Equal("2", dial.counter.text);
        Assert.Equal(new[] { false, true, false }, ErasActive());
        dial.SetChannel(1);
        Assert.Equal("1", dial.counter.text);
        Assert.Equal(new[] { true, false, false }, ErasActive());
        // near the top the dial rounds to 1 and wraps to the first channel
        dial.SetChannel(0.4f);
        // Going from 0.4 to 0.9 checks the wrap from another channel, not just a repeat of setting
        // 1.
        dial.SetChannel(0.9f);
        Assert.Equal("1", dial.counter.text);
        Assert.Equal(new[] { true, false, false }, ErasActive());
    }

    [Fact]
    public void EraMusicFadesInTheIntroThenLoopsTheMainTrack()
    {
        AudioSource music = Get<AudioSource>("MusicBox");
        // Switching to channel 2 starts the Present music, so the clip names below are the Present
        // ones.
        Get<ChangeChannel>("ChannelDial").SetChannel(0.4f);
        // After 2.5 s the clip ending in NL is playing at full volume without looping; one more
        // second hands over to the looping main clip of the same era.
        Run("wait 2.5");
        Assert.Equal("PresentDayNL", music.clip.name);
        Assert.Equal(1, music.volume);
        Assert.False(music.loop);
        Run("wait 1");
        Assert.Equal("PresentDay", music.clip.name);
        Assert.True(music.loop && music.isPlaying);
    }

    [Fact]
    public void BrightnessTogglesDayAndNight()
    {
        // One toggle swaps the button sprite to Moon, sets the pressed sprite to Sun and clears
        // isDayTime.
        Get<BrightnessController>("BrightnessButton").Toggle();
        Assert.Equal("Moon", Get<Image>("BrightnessButton").sprite.name);
        Assert.Equal("Sun", Get<Button>("BrightnessButton").spriteState.pressedSprite.name);
        Assert.False(Get<dayNight>("GameManager").isDayTime);
        Run("wait 2");
        // With the dial untouched the era stays Past, so the night intro clip of Past is playing.
        Assert.Equal("PastNightNL", Get<AudioSource>("MusicBox").clip.name);
    }

    [Fact]
    public void LevelTriggerActivatesTheLevelInEveryEra()
    {
        // Level1 exists once under each of the three eras and starts inactive in all of them.
        GameObject[] levels = SceneManager.objects.Where(g => g.name == "Level1").ToArray();
        Assert.Equal(3, levels.Length);
        Assert.All(levels, level => Assert.False(level.activeSelf));
        Run("touch Player LevelTrigger 0 1", "wait 0.04");
        Assert.All(levels, level => Assert.True(level.activeSelf));
        // The trigger removes itself once used, and the era selection stays at Past.
        Assert.DoesNotContain(SceneManager.objects, g => g.name == "LevelTrigger");
        Assert.Equal(new[] { true, false, false }, ErasActive());
    }

    [Fact]
    public void BumpTiltsTheTv()
    {
        Bump bump = Get<Bump>("TV");
        AntennaController antennas = Get<AntennaController>("Antennas");
        CinemachineBasicMultiChannelPerlin noise = Get<CinemachineBasicMultiChannelPerlin>("InGameCam");
        float target = antennas.targetAngle;
        // A left bump raises the state to 2, and every other check below shifts to the right: the
        // TV sprite, the button group, the camera viewport, the follow offset, a push of 2000 on
        // the player, the shake noise and the pad vibration.
        bump.BumpOnLeft();
        Assert.Equal(2, bump.currentState);
        Assert.Equal("TVRight", bump.tvImage.sprite.name);
        Assert.Equal(new Vector2(20, 0), bump.ButtonsGroup.anchoredPosition);
        Assert.Equal(0.1f, Camera.main.rect.x);
        Assert.Equal(3, Get<CinemachineTransposer>("InGameCam").m_FollowOffset.x);
        Assert.Equal(2000, Get<Rigidbody2D>("Player").velocity.x);
        Assert.Equal("BumpNoise", noise.m_NoiseProfile.name);
        Assert.Equal(0.2f, Pad.vibrationLevel);
        // After 0.4 s the shake noise profile is cleared, and the antennas have been given a new
        // target angle.
        Run("wait 0.4");
        Assert.Null(noise.m_NoiseProfile);
        Assert.NotEqual(target, antennas.targetAngle);
        // Three right bumps from state 2 end at 0, not -1, so the state stops at its lower end;
        // state 0 mirrors state 2 with negated offsets.
        bump.BumpOnRight();
        bump.BumpOnRight();
        bump.BumpOnRight();
        Assert.Equal(0, bump.currentState);
        Assert.Equal("TVLeft", bump.tvImage.sprite.name);
        Assert.Equal(-3, Get<CinemachineTransposer>("InGameCam").m_FollowOffset.x);
        Assert.Equal(new Vector2(-20, 0), bump.ButtonsGroup.anchoredPosition);
    }

    [Fact]
    public void AntennasSetTheStatic()
    {
        AntennaController antennas = Get<AntennaController>("Antennas");
        OLDTVScreen screen = Get<OLDTVScreen>("Main Camera");
        // currentAngle lags behind targetAngle: 0.1 s after the target becomes 50 it reads 40.
        antennas.targetAngle = 50;
        Run("wait 0.1");
        Assert.Equal(40, antennas.currentAngle, 3);
        // The noise magnitude follows the current angle, with the same 0.14 added in both
        // expectations, so it reaches 1.14 once the target is 100.
        Assert.Equal(0.5 + 0.14, screen.noiseMagnetude, 3);
        antennas.targetAngle = 100;
        Run("wait 0.1");
        Assert.Equal(1 + 0.14, screen.noiseMagnetude, 3);
    }

    [Fact]
    public void StaticScrollsAndWraps()
    {
        OLDTVScreen screen = Get<OLDTVScreen>("Main Camera");
        Run("wait 1");
        // staticVertical reads 0.51 after one second and is back near zero after the next, so it
        // wraps instead of growing past 1.
        Assert.Equal(0.51, screen.staticVertical, 3);
        Run("wait 1");
        Assert.InRange(screen.staticVertical, 0, 0.02);
    }

    [Fact]
    public void MainMenuOpensAndClosesItsPanels()
    {
        // Load swaps the Level scene from the constructor for Menu, resetting buttons and the time
        // scale first.
        Load("Menu");
        ButtonManager menu = Get<ButtonManager>("Menu");
        GameObject[] panels = { menu.SettingsMenu, menu.ControlsMenu, menu.CreditsMenu, menu.LevelsMenu };
        menu.SettingsOpen();
        menu.ControlsOpen();
        menu.CreditsOpen();
        menu.LevelSelect();
        // Each open call shows its own panel without closing the others, and BacktoMenu hides all
        // four at once.
        Assert.All(panels, panel => Assert.True(panel.activeSelf));
        menu.BacktoMenu();
        Assert.All(panels, panel => Assert.False(panel.activeSelf));
        // Escape shows the pause menu and B hides it, each after one frame.
        Run("key Escape", "wait 0.02");
        Assert.True(menu.PauseMenu.activeSelf);
        Run("key B", "wait 0.02");
        Assert.False(menu.PauseMenu.activeSelf);
        menu.CloseGame();
        Assert.True(Application.quitRequested);
        // The flag is cleared so the recorded quit request does not carry over to later tests.
        Application.quitRequested = false;
        menu.LoadScene("Level");
        // The scene change only takes effect after a frame, so the active scene is checked after a
        // wait.
        Run("wait 0.02");
        Assert.Equal("Level", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void EscapePausesAndResumes()
    {
        // Escape freezes the global time scale and shows PauseMenu; a second Escape restores scale
        // 1 and hides it.
        Run("key Escape", "wait 0.02");
        Assert.Equal(0, Time.timeScale);
        Assert.True(Program.Find("PauseMenu").activeSelf);
        Run("key Escape", "wait 0.02");
        Assert.Equal(1, Time.timeScale);
        Assert.False(Program.Find("PauseMenu").activeSelf);
    }

    [Fact]
    public void ButtonSoundsAlternate()
    {
        ButtonsAudio sounds = Get<ButtonsAudio>("ButtonSounds");
        AudioSource source = Get<AudioSource>("ButtonSounds");
        // Play alternates between the On and Off clips, and PlayPush after an Off switches back to
        // On.
        sounds.Play();
        Assert.Equal("On", source.clip.name);
        Assert.True(source.isPlaying);
        sounds.Play();
        Assert.Equal("Off", source.clip.name);
        sounds.PlayPush();
        Assert.Equal("On", source.clip.name);
    }

    [Fact]
    public void TimeAbilitiesSetTheTimeScale()
    {
        CustomTimeManager time = Get<CustomTimeManager>("GameManager");
        time.FastForward();
        Assert.Equal(1.5f, time.TimeScale);
        // Starting Rewind while fast forward runs gives a negative scale and clears
        // FastTimeActive, so only one ability runs at a time.
        time.Rewind();
        Assert.Equal(-1.5f, time.TimeScale);
        Assert.False(time.FastTimeActive);
        time.Slow();
        Assert.Equal(0.25f, time.TimeScale);
        time.Play();
        Assert.Equal(1, time.TimeScale);
        time.Pause();
        Assert.Equal(0, time.TimeScale);
        // The pause ends by itself within 2.1 s, and the scale returns to 1.
        Run("wait 2.1");
        Assert.Equal(1, time.TimeScale);
        Assert.False(time.PauseTimeActive);
    }

    [Fact]
    public void IntenseMovesJumpDashWallJumpAndDropDown()
    {
        Rigidbody2D body = Get<Rigidbody2D>("Player");
        // Ground touched in direction (0, 1) refills the jump, and one jump frame sets an upward
        // speed of 600; part ends the contact so the next step starts airborne.
        Run("touch Player Ground 0 1", "wait 0.02", "hold Jump", "wait 0.02", "release Jump", "part Player Ground");
        Assert.Equal(600, body.velocity.y);
        body.velocity = Vector2.zero;
        // a steep untagged wall on either side refills no jump
        Run("touch Player Ground -1 0", "wait 0.02", "hold Jump", "wait 0.02", "release Jump", "part Player Ground");
        Assert.Equal(Vector2.zero, body.velocity);
        // two half frames push as far as one whole frame
        Run("hold Right");
        Engine.RunFrame(0.01f);
        Engine.RunFrame(0.01f);
        Run("release Right", "wait 0.02", "hold Right", "wait 0.02", "release Right");
        // A second press of Right soon after the first is a dash, and it sets the Dash clip on the
        // player's audio source.
        Assert.Equal(50 + 50 + 40 * 50, body.velocity.x);
        Assert.Equal("Dash", Get<AudioSource>("Player").clip.name);
        body.velocity = Vector2.zero;
        // A Wall contact gives a jump of 900 at 45 degrees, so each component is 900/√2, about
        // 636.4.
        Run("touch Player Wall 1 0", "wait 0.02", "hold Jump", "wait 0.02", "release Jump", "part Player Wall");
        Assert.Equal(900 / System.Math.Sqrt(2), body.velocity.x, 2);
        Assert.Equal(900 / System.Math.Sqrt(2), body.velocity.y, 2);
        BoxCollider2D box = Get<BoxCollider2D>("Player");
        // Down with Jump on a Ledge turns the collider into a trigger so the player drops through,
        // and it is solid again 0.5 s later.
        Run("touch Player Ledge 0 1", "wait 0.02", "hold Down", "hold Jump", "wait 0.02");
        Assert.True(box.isTrigger);
        Run("wait 0.5");
        Assert.False(box.isTrigger);
    }

    [Fact]
    public void StealthMovesRollCrawlAndHide()
    {
        PlayerMovement player = Get<PlayerMovement>("Player");
        Rigidbody2D body = Get<Rigidbody2D>("Player");
        BoxCollider2D box = Get<BoxCollider2D>("Player");
        Bush bush = Get<Bush>("Bush");
        // SwitchMode moves to Stealth, where a single tap of Right gives 40, not the 50 seen in
        // Intense mode.
        player.SwitchMode();
        Run("hold Right", "wait 0.02", "release Right");
        Assert.Equal(40, body.velocity.x);
        Run("wait 0.02", "hold Right", "wait 0.02", "release Right");
        Assert.Equal(40 + 40 + 20 * 50, body.velocity.x);
        Run("hold Down", "wait 0.02");
        // Crawling cuts the box height from 0.769 to 0.379 and plays the Crawl clip; releasing
        // Down restores it.
        Assert.Equal(0.379f, box.size.y);
        Assert.Equal("Crawl", Get<AudioSource>("Player").clip.name);
        Run("release Down", "wait 0.02");
        Assert.Equal(0.769f, box.size.y);
        body.velocity = Vector2.zero;
        Run("hold Up", "wait 0.02", "release Up");
        // Up near the bush sets the hiding flag on both the player and the bush, and a Left move
        // clears both.
        Assert.True(player.isHiding && bush.hidingHere);
        Run("hold Left", "wait 0.02", "release Left");
        Assert.False(player.isHiding || bush.hidingHere);
        // leaving Stealth while crawling restores the full height
        Run("hold Down", "wait 0.02");
        player.SwitchMode();
        Run("release Down", "wait 0.02");
        Assert.Equal(0.769f, box.size.y);
    }

    [Fact]
    public void ResetPutsThePlayerBackAtRest()
    {
        PlayerMovement player = Get<PlayerMovement>("Player");
        player.transform.position = new Vector3(5, 5, 0);
        Get<Rigidbody2D>("Player").velocity = new Vector2(3, 3);
        // Reset zeroes both the position and the velocity, not just one of them.
        player.Reset();
        Assert.Equal(Vector2.zero, (Vector2)player.transform.position);
        Assert.Equal(Vector2.zero, Get<Rigidbody2D>("Player").velocity);
    }

    [Fact]
    public void GravityPlatformSinksUnderALoadAndReturns()
    {
        Transform platform = Program.Find("GravityPlatform").transform;
        CustomTimeManager time = Get<CustomTimeManager>("GameManager");
        // The expected depths below scale with this mass, so it sets how far the platform sinks
        // per step.
        Get<Rigidbody2D>("Player").mass = 2;
        time.FastForward();
        Run("touch Player GravityPlatform 0 1", "wait 1");
        // mass 2 at time scale 1.5 for the 49 fixed steps after the one that landed it
        Assert.Equal(-2 * 1.5 * 0.02 * 49, platform.position.y, 3);
        // another body parting leaves the load in place
        Run("touch Ground GravityPlatform 0 -1", "wait 0.02", "part Ground GravityPlatform");
        float depth = platform.position.y;
        Run("wait 0.02");
        // The platform keeps sinking after the other body parts, because the player's load is
        // still on it.
        Assert.True(platform.position.y < depth);
        // Play sets the scale back to 1 before the player leaves, so the return runs at normal
        // speed and ends at the rest point (10, 0) within 3.2 s.
        time.Play();
        Run("part Player GravityPlatform", "wait 3.2");
        Assert.Equal(new Vector2(10, 0), (Vector2)platform.position);
        // a landing slightly off the vertical still loads it
        Run("touch Player GravityPlatform 0.1 1", "wait 0.5");
        // 0.5 s is 25 fixed steps of 0.02; the step that lands the player does not sink it, which
        // leaves 24 steps at mass 2.
        Assert.Equal(-2 * 0.02 * 24, platform.position.y, 3);
        Get<gravityPlatform>("GravityPlatform").Reset();
        Assert.Equal(new Vector2(10, 0), (Vector2)platform.position);
    }

    [Fact]
    public void PivotingPlatformSwingsWithCustomTime()
    {
        Transform pivot = Program.Find("PivotPlatform").transform;
        CustomTimeManager time = Get<CustomTimeManager>("GameManager");
        Run("wait 1");
        // The angle is a linear swing from -30 over 1.02 s of custom time; Pause holds it
        // unchanged, and 0.4 s of Rewind at -1.5 takes 0.6 s off that time.
        Assert.Equal(-30 + 60 * 1.02 * 0.5, pivot.localEulerAngles.z, 2);
        time.Pause();
        Run("wait 1");
        Assert.Equal(-30 + 60 * 1.02 * 0.5, pivot.localEulerAngles.z, 2);
        time.Rewind();
        Run("wait 0.4");
        Assert.Equal(-30 + 60 * (1.02 - 0.4 * 1.5) * 0.5, pivot.localEulerAngles.z, 2);
    }

    [Fact]
    public void PlatformsMoveAndGlitch()
    {
        Transform moving = Program.Find("MovingPlatform").transform;
        CustomTimeManager time = Get<CustomTimeManager>("GameManager");
        Run("wait 1");
        time.Pause();
        Run("wait 0.5");
        // paused halfway, it holds there
        Assert.Equal(22, moving.position.x, 1);
        time.Play();
        Run("wait 0.98");
        Assert.Equal(24, moving.position.x, 2);
        Run("wait 2");
        Assert.Equal(20, moving.position.x, 0);
        GameObject glitch = Program.Find("GlitchPlatform");
        Run("touch Player GlitchPlatform 0 1", "wait 0.9");
        // The glitch platform stays solid for 0.9 s after the touch; by 1.1 s its collider and
        // renderer are both off.
        Assert.True(glitch.GetComponent<Collider2D>().enabled);
        Run("wait 0.2");
        Assert.False(glitch.GetComponent<Collider2D>().enabled || glitch.GetComponent<SpriteRenderer>().enabled);
    }

    [Fact]
    public void PulleyMovesTheOtherPlatformAlongTheRope()
    {
        Transform first = Program.Find("PulleyA").transform, second = Program.Find("PulleyB").transform;
        LineRenderer rope = Get<LineRenderer>("Pulley");
        first.position = new Vector3(38, -2, 0);
        Run("wait 0.02");
        // Moving A down by 2 raises B by 2, and the rope runs up from A to height 5, across to B's
        // x, then down to B.
        Assert.Equal(new Vector2(42, 2), (Vector2)second.position);
        Assert.Equal(4, rope.positionCount);
        Assert.Equal(new Vector2[] { new Vector2(38, -2), new Vector2(38, 5), new Vector2(42, 5), new Vector2(42, 2) },
            Enumerable.Range(0, 4).Select(i => (Vector2)rope.GetPosition(i)));
        Get<pulleyPlatforms>("Pulley").Reset();
        // Reset puts both ends back at height 0.
        Assert.Equal(new Vector2(38, 0), (Vector2)first.position);
        Assert.Equal(new Vector2(42, 0), (Vector2)second.position);
    }

    [Fact]
    public void GarbageFallsByDayOnly()
    {
        Run("wait 3.1");
        GameObject[] garbage = SceneManager.objects.Where(g => g.name == "garbage(Clone)").ToArray();
        // one piece at a time, the next only after it falls past -30
        Assert.Single(garbage);
        // The piece spawns at x 49 or 51, with the Can or the Bag sprite, while the kill zone is
        // on by day.
        Assert.All(garbage, g => Assert.Contains(g.transform.position.x, new[] { 49f, 51f }));
        Assert.All(garbage, g => Assert.Contains(g.GetComponent<SpriteRenderer>().sprite.name, new[] { "Can", "Bag" }));
        Assert.True(Get<killZone>("KillZone").enabled);
        // Moving the piece below -30 destroys it, and within 3.1 s exactly one new piece replaces
        // it.
        garbage[0].transform.position = new Vector3(49, -31, 0);
        Run("wait 3.1");
        Assert.DoesNotContain(garbage[0], SceneManager.objects);
        Assert.Single(SceneManager.objects, g => g.name == "garbage(Clone)");
        Get<BrightnessController>("BrightnessButton").Toggle();
        Run("wait 0.02");
        // The count is taken one frame after the toggle to night; later, no new objects appear and
        // the kill zone is off.
        int count = SceneManager.objects.Count;
        Run("wait 3.1");
        Assert.False(Get<killZone>("KillZone").enabled);
        Assert.Equal(count, SceneManager.objects.Count);
    }

    [Fact]
    public void KillZoneReloadsTheLevel()
    {
        GameObject player = Program.Find("Player");
        Run("touch Player KillZone 0 1", "wait 0.04");
        Assert.Equal("Level", SceneManager.GetActiveScene().name);
        // Touching the kill zone reloads Level, so the old Player object is gone and a new one
        // exists under the same name.
        Assert.DoesNotContain(player, SceneManager.objects);
        Assert.NotNull(Program.Find("Player"));
    }

    [Fact]
    public void TriggerMovesUnderTheActiveTriggerDad()
    {
        GameObject trigger = Program.Find("Trigger");
        Get<ChangeChannel>("ChannelDial").SetChannel(0.4f);
        // With channel 2 active, Doit reparents the trigger under TriggerDad2 and removes only its
        // AddToTriggerDad component, keeping the object.
        trigger.GetComponent<AddToTriggerDad>().Doit();
        Assert.Equal("TriggerDad2", trigger.transform.parent.gameObject.name);
        Assert.Null(trigger.GetComponent<AddToTriggerDad>());
        Assert.Contains(trigger, SceneManager.objects);
    }
}
