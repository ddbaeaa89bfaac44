/*
 * Plays the dough-stick breakfast from choosing it on the menu through straining eggs, kneading,
 * cutting, frying and plating. Each test builds a Play on a scene and feeds it wait, drag, click
 * and load commands. It then checks positions, DragonBones animation names and the order of the
 * [sound], [message] and [scene] lines in Play.Log. Heard records the MessageCenter messages sent
 * during a test as a list.
 */
using System;
using System.Collections.Generic;
using DragonBones;
using UnityEngine;
using Xunit;

public class BreakfastDoughTests
{
    /// <summary>
    /// EggIn drags from (-5,0) to (1,-1) and drops each item into the bowl in both 过滤鸡蛋 and 和面团.
    /// Fold drags right from (-1,-1) to (3,-1). Sticks clicks at x 8 with y 2.6, -0.8 and -4,
    /// waiting 1.2 s after each.
    /// </summary>
    const string EggIn = "drag -5 0 1 -1", Fold = "drag -1 -1 3 -1";
    static readonly string[] Sticks = { "click 8 2.6", "wait 1.2", "click 8 -0.8", "wait 1.2", "click 8 -4", "wait 1.2" };

    static string Anim(string name) => GameObject.Find(name).GetComponent<UnityArmatureComponent>().animation.lastAnimationName;

    /// <summary>Plays with the messages named kept in the order they came.</summary>
    static void Heard(string[] messages, Action<List<string>> play)
    {
        var heard = new List<string>();
        // Each handler adds its message name, plus a space and the event's Key when the event is
        // not null, e.g. "Play_Bone_Anim AddFlour".
        var handlers = Array.ConvertAll(messages, m => (MessageHandler)(e => heard.Add(m + (e == null ? "" : " " + e.Key))));
        for (int i = 0; i < messages.Length; i++) MessageCenter.AddMsgListener(messages[i], handlers[i]);
        // The listeners come off in finally, so a failing assertion cannot leave them recording
        // into later tests.
        try { play(heard); }
        finally { for (int i = 0; i < messages.Length; i++) MessageCenter.RemoveMsgListener(messages[i], handlers[i]); }
    }

    [Fact]
    public void Three_eggs_strained_into_the_bowl_lead_to_kneading()
    {
        // The drag ends at (-2,3), away from the bowl, so the egg is put back at (-5,0) and no 沾蛋液
        // sound is logged.
        var play = new Play("过滤鸡蛋").Do("wait 1", "drag -5 0 -2 3", "wait 0.5");
        Assert.Equal(new Vector3(-5, 0), GameObject.Find("鸡蛋(Clone)").transform.position);   // dropped off the bowl: back
        Assert.DoesNotContain("沾蛋液", play.Log);
        for (int i = 1; i <= 3; i++)
        {
            play.Do(EggIn, "wait 1");
            Assert.Equal("Filt" + i, Anim("碗"));
            play.Do("wait 1");
        }
        Assert.Equal(3, play.Log.Split("[sound] 沾蛋液").Length - 1);
        Assert.Contains("完成油条过滤鸡蛋\n[message] SHOW_PROGRESS 和面团", play.Log);
    }

    [Fact]
    public void FoodMake_Item_sends_its_start_message_at_half_a_second_then_its_done_message_and_is_gone()
    {
        Heard(new[] { "Play_Bone_Anim", "Next_Item" }, heard =>
        {
            var play = new Play("和面团").Do("wait 1", EggIn);
            var flour = GameObject.Find("面粉(Clone)");
            Assert.Equal("Pour", flour.GetComponent<UnityArmatureComponent>().animation.lastAnimationName);
            Assert.Equal(new Vector3(1, 0.5f), flour.transform.position);                    // on the bowl, pulled up
            // 0.4 s after the drag nothing has been sent; by 0.6 s AddFlour has been sent, and by
            // 1.0 s Next_Item follows.
            play.Do("wait 0.4");
            Assert.Empty(heard);
            play.Do("wait 0.2", "drag 1 0.5 -4 3");                                            // waiting: not dragged again
            Assert.Equal(new[] { "Play_Bone_Anim AddFlour" }, heard);
            Assert.Equal("AddFlour", Anim("面盆"));
            Assert.Equal(new Vector3(1, 0.5f), flour.transform.position);
            play.Do("wait 0.4");
            Assert.Equal(new[] { "Play_Bone_Anim AddFlour", "Next_Item" }, heard);
            Assert.True(flour == null);
            play.Do("wait 1");
            Assert.NotNull(GameObject.Find("鸡蛋液(Clone)"));
        });
    }

    [Fact]
    public void Three_things_in_the_bowl_and_two_folds_knead_the_dough()
    {
        // Two items go in 2.6 s apart; with only two in, the kneading object 揉面团 does not exist
        // yet.
        var play = new Play("和面团").Do("wait 1", EggIn, "wait 2.6", EggIn, "wait 2.6");
        Assert.Null(GameObject.Find("揉面团"));
        play.Do(EggIn, "wait 2", "drag -1 -1 -4 -1");                                          // the first fold goes right only
        Assert.Equal("AddWater", Anim("面盆"));
        Assert.DoesNotContain("切完", play.Log);
        // The second fold starts where the first ended, at (3,-1), and goes back left; the two
        // folds together finish 和面 and move the progress to 切面团.
        play.Do(Fold, "wait 1.5", "drag 3 -1 -1 -1", "wait 1.5");
        Assert.Contains("完成和面\n[message] SHOW_PROGRESS 切面团", play.Log);
    }

