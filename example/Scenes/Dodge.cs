/*
 * Lays out the Dodge scene. It builds the manager with four level prefabs and two doors, then a UI
 * canvas whose parts reach DodgeGameUI by field name, and a second canvas for the watch-video
 * panel. Level builds a prefab root holding the dragged Player. The foe helpers fill each level's
 * _enemys and a matching _enemyPos array, paired index by index. Several UI references are taken
 * by child index, so the order in which children are created matters.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using static Build;

/// <summary>Dodge: the ninja lasts out a countdown against a cat robot, bombs or targets; nine level buttons in three rows.</summary>
public static class Dodge
{
    [Layout("DodgeGame")]
    static void Scene()
    {
        MainCamera();
        EventSystem();
        Voice();
        // Doors at x ±18.5, one on either side.
        var doors = new[] { Obj("门左", -18.5f, 0), Obj("门右", 18.5f, 0) };
        foreach (var d in doors) d.Sprite(5);
        Obj("DodgeManager").Add<DodgeManager>()
            .Set("_levels", new[] { CatRobot(), Bombs(), Targets(), CatRobots() }).Set("_door", doors);

        var canvas = Canvas("DodgeGameUI");
        var ui = canvas.AddComponent<DodgeGameUI>();

        // nine buttons, a row for each foe (0 3 6, 1 4 7, 2 5 8): the first three open
        var panel = Obj("关卡面板", canvas.transform);
        var levels = new Button[9];
        for (int i = 0; i < 9; i++)
        {
            // Column from i / 3 and row from i % 3: i 4 lands at (0, 0) and i 8 at (400, -250), so
            // levels 1, 4 and 7 share the top row.
            levels[i] = Button("关卡" + (i + 1), panel.transform, -400 + 400 * (i / 3), 250 - 250 * (i % 3), 200, 200);
            // Only the first three can be pressed, and only the other six show a lock, which takes
            // no raycasts.
            levels[i].interactable = i < 3;
            Image("锁" + (i + 1), levels[i].transform, 0, 0, 80, 80, active: i >= 3).raycastTarget = false;
        }

        var time = Image("计时", canvas.transform, 0, 460, 300, 100, active: false);
        var vs = Obj("VS动画", canvas.transform, active: false).Armature();
        var tips = Obj("ReadyGo", canvas.transform, active: false).Armature();

        // pause: its panel holds a mask (child 0), the title, restart and return sliding in; the button stays on top
        var pausePanel = Obj("暂停界面", canvas.transform, active: false);
        Image("遮罩", pausePanel.transform, 0, 0, 1920, 1080, active: false);
        var pauseTitle = Image("暂停标题", pausePanel.transform, 0, 800, 600, 200);
        // Restart and return start at x 1376 and -1420, outside the 1920-wide mask.
        var restart = Button("重来", pausePanel.transform, 1376, 0, 200, 200);
        var back = Button("返回", pausePanel.transform, -1420, 0, 200, 200);
        var pause = Button("暂停", canvas.transform, -881, 440, 120, 120);

        var again = Panel(canvas.transform, "失败界面", 660, "再来", -785, out var againTitle);
        var next = Panel(canvas.transform, "过关界面", 650, "下一关", -720, out var nextTitle);
        var effects = new[] { Prefab(Obj("解锁特效1")), Prefab(Obj("解锁特效2")) };
        foreach (var e in effects) e.Add<ParticleSystem>();

        // _pauseBtn takes pause, restart and return in that order; the timer text starts at "10".
        ui.Set("_returnBtn", back).Set("_pauseBtn", new[] { pause, restart, back }).Set("_pauseUI", pauseTitle)
          .Set("_timeUI", Text("时间", time.transform, "10")).Set("_levelbtns", levels).Set("_vsDB", vs).Set("_tipsDB", tips)
          .Set("_againUI", again).Set("_againbtn", again.transform.GetChild(3)).Set("_nextUI", next)
          .Set("_nextbtn", next.transform.GetChild(3)).Set("_texiao", effects);
        // Titles of the pause, again and next panels, in that order.
        canvas.Add<DodgeIsChinese>().Set("images", new[] { pauseTitle, againTitle, nextTitle });

        WatchVideo();
    }

    /// <summary>The again or next panel: mask, glow, title (child 2) and button (child 3), sliding in from off screen.</summary>
    static GameObject Panel(Transform canvas, string name, float titleY, string button, float buttonY, out Image title)
    {
        // Children are made in this order so that the title is child 2 and the button child 3,
        // which Scene reads with GetChild(3); a child added before them would shift both.
        var p = Obj(name, canvas, active: false);
        Image("遮罩", p.transform, 0, 0, 1920, 1080);
        Image("光", p.transform, 0, 0, 800, 800).raycastTarget = false;
        title = Image(name + "标题", p.transform, 0, titleY, 600, 200);
        Button(button, p.transform, 0, buttonY, 300, 150);
        return p;
    }

    /// <summary>The watch-video-to-continue panel (used when DodgeGameUI's _watchVideoContinue is set).</summary>
    static void WatchVideo()
    {
        var canvas = Canvas("WatchVideoContinue", order: 20);
        var w = canvas.AddComponent<WatchVideoContinue>();
        w.DodgeGame = true;
        var panel = Obj("看视频界面", canvas.transform, active: false);
        Image("遮罩", panel.transform, 0, 0, 1920, 1080);
        // The reward image starts fully transparent.
        Image("奖励", panel.transform, 0, 600, 800, 500).color = new Color(1, 1, 1, 0);
        var hand = Button("手指", panel.transform, -150, -250, 100, 100, active: false);
        var fail = Image("加载失败", canvas.transform, 0, 0, 800, 500, active: false);
        var count = Text("倒计时", canvas.transform, "3", 0, 0, 300, 300);
        count.gameObject.SetActive(false);
        // _continuebtn order: yes, no, then the hidden finger button.
        w.Set("_continueUI", panel).Set("_time", count).Set("_showloadfailUI", fail)
         .Set("_continuebtn", new[] { Button("是", panel.transform, -150, -150, 200, 120), Button("否", panel.transform, 150, -150, 200, 120), hand })
         .Set("_showloadfailbtn", Button("确定", fail.transform, 0, -150, 200, 120));
    }

    /// <summary>A level prefab: the root with its level script and the ninja "Player" dragged by the pointer.</summary>
    static T Level<T>(string name, out GameObject player) where T : DodgeGameLevel
    {
        var root = Obj(name);
        player = Obj("Player", root.transform);
        player.Box();
        player.Sprite(2);
        player.Add<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        // An empty hit-point array by default; CatRobots replaces it with two.
        player.Add<DodgeGamePlayer>().Set("_hps", new GameObject[0]);
        // The level script is added to what Prefab returns for root, not to root itself.
        return Prefab(root).Add<T>();
    }

    static Transform Foe(string name, float x, float y, Transform parent, float size = 1)
    {
        var go = Obj(name, x, y, parent);
        // Tagged Enemy; size sets both sides of the box, 1.5 for cat robots.
        go.tag = "Enemy";
        go.Box(size, size, true);
        go.Sprite(1);
        return go.transform;
    }

    // a cat robot walks back and forth below the ninja
    static GameObject CatRobot()
    {
        var level = Level<DodgeGameLevel>("猫机器人关", out _);
        // Each foe pairs with the _enemyPos entry at its index: the robot at (-6, -3) with (6,
        // -3).
        level.Set("_enemys", new[] { Foe("猫机器人", -6, -3, level.transform, 1.5f) }).Set("_enemyPos", new[] { new Vector3(6, -3) });
        return level.gameObject;
    }

    // kind 1: bombs falling in four columns; kind 2: bombs flying across above and below
    static GameObject Bombs()
    {
        var level = Level<DodgeGameLevel2>("炸弹关", out _);
        var kinds = new[] { Obj("炸弹1", level.transform), Obj("炸弹2", level.transform) };
        var foes = new Transform[6];
        var to = new Vector3[6];
        for (int i = 0; i < 4; i++)
        {
            // Columns at x -6, -3, 3 and 6, starting alternately at y 6 and 9, each paired with y
            // -6 below.
            float x = new[] { -6, -3, 3, 6 }[i];
            foes[i] = Foe("炸弹", x, 6 + 3 * (i % 2), kinds[0].transform);
            to[i] = new Vector3(x, -6);
        }
        for (int i = 0; i < 2; i++)
        {
            // Flying bombs at (-10, 3) and (-16, -3), each paired with x 10 at its own height.
            foes[4 + i] = Foe("飞弹", -10 - 6 * i, 3 - 6 * i, kinds[1].transform);
            to[4 + i] = new Vector3(10, 3 - 6 * i);
        }
        // _species holds the two kind parents under which the six foes were placed.
        level.Set("_enemys", foes).Set("_enemyPos", to).Set("_enemyTime", 1.5f).Set("_loopType", LoopType.Restart).Set("_species", kinds);
        return level.gameObject;
    }

    // two targets sliding up and down at the sides
    static GameObject Targets()
    {
        var level = Level<DodgeGameLevel>("靶子关", out _);
        level.Set("_enemys", new[] { Foe("靶子", -4, -4, level.transform), Foe("靶子", 4, 4, level.transform) })
             .Set("_enemyPos", new[] { new Vector3(-4, 4), new Vector3(4, -4) }).Set("_enemyTime", 1.5f);
        return level.gameObject;
    }

    // the third row: two cat robots, and two hit points
    static GameObject CatRobots()
    {
        var level = Level<DodgeGameLevel>("猫机器人关2", out var player);
        level.Set("_enemys", new[] { Foe("猫机器人", -6, -3, level.transform, 1.5f), Foe("猫机器人", 6, 3, level.transform, 1.5f) })
             .Set("_enemyPos", new[] { new Vector3(6, -3), new Vector3(-6, 3) }).Set("_enemyTime", 1.5f);
        // Two hit-point markers at the top left, x -7.5 and -6.5, y 4.2.
        player.GetComponent<DodgeGamePlayer>().Set("_hps", new[] { Obj("血1", -7.5f, 4.2f, level.transform), Obj("血2", -6.5f, 4.2f, level.transform) });
        return level.gameObject;
    }
}
