/*
 * Checks the entry scene, the lobby, the pause menu, the exit dialog, the more-games panel and
 * VoiceManager. It works mostly from the tagged lines the game logs ([sound], [scene], [ad],
 * [message]) and from Time.timeScale. Rooms turns the digit logged after "scene====" into the
 * scene name that should load. Each test starts its own Play.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StartTests
{
    /// <summary>
    /// Indexed by room - 1, so digit 1 maps to 客房清洁 and digit 6 to 办理登记.
    /// </summary>
    static readonly string[] Rooms = { "客房清洁", "修理空调", "佩戴面具", "菜单", "寻找零件", "办理登记" };

    [Fact]
    public void The_start_button_plays_its_click_once_and_loads_the_lobby()
    {
        // The button is pressed twice but only one Click sound and one lobby load are logged.
        var play = new Play("游戏入口").Do("press 开始按钮", "press 开始按钮", "wait 0.6");
        Assert.Contains("[sound] BGM1", play.Log);
        // The \r?\n ending matches either line ending and keeps longer names that start with
        // "Click" out of the count.
        Assert.Single(Regex.Matches(play.Log, @"\[sound\] Click\r?\n"));
        Assert.Single(Regex.Matches(play.Log, @"\[scene\] 关卡选择"));
    }

    [Fact]
    public void The_lobby_goes_through_loading_into_the_rooms_of_one_shuffled_order()
    {
        var play = new Play("关卡选择");
        var drawn = new System.Collections.Generic.List<int>();
        for (int visit = 0; visit < 2; visit++)
        {
            play.Clear();
            // The same lobby clicks are made on each visit; the two clicks at (3.22, -4.5) are 3 s
            // apart, then 8 s pass while the room loads.
            play.Do("click 0 -8", "click 3.22 -4.5", "wait 3", "click 3.22 -4.5", "wait 8");
            // The single digit after "scene====" is the room drawn; it fails to parse if the log
            // has no such line.
            int room = int.Parse(Regex.Match(play.Log, @"scene====(\d)").Groups[1].Value);
            drawn.Add(room);
            Assert.Contains("[sound] 点击音效2", play.Log);
            Assert.Contains("[scene] SceneLoading", play.Log);
            Assert.Contains("[scene] " + Rooms[room - 1], play.Log);
            // The lobby is reloaded inside the same Play, so the two draws come from one run. The
            // test requires the draws to differ.
            play.Do("load 关卡选择");
        }
        Assert.NotEqual(drawn[0], drawn[1]);
    }

    [Fact]
    public void In_the_lobby_clouds_drift_and_reset_the_dragonfly_flies_off_and_home_and_the_plant_plays_click_then_idle()
    {
        // Clicks the dragonfly's spot (10, 7) and the potted plant at (-12, -5).
        var play = new Play("关卡选择").Do("click 10 7", "click -12 -5");
        var plant = GameObject.Find("盆栽").GetComponent<DragonBones.UnityArmatureComponent>().animation;
        Assert.Equal("Click", plant.lastAnimationName);
        play.Do("wait 1");
        Assert.Equal("Idle", plant.lastAnimationName);
        var fly = GameObject.Find("蜻蜓").transform;
        Assert.NotEqual(new Vector3(10, 7), fly.position);
        play.Do("wait 20");
        // After 20 s the dragonfly is back exactly where it was clicked.
        Assert.Equal(new Vector3(10, 7), fly.position);
        var cloud = GameObject.Find("云1").transform;
        float last = cloud.position.x;
        bool reset = false;
        // Samples every 0.2 s, at most 80 times (16 s). A reset is seen as the first drop in x,
        // since the cloud otherwise moves to +x.
        for (int i = 0; i < 80 && !reset; i++) { play.Do("wait 0.2"); reset = cloud.position.x < last; last = cloud.position.x; }
        Assert.True(reset);
        Assert.InRange(cloud.position.x, -8f, -7f);             // back near where it started
    }

    [Fact]
    public void A_click_on_UI_or_empty_ground_does_not_start_the_lobby()
    {
        var play = new Play("游戏入口").Do("load 关卡选择", "key Escape", "click 3.22 -4.5", "press 取消", "click 0 -8", "wait 2");
        Assert.DoesNotContain("点击音效2", play.Log);
        // StartCol stays active because none of these inputs, including a click on empty ground at
        // (0, -8), starts the lobby.
        Assert.True(GameObject.Find("StartCol").activeSelf);
    }

    [Fact]
    public void The_pause_menu_stops_time_resumes_replays_and_returns_to_the_lobby()
    {
        var play = new Play("客房清洁").Do("press 暂停按钮");
        Assert.Equal(0, Time.timeScale);
        Assert.True(GameObject.Find("暂停面板").activeSelf);
        // Opening the pause menu logs an interval ad call with the arguments False and 30.
        Assert.Contains("[ad] ShowInterval(False, 30)", play.Log);
        play.Do("press 继续");
        Assert.Equal(1, Time.timeScale);
        Assert.Null(GameObject.Find("暂停面板"));
        play.Do("press 暂停按钮", "press 重玩");
        // Two scene lines: the initial load and the reload from 重玩.
        Assert.Equal(2, Regex.Matches(play.Log, @"\[scene\] 客房清洁").Count);
        play.Do("press 暂停按钮", "press 返回", "wait 2.5");
        // Returning to the lobby leaves timeScale back at 1 even though it was 0 while paused.
        Assert.Equal(1, Time.timeScale);
        Assert.Contains("[scene] SceneLoading", play.Log);
        Assert.Contains("[scene] 关卡选择", play.Log);
    }

    [Fact]
    public void Escape_shows_the_exit_dialog_which_pauses_closes_and_quits()
    {
        var play = new Play("游戏入口").Do("key Escape");
        Assert.True(GameObject.Find("退出面板").activeSelf);
        Assert.Equal(0, Time.timeScale);
        Assert.NotNull(GameObject.Find("退出游戏").GetComponent<Image>().sprite);
        play.Do("press 取消");
        Assert.Equal(1, Time.timeScale);
        Assert.Null(GameObject.Find("退出面板"));
        play.Do("key Escape", "press 退出");
        // 退出 sets the host's quit flag; the test does not check for anything beyond that.
        Assert.True(UnityPlayer.QuitRequested);
    }

    [Fact]
    public void More_games_lists_every_entry_and_opens_its_store_page()
    {
        var play = new Play("游戏入口").Do("press 更多游戏", "wait 0.1");
        var names = Object.FindObjectsOfType<Text>().Where(t => t.name == "Name").Select(t => t.text).ToArray();
        // The expected names depend on LanguageLocalization.IsChinese, and Assert.Equal compares
        // them in order.
        Assert.Equal(LanguageLocalization.IsChinese ? new[] { "宝宝超市", "宝宝餐厅", "宝宝医院" } : new[] { "Baby Supermarket", "Baby Restaurant", "Baby Hospital" }, names);
        play.Do("click 0 0", "press 返回");                                                  // the second entry, at its own place in the row
        Assert.Contains("Application.OpenURL: market://details?id=com.cytevel.restaurant", play.Log);
        // Only the middle entry's store URL is opened; the third entry's id must not appear in the
        // log.
        Assert.DoesNotContain("com.cytevel.hospital", play.Log);
        Assert.Null(GameObject.Find("更多游戏面板"));
    }

    [Fact]
    public void Voices_play_by_name_one_after_another_and_one_manager_is_kept()
    {
        var play = new Play("游戏入口").Do("load 关卡选择", "wait 0.1");
        var voice = VoiceManager.Instance;
        Assert.Single(Object.FindObjectsOfType<VoiceManager>());
        // An unknown name gives null, and a known one returns a clip with that same name.
        Assert.Null(voice.PlayVoices("没有这句"));
        Assert.Equal("谢谢", voice.PlayVoices("谢谢").name);
        play.Clear();
        // The names play one after another: the second starts after about 1.1 s, and
        // IsFinishEffect is true only after a further second.
        voice.PlayVoices(new[] { "谢谢", "欢迎光临" });
        Assert.Contains("[sound] 谢谢", play.Log);
        play.Do("wait 1.1");
        Assert.Contains("[sound] 欢迎光临", play.Log);
        Assert.False(voice.IsFinishEffect);
        play.Do("wait 1");
        Assert.True(voice.IsFinishEffect);
    }
}
