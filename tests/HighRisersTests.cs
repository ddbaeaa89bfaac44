/*
 * Starts HighRisers levels from a prepared PlayerPrefs file and a seeded Random, then taps just
 * above the runner. It checks positions, height text, Time.timeScale and logged sounds. Level
 * writes the prefs file before Play loads it, so the saved level decides which level button opens.
 * Tap reads the runner's current y each time, so successive taps keep aiming above it as it
 * climbs.
 */
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class HighRisersTests
{
    /// <summary>
    /// Looked up on every access, so it always returns the Player of the scene as it stands now,
    /// including after reloads.
    /// </summary>
    static Transform Runner => GameObject.Find("Player").transform;

    /// <summary>A new device at a level: the level's button pressed once it is open, its start awaited.</summary>
    static Play Level(int level)
    {
        // A fixed seed makes the host's random draws, and so the generated tower, repeat from run
        // to run.
        Random.Source = new System.Random(13);
        // GetTempFileName creates an empty file; the single key=value line written next is what
        // PlayerPrefs.Reload in Play reads as the saved level.
        string prefs = Path.GetTempFileName();
        File.WriteAllText(prefs, "HighRisersLevel=" + level);
        return new Play("HighRisers", prefs).Do("wait 1.2", "press 关卡" + level, "wait 2");
    }

    /// <summary>A tap on the screen a little above the runner, then the time a jump takes.</summary>
    static Play Tap(Play play)
        => play.Do("click 0 " + (Runner.position.y + 3).ToString(CultureInfo.InvariantCulture), "wait 0.4");

    [Fact]
    public void Tapping_up_fifty_floors_reaches_the_end_and_next_opens_the_second_level()
    {
        var play = Level(1);
        // At most 70 taps, stopping as soon as the medal line is logged; 50 floors need 50 good
        // taps, which leaves 20 spare.
        for (int i = 0; i < 70 && !play.Log.Contains("拿到奖牌"); i++) Tap(play);
        Assert.Equal("50", GameObject.Find("高度").GetComponent<Text>().text);
        Assert.Equal("/50", GameObject.Find("总高度").GetComponent<Text>().text);
        play.Do("wait 4.5");
        Assert.Contains("[sound] 成功界面", play.Log);
        play.Do("press 下一关", "wait 1.2");
        Assert.Equal(2, PlayerPrefs.GetInt("HighRisersLevel"));
        Assert.True(GameObject.Find("关卡2").GetComponent<Button>().interactable);
    }

    [Fact]
    public void Falling_three_floors_opens_the_parachute_then_the_return_panel_and_again_replays()
    {
        var play = Level(1);
        for (int i = 0; i < 6; i++) Tap(play);
        Assert.DoesNotContain("降落伞", play.Log);
        play.Do("wait 15");
        Assert.Contains("[sound] 降落伞", play.Log);
        Assert.True(Runner.Find("跳伞").gameObject.activeSelf);
        Assert.Contains("[sound] 失败界面", play.Log);
        // Clearing the log here means the scene check below only sees lines logged by the replay,
        // not the level's first load.
        play.Clear();
        play.Do("press 再来一次", "wait 0.1");
        Assert.Contains("[scene] HighRisers", play.Log);
    }

    [Fact]
    public void With_watch_video_set_a_fall_offers_the_video_before_the_return_panel()
    {
        var play = Level(1);
        // The flag is set on the live manager before any fall, so the fall takes the video path
        // instead of the failure panel.
        Object.FindObjectOfType<HighRisersManager>()._watchVideoContinue = true;
        for (int i = 0; i < 6; i++) Tap(play);
        play.Do("wait 15");
        Assert.Contains("[sound] 降落伞", play.Log);
        Assert.True(GameObject.Find("看广告继续").activeSelf);
        Assert.DoesNotContain("失败界面", play.Log);
    }

    [Fact]
    public void A_tap_climbs_exactly_one_floor_and_a_tap_on_pause_climbs_none()
    {
        var play = Level(1);
        Assert.Equal(ScreenOrientation.Portrait, Screen.orientation);    // upright, as the device is held
        // One floor is 1.5 units: -2.8 + 1.5 = -1.3 after one tap, and two more taps give -1.3 + 3
        // = 1.7. Comparisons use 3 decimal places.
        Assert.Equal(-2.8f, Runner.position.y, 3);
        Tap(play);
        Assert.Equal(-1.3f, Runner.position.y, 3);
        Tap(Tap(play));
        Assert.Equal(1.7f, Runner.position.y, 3);
        Assert.Equal("2", GameObject.Find("高度").GetComponent<Text>().text);
        // With timeScale at 0 the click at (0, 3) must not move the runner, so y stays 1.7 until
        // 继续 restores timeScale to 1.
        play.Do("press 暂停按钮", "wait 1", "click 0 3", "wait 1");
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(1.7f, Runner.position.y, 3);
        play.Do("press 继续", "wait 0.5");
        Assert.Equal(1, Time.timeScale);
        Tap(play);
        Assert.Equal(3.2f, Runner.position.y, 3);
    }

    [Fact]
    public void The_runner_turns_round_at_each_wall_and_never_passes_one()
    {
        var play = Level(1);
        // most keeps the largest |x| reached; facing is the sign-bearing localScale.x, which flips
        // when the runner turns.
        float most = 0, facing = Runner.localScale.x;
        int turns = 0;
        for (int i = 0; i < 100; i++)
        {
            float x = Runner.position.x;
            play.Do("wait 0.04");
            most = Mathf.Max(most, Mathf.Abs(Runner.position.x));
            // A scale flip counts as a turn; otherwise the step since the last sample must go the
            // way the runner faces, so (dx · facing) > 0.
            if (Runner.localScale.x != facing) { turns++; facing = Runner.localScale.x; }
            else Assert.True((Runner.position.x - x) * facing > 0);
        }
        // 100 samples of 0.04 s cover 4 s, which holds exactly two turns, and the walls sit
        // between |x| 4 and 4.2.
        Assert.Equal(2, turns);
        Assert.InRange(most, 4, 4.2f);
        Assert.Contains("[sound] kick", play.Log);
    }

    [Fact]
    public void A_teleport_down_stops_on_the_ground_and_one_up_lands_on_the_rebuilt_tower()
    {
        var play = Level(2);
        Tap(Tap(play));
        // Level 2 starts at the same height, so two taps give -2.8 + 2 × 1.5 = 0.2.
        Assert.Equal(0.2f, Runner.position.y, 3);
        // Reflection reads HighRisersBG's private _prop array. Elements 2 and 1 are placed on the
        // runner as the down and up teleport props.
        var props = (GameObject[])typeof(HighRisersBG).GetField("_prop", BindingFlags.Instance | BindingFlags.NonPublic)
            .GetValue(Object.FindObjectOfType<HighRisersBG>());
        Object.Instantiate(props[2]).transform.position = Runner.position;
        play.Do("wait 4");
        Assert.Contains("[sound] 向下传送", play.Log);
        Assert.Equal(-2.8f, Runner.position.y, 3);                            // not 17 down: kept on the ground
        Object.Instantiate(props[1]).transform.position = Runner.position;
        play.Do("wait 4");
        Assert.InRange(Runner.position.y, 17, 19);                           // 20 up, on the iron floor the tower was rebuilt with
        // A point 0.35 below the runner must overlap a collider named 铁, which shows it stands on
        // that floor.
        Assert.Contains(Physics2D.OverlapPointAll((Vector2)Runner.position + Vector2.down * 0.35f), c => c.name == "铁");
        Assert.Equal(1, Time.timeScale);
        Assert.DoesNotContain("降落伞", play.Log);
    }
}
