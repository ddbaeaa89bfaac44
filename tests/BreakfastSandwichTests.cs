/*
 * Plays the sandwich breakfast: frying the egg under fire control, toasting two slices, buttering,
 * stacking and cutting, and plating. Besides wait, drag and click, Play takes press with an object
 * name. Some tests reach components through Object.FindObjectOfType to read fire size, frying
 * progress or an animator flag. Tests that depend on random layout reseed Random.Source first.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static System.FormattableString;

public class BreakfastSandwichTests
{
    static GameObject Find(string name) => GameObject.Find(name);
    /// <summary>
    /// Builds a drag that starts at the object's current position. Invariant keeps '.' as the
    /// decimal separator in any culture, e.g. "drag -4.2 -0.5 0 0".
    /// </summary>
    static string DragTo(GameObject go, float x, float y) => Invariant($"drag {go.transform.position.x} {go.transform.position.y} {x} {y}");
    static string Butter = "drag 0 0.5 2 0.5", ButterBack = "drag 2 0.5 -2 0.5";

    [Fact]
    public void Frying_the_egg_through_its_four_phases_hands_over_to_the_toast()
    {
        var p = new Play("煎鸡蛋").Do("wait 1", "press 加火", "drag -6 -3 -1 -0.5", "wait 1.2", "press 开关",
            "wait 2.2", "press 加火", "press 加火", "wait 2.2", "press 减火", "drag -6 -2 -1 -0.5", "wait 3.4",
            "press 减火", "press 减火", "drag -4.2 -0.5 -4.2 2", "wait 3.2");
        Assert.True(Object.FindObjectOfType<FryItemCallBack>().GetComponent<Animator>().GetBool("Move"));
        p.Do("press 减火", "click 1.5 -4", "wait 3.2");
        Assert.Contains("完成煎东西\n[message] SHOW_PROGRESS 烤面包\n停止煎东西音效\n[scene] SceneLoading", p.Log);
    }

    [Fact]
    public void Fry_Progress_waits_for_the_wanted_fire_size_and_the_phase_prefab()
    {
        var p = new Play("煎鸡蛋").Do("wait 1", "drag -6 -3 -1 -0.5", "wait 1.2", "press 开关", "press 加火");
        var fire = Object.FindObjectOfType<Fry_FireProgress>();
        var fry = Object.FindObjectOfType<Fry_Progress>();
        Assert.Equal(3, fire.GetFireSize());
        // One 加火 press before the wait gives fire size 3; after 2.2 s the frying is waiting, and
        // the next press makes it 4.
        p.Do("wait 2.2", "press 加火");
        Assert.True(fry.IsWait());
        Assert.Equal(4, fire.GetFireSize());
        p.Do("press 加火", "wait 2.2", "press 减火", "press 减火");
        Assert.Equal(4, fire.GetFireSize());
        // Progress holds still for a full second until the item at (-6,-2) is dragged in, and then
        // it moves on.
        float at = fry.GetProgress();
        p.Do("wait 1");
        Assert.Equal(at, fry.GetProgress());
        p.Do("drag -6 -2 -1 -0.5", "wait 1.5");
        Assert.True(fry.GetProgress() > at);
    }

    [Fact]
    public void Toasting_two_slices_one_popped_early_and_caught_one_timed_out_hands_over()
    {
        var p = new Play("烤面包").Do("wait 3", "click 2.5 -2");
        Assert.DoesNotContain("面包弹起", p.Log);
        p.Do("wait 2", "click 2.5 -2", "click 2.5 -2", "wait 0.3", "click 0 0.5", "click 0 0.5", "wait 2.2");
        Assert.DoesNotContain("完成烤面包", p.Log);                                    // the switch and the slice clicked twice: one slice
        // 11.5 s more lets the slice run out, so both 面包弹起 and 时间到 are logged before the
        // hand-over.
        p.Do("wait 8", "wait 3.5");
        Assert.Contains("面包弹起", p.Log);
        Assert.Contains("时间到", p.Log);
        Assert.Contains("完成烤面包\n[message] SHOW_PROGRESS 涂牛油拼三明治", p.Log);
    }

    [Fact]
    public void The_toaster_button_pops_the_slice_only_between_minus_90_and_minus_135_degrees()
    {
        var p = new Play("烤面包").Do("wait 5");
        Assert.NotNull(Object.FindObjectOfType<Tips_Touch>().transform.Find("Finger"));
        // A click at 7 s neither pops the slice nor ends the toasting; 1.3 s later 时间到 comes on
        // its own.
        p.Do("wait 2", "click 2.5 -2");
        Assert.DoesNotContain("面包弹起", p.Log);
        Assert.DoesNotContain("时间到", p.Log);
        p.Do("wait 1.3");
        Assert.Contains("时间到", p.Log);
    }

    [Fact]
    public void Buttering_folding_twice_and_cutting_hands_over_to_plating()
    {
        // Seed 9 makes the scene's Random.Range draws the same on every run.
        Random.Source = new System.Random(9);
        var p = new Play("涂牛油拼三明治").Do("wait 0.5", Butter, ButterBack, "wait 3.5");
        foreach (var f in new[] { "生菜", "煎蛋", "火腿" }) p.Do(DragTo(Find(f), 0, 0), "wait 1.5");
        p.Do("wait 2", Butter, ButterBack, "wait 3.5");
        foreach (var f in new[] { "芝士", "面包片" }) p.Do(DragTo(Find(f), 0, 0), "wait 1.5");
        // Polls in 0.1 s steps, up to 4 s, until the cutting clone appears.
        for (int i = 0; i < 40 && Find("切三明治(Clone)") == null; i++) p.Do("wait 0.1");  // the knife cut as soon as it shows
        p.Do("drag 0 2 0 -1.5", "wait 1.5");
        Assert.Contains("完成涂拼\n", p.Log);
        Assert.Contains("完成涂拼切\n[message] ShowGameOverEffect TheLastStep\n[message] SHOW_PROGRESS 摆盘", p.Log);
    }

    [Fact]
    public void Only_the_marked_food_may_be_laid_any_other_goes_back_where_it_was()
    {
        Random.Source = new System.Random(3);
        var p = new Play("涂牛油拼三明治").Do("wait 0.5", Butter, ButterBack, "wait 3.5");
        var foods = new[] { "生菜", "煎蛋", "火腿" }.Select(Find).ToArray();
        // Before each food is laid, every food after it in the list is dragged to the centre and
        // must snap back; under seed 3 the test takes the list order as the marked order.
        for (int i = 0; i < foods.Length; i++)
        {
            foreach (var other in foods.Skip(i + 1))
            {
                Vector3 from = other.transform.position;
                p.Do(DragTo(other, 0, 0), "wait 0.5");
                Assert.True(Vector2.Distance(from, other.transform.position) < 0.01f);
            }
            p.Do(DragTo(foods[i], 0, 0), "wait 1.5");
            // A laid food ends on the marker object named by its own name plus 位置.
            Assert.True(Vector2.Distance(Find(foods[i].name + "位置").transform.position, foods[i].transform.position) < 0.01f);
        }
        p.Do("wait 2.1");
        Assert.NotNull(Find("涂牛油(Clone)"));
    }

    [Fact]
    public void Plating_the_sandwich_with_cream_and_blueberry_ends_the_game()
    {
        // The shared GameData dish decides which pieces 摆盘 shows.
        SingletonNormal<GameData>.Instance.CurDish = Dish.三明治;
        // A drag ending at (0,3.5) misses, so 三明治1 goes back to (-6,2).
        var p = new Play("摆盘").Do("wait 0.5", "drag -6 2 0 3.5", "wait 0.5");
        Assert.True(Vector2.Distance(new Vector2(-6, 2), Find("三明治1").transform.position) < 0.01f);
        p.Do("drag -6 2 -1.2 0.6", "drag -6 -2 1.2 0.6", "drag 6 2 0 -1.5", "drag 6 -2 6 -2 2.1", "drag 6 -2 1.8 -1.6");
        Assert.Equal(1, Find("奶油").GetComponent<SpriteRenderer>().color.a);
        Assert.Contains("完成三明治摆盘", p.Log);
        p.Do("wait 2.1");
        Assert.Contains("[message] PLAY_GAMEOVER_ANIM", p.Log);
    }
}
