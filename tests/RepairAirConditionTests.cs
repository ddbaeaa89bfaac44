using System.Linq;
using DragonBones;
using UnityEngine;
using Xunit;

public class RepairAirConditionTests
{
    // each screw takes two steps: out by a click, then a click where it has turned to
    static readonly string[] Screws =
    {
        "wait 1", "click -5.8 2.5", "click -5.8 0.5", "click 2.8 2.5", "click 2.8 0.5", "wait 1.3",
        "click -5.95 2.8", "click -5.95 0.8", "click 2.95 2.8", "click 2.95 0.8", "wait 5.5",
    };
    /// <summary>
    /// Clicks the filter, then two drags across it.
    /// </summary>
    static readonly string[] Filter = { "click -1.5 0.5", "wait 1.5", "drag -3 0.5 3 0.5", "wait 1.5", "drag -3 -0.5 3 -0.5", "wait 4" };
    // the bottle bobs through the gun's height 5, 7 and 9 s after it is clicked; a bullet reaches it in about 0.2 s
    const string Hit = "click 6.5 0";

    static GameObject Find(string name) => Resources.FindObjectsOfTypeAll<GameObject>().First(g => g.name == name);

    [Fact]
    public void The_level_plays_from_the_screws_to_the_wind_and_a_missed_bullet_changes_nothing()
    {
        // Shots go off at 2.5, 4.7, 6.66 and 8.62 s. With about 0.2 s of flight, the last three
        // meet the bottle near 5, 7 and 9 s; the first misses.
        var play = new Play("修理空调").Do(Screws).Do(Filter)
            .Do("click 5.5 -3", "wait 2.5", Hit, "wait 2.2", Hit, "wait 1.96", Hit, "wait 1.96", Hit, "wait 11");

        Assert.Contains("全部切完", play.Log);
        // the first bullet, fired while the bottle was still up, flew off; the three that met it are gone
        var bullets = Object.FindObjectsOfType<Transform>().Where(t => t.name == "雪种子弹(Clone)").ToList();
        Assert.Single(bullets);
        // The missed bullet stops at x -15.
        Assert.Equal(-15, bullets[0].position.x, 3);
        Assert.True(Find("风").activeSelf);
        Assert.False(Find("雪种枪").activeSelf);
        play.Do("wait 4");
        Assert.Contains("完成修空调关卡\n[message] PLAY_GAMEOVER_ANIM\n[scene] SceneLoading", play.Log.Replace("\r", ""));
    }

    [Fact]
    public void The_cover_opens_only_once_the_fourth_screw_is_out_and_a_click_while_turning_is_ignored()
    {
        new Play("修理空调").Do("wait 1", "click -5.8 2.5", "click -5.8 2.5", "wait 1.3");
        // The second click, made while the screw was turning, is ignored; the screw stays where it
        // turned to.
        Assert.True(Vector3.Distance(new Vector3(-5.95f, 2.8f), Find("螺丝1").transform.position) < 1e-3f);

        // Only three screws are turned out, so the cover stays and the filter stays hidden.
        new Play("修理空调").Do(Screws.Take(4).Concat(new[] { "wait 1.3", "click -5.95 2.8", "click -5.95 0.8", "click 2.95 2.8", "wait 5.5" }).ToArray());
        Assert.Equal(-1.5f, Find("空调盖子").transform.position.x, 3);
        Assert.False(Find("滤网").activeSelf);

        new Play("修理空调").Do(Screws);
        Assert.Equal(-20, Find("空调盖子").transform.position.x, 3);
        Assert.True(Find("滤网").activeSelf);
    }

    [Fact]
    public void The_bottle_closes_after_its_third_hit_and_not_before()
    {
        // Two hits leave the bottle in Step2, not closed.
        var play = new Play("修理空调").Do(Screws).Do(Filter).Do("click 5.5 -3", "wait 4.74", Hit, "wait 1.96", Hit, "wait 1");
        var bone = Find("雪种瓶").GetComponent<UnityArmatureComponent>();
        Assert.Equal("Step2", bone.animation.lastAnimationName);
        Assert.True(Find("雪种枪").activeSelf);

        play.Do("wait 0.96", Hit, "wait 2.5");
        // The third hit closes the bottle; the gun stays shown for about a second more.
        Assert.Equal("Close", bone.animation.lastAnimationName);
        Assert.True(Find("雪种枪").activeSelf);
        play.Do("wait 1");
        Assert.False(Find("雪种枪").activeSelf);
    }
}
