/*
 * Tests the DodgeGame level screen and its matches: unlocks saved in PlayerPrefs under
 * DodgeGameindex, DodgeGameindex1 and DodgeGameindex2, winning by lasting out the timer, losing on
 * touching an enemy, hit points, bomb kinds and the watch-video continue. Find goes through
 * Resources.FindObjectsOfTypeAll, so inactive panels and locks can be checked too. Open counts a
 * level as open only when its button is interactable and its lock is hidden.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DodgeTests
{
    static GameObject Find(string name) => Resources.FindObjectsOfTypeAll<GameObject>().First(g => g.name == name);
    static bool Open(int level) => Find("关卡" + level).GetComponent<Button>().interactable && !Find("锁" + level).activeSelf;

    /// <summary>A device that has already saved these unlocks, back at the level buttons.</summary>
    static Play Returning(params (string key, int value)[] saved)
    {
        // The prefs are written after the first scene is up, and then the scene is loaded again so
        // that the level buttons are built from the saved values.
        var p = new Play("DodgeGame");
        foreach (var (key, value) in saved) PlayerPrefs.SetInt(key, value);
        return p.Do("load DodgeGame", "wait 0.1");
    }

    [Fact]
    public void Lasting_out_the_first_level_wins_and_next_unlocks_the_one_after_it_in_its_row()
    {
        // Level 4 is still locked, so pressing it starts no match.
        var p = new Play("DodgeGame").Do("press 关卡4", "wait 0.5");
        Assert.False(Find("VS动画").activeSelf);

        p.Do("press 关卡1", "wait 13");
        Assert.Contains("时间到了", p.Log);
        Assert.True(Find("过关界面").activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("DodgeGameindex"));

        // Winning level 1 saved DodgeGameindex 1, which opens level 4 but not level 7.
        p.Do("press 下一关", "wait 1");
        Assert.True(Open(4));
        Assert.False(Open(7));
    }

    [Fact]
    public void Dragging_the_ninja_into_the_cat_robot_loses_and_again_replays_the_scene()
    {
        var p = new Play("DodgeGame").Do("press 关卡1", "wait 2.5", "drag 0 0 0 -3 0.5", "wait 2");
        Assert.Contains("撞到敌人", p.Log);
        Assert.True(Find("失败界面").activeSelf);

        p.Do("wait 12");
        Assert.DoesNotContain("时间到了", p.Log);
        p.Clear();
        p.Do("press 再来", "wait 2");
        Assert.Contains("[scene] DodgeGame", p.Log);
        Assert.Equal(0, PlayerPrefs.GetInt("DodgeGameindex"));
    }

    [Fact]
    public void Saved_unlocks_open_each_row_and_replaying_an_earlier_level_keeps_the_further_unlock()
    {
        var p = Returning(("DodgeGameindex", 2), ("DodgeGameindex1", 4));
        // DodgeGameindex 2 opens levels 4 and 7, and DodgeGameindex1 4 opens level 5; levels 8, 6
        // and 9 stay shut.
        Assert.True(Open(4) && Open(7) && Open(5));
        Assert.False(Open(8) || Open(6) || Open(9));

        // the first level of the first row, then the second of the bombs' row
        p.Do("press 关卡1", "wait 13", "press 下一关", "wait 1", "press 关卡5", "wait 23");
        // Winning level 1 again keeps DodgeGameindex at 2 instead of lowering it; winning level 5
        // raises DodgeGameindex1 to 7, which opens level 8.
        Assert.Equal(2, PlayerPrefs.GetInt("DodgeGameindex"));
        Assert.Equal(7, PlayerPrefs.GetInt("DodgeGameindex1"));
        Assert.Equal(0, PlayerPrefs.GetInt("DodgeGameindex2"));
        p.Do("press 下一关", "wait 1");
        Assert.True(Open(8));
    }

    [Fact]
    public void The_third_rows_cat_robots_take_one_of_two_hit_points_a_touch()
    {
        // One touch takes 血2 and the match goes on; 1.5 s later 血1 is gone as well and the fail
        // panel shows.
        var p = Returning(("DodgeGameindex", 2)).Do("press 关卡7", "wait 3", "drag 0 0 0 -3 0.3", "wait 0.5");
        Assert.False(Find("血2").activeSelf);
        Assert.True(Find("血1").activeSelf);
        Assert.False(Find("失败界面").activeSelf);

        p.Do("wait 1.5");
        Assert.False(Find("血1").activeSelf);
        Assert.True(Find("失败界面").activeSelf);
    }

    [Fact]
    public void The_bombs_level_uses_its_first_kind_in_the_second_row_and_its_second_in_the_third()
    {
        var p = Returning(("DodgeGameindex1", 7)).Do("press 关卡2", "wait 1.1");
        Assert.True(Find("炸弹1").activeSelf);
        Assert.False(Find("炸弹2").activeSelf);

        p.Do("load DodgeGame", "press 关卡8", "wait 1.1");
        Assert.False(Find("炸弹1").activeSelf);
        Assert.True(Find("炸弹2").activeSelf);
    }

    [Fact]
    public void With_watch_video_set_a_touch_first_offers_the_video_whose_yes_counts_down_and_no_closes()
    {
        var p = new Play("DodgeGame");
        // Sets _watchVideoContinue on the scene's DodgeGameUI, so that a touch offers the video
        // before failing.
        Object.FindObjectOfType<DodgeGameUI>().Set("_watchVideoContinue", true);
        p.Do("press 关卡1", "wait 2.5", "drag 0 0 0 -3 0.5", "wait 1");
        Assert.True(Find("看视频界面").activeSelf);
        Assert.False(Find("失败界面").activeSelf);
        var count = Find("倒计时").GetComponent<Text>();
        var seen = new System.Collections.Generic.List<string>();
        p.Do("press 是");
        // Samples every 0.2 s for 4 s, keeping each new text while the countdown is shown.
        for (int i = 0; i < 20; i++) { p.Do("wait 0.2"); if (count.gameObject.activeSelf && !seen.Contains(count.text)) seen.Add(count.text); }
        Assert.Equal(new[] { "3", "2", "1" }, seen);
        Assert.False(count.gameObject.activeSelf);
        Assert.False(Find("看视频界面").activeSelf);

        p.Do("load DodgeGame", "wait 0.1");
        // The reloaded scene has its own DodgeGameUI, so the flag is set again.
        Object.FindObjectOfType<DodgeGameUI>().Set("_watchVideoContinue", true);
        p.Do("press 关卡1", "wait 2.5", "drag 0 0 0 -3 0.5", "wait 1", "press 否");
        Assert.False(Find("看视频界面").activeSelf);
    }
}
