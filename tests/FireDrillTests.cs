/*
 * Plays the mask-fitting scene (佩戴面具) and the fire-alarm scene (火警预警) through Play's host
 * commands. It then checks logged lines, the last animation name on DragonBones armatures, and
 * distances between scene objects. FitMask is the shared prelude that brings the mask to its
 * "Finish" animation. Mask and Gap read the live scene after each batch of commands, so every
 * assertion sees the state reached by the commands before it.
 */
using DragonBones;
using UnityEngine;
using Xunit;

public class FireDrillTests
{
    /// <summary>
    /// One click, a wait, a drag from (5, -1.5) to (-2.4, -2.4) and a last wait; once these run,
    /// the mask armature's last animation is "Finish".
    /// </summary>
    static readonly string[] FitMask = { "click 5 -1.5", "wait 2.5", "drag 5 -1.5 -2.4 -2.4", "wait 1" };

    /// <summary>
    /// GameObject.Find returns only active objects, so this throws if 面具动画 is missing or inactive
    /// rather than returning a name.
    /// </summary>
    static string Mask() => GameObject.Find("面具动画").GetComponent<UnityArmatureComponent>().animation.lastAnimationName;

    /// <summary>
    /// The Vector2 conversion drops z, so only the x/y spacing counts.
    /// </summary>
    static float Gap(string a, string b) => Vector2.Distance(GameObject.Find(a).transform.position, GameObject.Find(b).transform.position);

    [Fact]
    public void Both_children_get_their_masks_and_the_evacuation_loads()
    {
        var p = new Play("佩戴面具");
        // Each pass fits a mask, pulls the left strap 2.5 units (-4 to -6.5) and the right one 2.3
        // units (-0.8 to 1.5), both past the 2-unit threshold, then clicks on. Two passes serve
        // the two children.
        for (int i = 0; i < 2; i++)
            p.Do(FitMask).Do("drag -4 -2.7 -6.5 -2.7", "wait 0.5", "drag -0.8 -2.7 1.5 -2.7", "wait 0.5", "click -3 -2", "wait 2.5");
        p.Do("wait 6");

        Assert.Contains("完成佩戴面罩", p.Log);
        Assert.Contains("[scene] SceneLoading", p.Log);
        Assert.Contains("[scene] 火警预警", p.Log);
    }

    [Fact]
    public void A_strap_pulled_2_units_or_less_does_not_tighten()
    {
        var p = new Play("佩戴面具").Do(FitMask);
        Assert.Equal("Finish", Mask());

        // -4 to -5.9 is 1.9 units, under 2, so the animation must not change; the next drag to
        // -6.2 is 2.2 units and turns it to "Left".
        p.Do("drag -4 -2.7 -5.9 -2.7", "wait 0.5");
        Assert.Equal("Finish", Mask());
        p.Do("drag -4 -2.7 -6.2 -2.7", "wait 0.5");
        Assert.Equal("Left", Mask());

        // The right strap works the same way: -0.8 to 1.1 is 1.9 units and does nothing, while
        // -0.8 to 1.3 is 2.1 units and plays "Right".
        p.Do("drag -0.8 -2.7 1.1 -2.7", "wait 0.5");
        Assert.Equal("Left", Mask());
        p.Do("drag -0.8 -2.7 1.3 -2.7", "wait 0.5");
        Assert.Equal("Right", Mask());
    }

    [Fact]
    public void The_guests_are_led_out_of_five_floors_past_one_wrong_exit()
    {
        // The click at (10, -4) after 16 s is the wrong exit. 出口下 and 大宝 are then no longer found
        // as active, and 大宝正面 plays "NO".
        var p = new Play("火警预警").Do("wait 16", "click 10 -4");
        Assert.Null(GameObject.Find("出口下"));
        Assert.Null(GameObject.Find("大宝"));
        Assert.Equal("NO", GameObject.Find("大宝正面").GetComponent<UnityArmatureComponent>().animation.lastAnimationName);
        Assert.Contains("[sound] 出口不在这边哦", p.Log);

        // Five exits in turn (4, -4, -4, 4, -4) with 22 s between them, one per floor; the first
        // wait lets the wrong-exit reaction finish.
        p.Do("wait 2.5", "click 10 4", "wait 22", "click 10 -4", "wait 22", "click 10 -4", "wait 22", "click 10 4", "wait 22", "click 10 -4", "wait 8.5");

        // GetComponentsInChildren skips inactive objects by default, so this counts the five
        // active RoleMoveCtrl under Roles.
        Assert.Equal(5, GameObject.Find("Roles").GetComponentsInChildren<RoleMoveCtrl>().Length);
        Assert.Contains("完成迷宫关卡", p.Log);
        p.Do("wait 3.5");
        // The message line and the scene line must be adjacent in the log, so the game-over
        // message has to come directly before the loading scene.
        Assert.Contains("[message] PLAY_GAMEOVER_ANIM\n[scene] SceneLoading", p.Log);
    }

    [Fact]
    public void Followers_walk_on_until_2_units_behind_the_one_in_front_and_the_last_one_opens_the_choice()
    {
        // At 14.1 s the first follower is still more than 2 units behind, so the line has not
        // stopped and no route prompt is logged yet.
        var p = new Play("火警预警").Do("wait 14.1");
        Assert.True(Gap("大宝", "游客1") > 2);
        Assert.DoesNotContain("提示选择路线", p.Log);

        p.Do("click 10 -4", "wait 2");
        Assert.NotNull(GameObject.Find("出口下")); // no choice before the line has stopped
        // The range 1.9 to 2 means each follower stops within 0.1 of the 2-unit spacing rather
        // than overshooting it.
        Assert.InRange(Gap("大宝", "游客1"), 1.9f, 2);
        Assert.InRange(Gap("游客1", "游客2"), 1.9f, 2);
        // Exactly one match: only one member of the line logs the route prompt, even though
        // several followers stop.
        Assert.Single(System.Text.RegularExpressions.Regex.Matches(p.Log, "提示选择路线"));
    }
}