    [Fact]
    public void The_dough_cut_into_strips_then_pressed_leads_to_frying()
    {
        var play = new Play("切面团").Do("wait 1", "drag -1 2 -1 5", "wait 0.5");                // the knife cuts downwards only
        Assert.DoesNotContain("切完", play.Log);
        // Two downward cuts at x -1 and x 1 and 3.6 s later the progress bar shows again and the
        // cut-dough clone is gone.
        play.Do("drag -1 2 -1 -2", "wait 1.5", "drag 1 2 1 -2", "wait 3.6");
        Assert.True(GameObject.Find("油条进度").activeSelf);
        Assert.Null(GameObject.Find("切面团(Clone)"));
        play.Do("wait 0.5");
        Assert.Equal(5.3f, Camera.main.orthographicSize, 3);
        play.Do("drag 0 2 0 -1", "wait 1.5");
        Assert.Contains("[message] SHOW_PROGRESS 炸油条\n[scene] SceneLoading", play.Log);
    }

    [Fact]
    public void Three_sticks_fried_at_the_right_fire_lead_to_plating()
    {
        var play = new Play("炸油条").Do("wait 1", "click 3.5 -3.5", "wait 0.5").Do(Sticks);
        Assert.DoesNotContain("[sound] 煎", play.Log);                                         // the switch before the sticks: nothing lit
        play.Do("click 3.5 -3.5", "wait 3.1");
        Assert.Equal("Fry", Anim("油锅"));
        Assert.True(GameObject.Find("火").GetComponent<ParticleSystem>().isPlaying);
        Assert.Equal(3f / 8, GameObject.Find("油条1").GetComponent<UnityArmatureComponent>().animation.lastAnimationState.currentTime, 1);
        // Two clicks at each of two spots do not finish the frying; a third click at (3.4,-1.2)
        // does.
        play.Do("click 3.7 2.3", "click 3.7 2.3", "wait 3", "click 3.4 -1.2", "click 3.4 -1.2");
        Assert.DoesNotContain("完成炸油条", play.Log);
        play.Do("click 3.4 -1.2");
        Assert.Contains("完成炸油条\n[message] ShowGameOverEffect TheLastStep\n[message] SHOW_PROGRESS 摆盘", play.Log);
    }

    [Fact]
    public void Start_comes_only_when_three_different_sticks_are_in_the_pan_and_fire_changes_only_while_waiting()
    {
        Heard(new[] { "Start" }, heard =>
        {
            // Clicking stick 1 twice still counts once, so after stick 2 only two different sticks
            // are in and Start is not sent.
            var play = new Play("炸油条").Do("wait 1", "click 8 2.6", "click 8 2.6", "wait 1.2", "click -1 0.5", "click 8 -0.8", "wait 1.2");
            Assert.Empty(heard);
            Assert.Equal(new Vector3(-1, -0.3f), GameObject.Find("油条2").transform.position);
            play.Do("click 8 -4", "wait 1.2");
            Assert.Single(heard);
            // After the third stick, Start is sent once and the finger tip moves to the switch at
            // (3.5,-3.5).
            Assert.Equal(new Vector3(3.5f, -3.5f), GameObject.Find("Finger_Tips").transform.position);
            play.Do("click 3.5 -3.5", "click 3.7 2.3", "wait 1");
            Assert.True(GameObject.Find("火力4") == null);                                    // not waiting yet: still three
            play.Do("wait 2", "click 3.7 2.3");
            Assert.NotNull(GameObject.Find("火力4"));
        });
    }

    [Fact]
    public void Dough_sticks_chosen_on_the_menu_are_plated_with_two_sticks_and_the_game_goes_back_to_the_lobby()
    {
        // The menu click stores the dish in the GameData singleton, which outlives the test, so
        // finally sets it back to default.
        try
        {
            var play = new Play("菜单").Do("click 0 3", "click 4 0", "wait 2.5");               // beside the dishes: nothing
            Assert.Contains("[scene] SceneLoading\n[scene] 过滤鸡蛋", play.Log);
            // The first drag ends at (-3,-3), off the plate, and with dough sticks chosen no
            // sandwich plate is made.
            play.Do("load 摆盘", "wait 0.5", "drag -6 1 -3 -3", "wait 0.5");
            Assert.Null(GameObject.Find("三明治摆盘(Clone)"));
            Assert.Equal(new Vector3(-6, 1), GameObject.Find("油条1").transform.position);      // dropped off the plate: back
            // Each stick laid, at (-0.8,0) and then at (0.8,0), logs one 摆放装饰; only the second
            // finishes the plating.
            play.Do("drag -6 1 -0.8 0", "wait 0.5");
            Assert.DoesNotContain("完成油条摆盘", play.Log);
            play.Do("drag 6 1 0.8 0", "wait 0.5");
            Assert.Equal(2, play.Log.Split("[sound] 摆放装饰").Length - 1);
            Assert.Contains("完成油条摆盘", play.Log);
            play.Do("wait 2", "wait 2.5");
            Assert.Contains("[message] PLAY_GAMEOVER_ANIM\n[scene] SceneLoading\n[scene] 关卡选择", play.Log);
        }
        finally { SingletonNormal<GameData>.Instance.CurDish = default; }
    }
}
