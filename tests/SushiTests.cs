/*
 * Plays the sliding-block puzzle 寿司华容道 by dragging blocks. It checks block positions, the clock
 * text, the PlayerPrefs keys huarongdaoLevel and playHuarongdaoTimes, and the logged ad and sound
 * lines. SolveLevel1 and SolveLevel2 clear the first and second levels when each is followed by
 * SlideOut; each test starts a fresh device, so the saved level begins empty.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class SushiTests
{
    /// <summary>
    /// Each drag carries a fifth number, passed to the host as written.
    /// </summary>
    const string SolveLevel1 = "drag 0.5 0 0.5 -1 0.5", SolveLevel2 = "drag 1.5 1 1.5 2 0.5", SlideOut = "drag -2 0.5 3.5 0.5 1";

    static float Y(string name) => GameObject.Find(name).transform.position.y;

    [Fact]
    public void A_level_is_solved_by_sliding_the_dishes_aside_and_the_sushi_out()
    {
        var play = new Play("寿司华容道").Do("wait 0.5");
        Assert.Contains("是第一次运行，启动教学", play.Log);
        // The clock starts at 00:59 and counts down to the fail at 00:00.
        Assert.Equal("00:59", GameObject.Find("时间").GetComponent<UnityEngine.UI.Text>().text);
        play.Do("drag 0.5 0 0.5 1.5 0.5");
        Assert.Equal(0, Y("碗"), 3);                       // stopped by the long plate above it
        play.Do(SolveLevel1);
        Assert.Equal(-1, Y("碗"), 3);
        play.Do(SlideOut, "wait 2.5");
        Assert.Contains("[sound] 小游戏通关", play.Log);
        Assert.True(GameObject.Find("恭喜通关").activeSelf);
        // Solving level 1 saves 2 as the next level.
        Assert.Equal(2, PlayerPrefs.GetInt("huarongdaoLevel"));
        play.Do("wait 60");                                  // the clock's end does not fail a solved level
        Assert.DoesNotContain("小游戏失败", play.Log);
    }

    [Fact]
    public void A_block_moves_on_its_own_axis_only_and_stops_at_the_walls()
    {
        // The bowl, dragged toward (0.9, -3), moves only along y and stops at -2. The sushi,
        // dragged left to -5, stays at x -2 where it started.
        new Play("寿司华容道").Do("drag 0.5 0 0.9 -3 0.5", "drag -2 0.5 -5 0.5 0.5");
        Assert.Equal(new Vector3(0.5f, -2), GameObject.Find("碗").transform.position);
        Assert.Equal(new Vector3(-2, 0.5f), GameObject.Find("寿司").transform.position);
    }

    [Fact]
    public void The_saved_level_advances_wraps_after_the_last_and_ads_come_from_the_second_counted_play()
    {
        var play = new Play("寿司华容道").Do(SolveLevel1, SlideOut, "wait 2.5", "press 下一关", "wait 0.1");
        Assert.Equal("2", GameObject.Find("关卡数").GetComponent<UnityEngine.UI.Text>().text);
        Assert.Contains("并不是第一次运行", play.Log);
        Assert.DoesNotContain("[ad]", play.Log);
        play.Do(SolveLevel2, SlideOut, "wait 2.5");
        Assert.Contains("关卡已经全部通关", play.Log);
        // Solving level 2 logs that all levels are done, and the saved level wraps back to 1.
        Assert.Equal(1, PlayerPrefs.GetInt("huarongdaoLevel"));
        play.Do("press 下一关", "wait 0.1", SolveLevel1, SlideOut, "wait 2.5");
        Assert.Equal(2, PlayerPrefs.GetInt("playHuarongdaoTimes"));
        // After two counted plays exactly one Show(False) ad is logged, and none was logged before
        // the second.
        Assert.Single(Regex.Matches(play.Log, @"\[ad\] Show\(False\)"));
    }

    [Fact]
    public void The_fail_panel_shows_when_the_clock_reaches_zero_and_return_goes_to_the_title()
    {
        // At 59.9 s no fail line is logged; 0.2 s later the fail panel shows and the clock reads
        // 00:00.
        var play = new Play("寿司华容道").Do("wait 59.9");
        Assert.DoesNotContain("小游戏失败", play.Log);
        play.Do("wait 0.2");
        Assert.Contains("[sound] 小游戏失败", play.Log);
        Assert.True(GameObject.Find("游戏结束").activeSelf);
        Assert.Equal("00:00", GameObject.Find("时间").GetComponent<UnityEngine.UI.Text>().text);
        play.Do("press 返回", "wait 2.5");
        Assert.Contains("[scene] 游戏入口", play.Log);
    }
}
