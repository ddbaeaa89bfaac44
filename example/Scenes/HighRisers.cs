/*
 * Builds the HighRisers scene from code. HighRisers sets up the camera with its backdrop and
 * scenery, the manager, three iron storeys at the base, nine tower pieces saved as prefabs for
 * HighRisersBG, the player with its effects and sounds, and the tutorial and hand, then calls
 * GameUI and WatchVideo to build the canvases. Piece stacks storeys, and Storey lays each floor
 * with Ground, whole or split around a hole. Because every piece reads Floor and Holes, storeys
 * sit 1.5 apart and hollow ones line up on the same gap positions. Components get their objects
 * through chained Set calls keyed by name.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static Build;

/// <summary>HighRisers: a runner climbs a tower floor by floor (a portrait screen, 1080x1920).</summary>
public static class HighRisersScene
{
    // The tower draws a storey every 1.5 from y 4.5; a storey's floor lies 3.1 below where it is drawn,
    // so the floors run on from the scene's own: the ground at -3.1 (where a teleport down stops), -1.6, -0.1.
    const float Floor = -3.1f;
    /// <summary>
    /// The x of a hollow floor's 1.6-wide gap, used in turn by storey. Values must stay strictly
    /// inside -3.95 to 3.95, or one half of the split floor gets a width of zero or less.
    /// </summary>
    static readonly float[] Holes = { -2f, 0.2f, 2.4f };

    static GameObject Tag(this GameObject go, string tag) { go.tag = tag; return go; }

    /// <summary>A floor tagged "Ground " with its top at y; iron ones ("铁") never crumble.</summary>
    static void Ground(string name, Transform parent, float x, float y, float w, float h = 0.1f)
    {
        // The tag includes its trailing space, as "CameraFollowing " does below, and tags match
        // only as exact strings.
        var go = Obj(name, x, y, parent).Tag("Ground ");
        go.Sprite(1);
        // Moving the box down by half its height puts its top edge at y: the base floor, with h 6
        // at y -3.1, spans -9.1 to -3.1.
        go.Box(w, h).offset = new Vector2(0, -h / 2);
    }

    /// <summary>A storey: its floor (in two either side of a hole when hollow) between two walls.</summary>
    static void Storey(Transform parent, float x, float y, string name, float hole = float.NaN, float h = 0.1f)
    {
        if (float.IsNaN(hole)) Ground(name, parent, x, y, 9.5f, h);
        else
        {
            // The two halves keep the whole floor's outer ends at x ± 4.75 and leave a 1.6 gap
            // centred on x + hole. For hole -2, the left half is 1.95 wide at -3.775 (from -4.75
            // to -2.8) and the right half is 5.95 wide at 1.775 (from -1.2 to 4.75).
            Ground(name, parent, x + (hole - 5.55f) / 2, y, hole + 3.95f);
            Ground(name, parent, x + (hole + 5.55f) / 2, y, 3.95f - hole);
        }
        // Walls are 0.3 thick at ±4.6, just inside the floor ends, and rise 1.4 from the floor, so
        // with storeys 1.5 apart each wall meets the underside of the 0.1-thick floor above.
        Obj("墙", x - 4.6f, y + 0.7f, parent).Tag("Wall").Box(0.3f, 1.4f);
        Obj("墙", x + 4.6f, y + 0.7f, parent).Tag("Wall").Box(0.3f, 1.4f);
    }

    /// <summary>One of the tower's pieces: n storeys, drifting sideways by shift over the piece, hollow ones from the hole pattern.</summary>
    static GameObject Piece(string name, int n, float shift = 0, int hollow = -1)
    {
        var root = Obj(name);
        for (int i = 0; i < n; i++)
            Storey(root.transform, shift * i / n, Floor + 1.5f * i, hollow < 0 ? "铁" : "地板", hollow < 0 ? float.NaN : Holes[(hollow + i) % 3]);
        if (shift != 0)
            foreach (int i in new[] { 0, n - 1 })
                Obj("相机跟随", shift * i / n, Floor + 1.5f * i + 0.5f, root.transform).Tag("CameraFollowing ").Box(1, 1, true);
        return Prefab(root);
    }

    static Sprite Art(string name) => new Sprite { name = name };

    static AudioSource Sound(string name, Transform parent, string clip)
    {
        var s = Obj(name, parent).Add<AudioSource>();
        // Resources.Load returns null if no clip exists at that path, which leaves the source
        // without a clip.
        s.clip = Resources.Load<AudioClip>("Audio/Effects/" + clip);
        return s;
    }

    static GameObject Effect(string name) => Prefab(Obj(name)).Add<ParticleSystem>().gameObject;

    [Layout("HighRisers")]
    static void HighRisers()
    {
        var cam = MainCamera(8, 0, 3.2f).transform;
        EventSystem();
        Voice();

        // backdrop and each level's scenery (drifting things on the first of each pair)
        var bj = new GameObject[7];
        bj[0] = Obj("背景", 0, 0, cam);
        bj[0].Sprite(-10);
        for (int i = 1; i < 7; i++)
        {
            // Scenery 1 to 6 start inactive. Only odd indices (1, 3, 5) get a HighRisersGoods,
            // with one left item at (-3, 4) and one right item at (3, -2).
            bj[i] = Obj("景物" + i, 0, 0, cam, active: false);
            bj[i].Sprite(-9);
            if (i % 2 == 0) continue;
            var goods = bj[i].Add<HighRisersGoods>();
            goods.LeftGoods = new[] { Obj("左", -3, 4, bj[i].transform).transform };
            goods.RightGoods = new[] { Obj("右", 3, -2, bj[i].transform).transform };
        }
        Obj("HighRisersManager").Add<HighRisersManager>().Set("_bj", bj).Set("_bgSprites", new[] { Art("宇宙"), Art("水里"), Art("森林") });

        // the tower: its ground and first storeys, then what BG draws (iron every tenth, hollow between,
        // turns, moving floors and deeper shafts on levels 2 and 3)
        var tower = Obj("楼").transform;
        // These match a three-storey iron Piece at the base (Floor, Floor + 1.5, Floor + 3). The
        // lowest floor is 6 deep.
        Storey(tower, 0, -3.1f, "铁", h: 6);
        Storey(tower, 0, -1.6f, "铁");
        Storey(tower, 0, -0.1f, "铁");
        // The order of this array is what BG receives: 0 is iron; 1 to 3 are single hollow storeys
        // with holes at -2, 0.2 and 2.4; 4 and 5 are the turns; 6 is the lift shaft; 7 and 8 are
        // the hollow and deep pieces.
        var walls = new GameObject[9];
        walls[0] = Piece("铁楼层", 1);
        for (int i = 1; i < 4; i++) walls[i] = Piece("楼层" + i, 1, 0, i - 1);
        walls[4] = Piece("左转楼层", 4, -24.9f);
        walls[5] = Piece("右转楼层", 7, 29.3f);
        walls[6] = Piece("升降楼层", 6, 0, 0);
        // The lift sits at x 2.4 on storey 2 (y = Floor + 3 = -0.1), whose hole here is Holes[(0 +
        // 2) % 3] = 2.4, and its 1.6 width fills that gap. The -0.05 offset puts its top at its y,
        // as Ground does.
        var lift = Obj("升降台", Holes[2], Floor + 3, walls[6].transform).Tag("Ground ");
        lift.Box(1.6f, 0.1f).offset = new Vector2(0, -0.05f);
        lift.Sprite(1);
        // Kinematic, so gravity and collisions do not push it; it moves only when set from script.
        lift.Add<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        lift.Add<HighRisersWall2>();
        Obj("顶", Holes[2], Floor + 6, walls[6].transform).Tag("Wall2").Box(1.6f, 0.5f, true);
        walls[7] = Piece("镂空楼层", 8, 0, 1);
        walls[8] = Piece("深井楼层", 8, 0, 2);
        var end = Obj("终点").Tag("End");
        // The trigger is 9 wide and 1 tall, centred 1.6 above Floor, at -1.5 in the end object's
        // own frame.
        end.Box(9, 1, true).offset = new Vector2(0, Floor + 1.6f);
        end.Sprite(2);
        Obj("烟花", end.transform).Add<ParticleSystem>().playOnAwake = false;
        var props = new[] { Obj("加速").Tag("Multistage"), Obj("向上传送").Tag("DeliveryUp"), Obj("向下传送").Tag("DeliveryDown") };
        foreach (var prop in props) { prop.Box(1, 1, true); prop.Sprite(3); Prefab(prop); }
        Obj("BG").Add<HighRisersBG>().Set("_walls", walls).Set("_end", Prefab(end)).Set("_bglength", 30)
            .Set("_decorates", new[] { Art("窗户"), Art("花盆") }).Set("_prop", props);

        // the runner: armature, speed-up particle, parachute, the end's transformation, its sounds
        var player = Obj("Player", 0, -2.8f).Tag("Player");
        // Gravity is twice the project setting, and rotation is frozen so the box cannot tip at
        // floor edges.
        player.Add<Rigidbody2D>().gravityScale = 2;
        player.GetComponent<Rigidbody2D>().freezeRotation = true;
        // A 0.6-tall box centred at -2.8 puts the player's bottom at -3.1, on the top of the
        // ground box.
        player.Box(0.6f, 0.6f);
        Obj("角色", player.transform).Armature("Run").transform.localScale = Vector3.one * 0.45f;
        Obj("加速特效", player.transform).Add<ParticleSystem>().playOnAwake = false;
        Obj("跳伞", player.transform, active: false).Sprite(5);
        var endDB = Obj("变身", player.transform, active: false).Armature();
        var run = Sound("跑步声", player.transform, "角色走路");
        run.loop = true;
        GameObject Portal(string name)
        {
            var go = Obj(name, -15, 0, cam, active: false);
            Obj("动画", go.transform).Armature();
            return go;
        }
        var mask = Obj("遮罩", cam).Sprite(40);
        mask.color = new Color(0, 0, 0, 0);
        player.Add<HighRisersPlayer>()
            .Set("_texiao", new[] { Effect("传送下特效"), Effect("传送上特效"), Effect("点击特效") })
            .Set("_run", run).Set("_land", Sound("跳跃声", player.transform, "飞"))
            .Set("_deliveryUpDB", Portal("向上传送门")).Set("_deliveryDownDB", Portal("向下传送门"))
            .Set("_mask", mask).Set("_endDB", endDB).Set("_fragmentTexiao", Effect("碎片"));

        // the tutorial (clicked through in the world) and the tapping hand
        var tips = Obj("提示", cam);
        // A 9 by 16 trigger under the camera, in the screen's portrait shape, takes the tutorial's
        // clicks in the world.
        tips.Box(9, 16, true);
        tips.Sprite(30);
        var p = new GameObject[9];
        // Index order matters here. p[1] gets the danger mark, the arrow and the first dialogue
        // box; p[2] gets the other two boxes and the hand; and p[1] to p[3] are the images the
        // language switch reaches.
        string[] names = { "暗幕", "避开镂空", "点击", "多点击", "传送门", "向上传送", "向下传送", "加速", "坍塌" };
        for (int i = 0; i < 9; i++) { p[i] = Obj(names[i], tips.transform, active: false); p[i].Sprite(31); }
        var box = new[] { Obj("对话框", p[1].transform), Obj("对话框", p[2].transform), Obj("对话框", p[2].transform) };
        tips.Add<HighRisersTips>().Set("_prop", p).Set("_danger", new[] { Obj("危险", p[1].transform) })
            .Set("_arrow", new[] { Obj("箭头", p[1].transform).Sprite(32) }).Set("_dialogueBox", box)
            .Set("_next", Obj("下一步", 0, -6, tips.transform)).Set("_hand", new[] { Obj("手", p[2].transform, active: false) });
        tips.Add<HighRisersIsChanese>().Set("_chanese", new[] { Obj("中文", box[0].transform, active: false) })
            .Set("_english", new[] { Obj("English", box[0].transform, active: false) }).images = new[] { p[1], p[2], p[3] }.Select(g => g.GetComponent<SpriteRenderer>()).ToArray();
        var hand = Obj("提示手", 0, -3, cam);
        hand.Sprite(33);
        Obj("手", hand.transform, active: false).Sprite(33);
        hand.Add<PromptingHand1>().Set("_waittime", 3);

        GameUI(run.gameObject, tips.GetComponent<HighRisersTips>());
        WatchVideo();
    }

    /// <summary>The game's canvas: height, pause, the level choice and the end panels.</summary>
    static void GameUI(GameObject run, HighRisersTips tips)
    {
        var canvas = Canvas();
        canvas.Add<UIObjectMask>();
        // The current height sits at y 820, with the total as a child 120 to its right, so
        // together they read "0/0".
        var high = Text("高度", canvas.transform, "0", 0, 820);
        Text("总高度", high.transform, "/0", 120, 0);

        var levels = Image("关卡", canvas.transform, 0, 0, 1080, 1920);
        var ui = canvas.Add<HighRisersUI>();
        var btns = new Button[3];
        for (int i = 0; i < 3; i++)
        {
            // Each 600 by 360 level button sits at y 500, 0 or -500 and starts non-interactable.
            // Its lock button calls ui.ClickError.
            btns[i] = Button("关卡" + (i + 1), levels.transform, 0, 500 - 500 * i, 600, 360);
            btns[i].interactable = false;
            Obj("动画", btns[i].transform).Armature();
            Button("锁", btns[i].transform, 0, 0, 160, 160, ui.ClickError);
        }

        var pause = Obj("暂停", canvas.transform);
        var pauseBtn = Button("暂停按钮", pause.transform, 420, 840, 140, 140);
        var dim = Image("暗幕", pause.transform, 0, 0, 1080, 3000, active: false);
        // The panel (x -1500) and the button row (y -1370) start outside the 1080 by 1920 area,
        // and the dim behind them is 3000 tall.
        var panel = Image("暂停面板", pause.transform, -1500, -370, 800, 700);
        var pauseDB = Obj("暂停动画", panel.transform, active: false).Armature();
        var row = Obj("按钮", 0, -1370, pause.transform);
        pause.Add<HighRisersPause>().Set("_pausebtn", pauseBtn).Set("_images", new[] { dim, panel })
            .Set("_continuebtn", Button("继续", row.transform, -180, 0, 240, 240)).Set("_returnbtn", Button("退出", row.transform, 180, 0, 240, 240))
            .Set("_run", run).Set("_pauseDB", pauseDB);

        // Returns the title image, not the inactive full-screen image around it. The title starts
        // at x -1500 and the button row at x 1500, both beyond the canvas width.
        GameObject Panel(string name, string title, out Transform buttons)
        {
            var go = Image(name, canvas.transform, 0, 0, 1080, 1920, active: false).gameObject;
            var shown = Image(title, go.transform, -1500, 300, 700, 500).gameObject;
            buttons = Obj("按钮组", 1500, 0, go.transform).transform;
            return shown;
        }
        ui.Set("_nextUI", Panel("过关面板", "奖牌", out var nextRow)).Set("_returnUI", Panel("失败面板", "失败", out var failRow))
            .Set("_nextUIbtn", Button("下一关", nextRow, 0, 0, 240, 240)).Set("_againBtn", Button("再来一次", failRow, 0, 0, 240, 240))
            .Set("_returnbtn", new[] { Button("返回", nextRow, 0, 0, 240, 240), Button("返回", failRow, 0, 0, 240, 240) })
            .Set("_hightext", high).Set("_levelbtns", btns).Set("_pauseUI", pause).Set("_tips", tips);
    }

    /// <summary>The watch-a-video-to-go-on panel (left off: nothing in this game answers its buttons).</summary>
    static void WatchVideo()
    {
        var canvas = Canvas("WatchVideo", order: 20);
        var panel = Image("看广告继续", canvas.transform, 0, 0, 1080, 1920, active: false);
        Image("奖励界面UI", panel.transform, 0, 0, 800, 600);
        Image("奖励", panel.transform, 0, 1000, 800, 600);
        var fail = Image("加载失败", canvas.transform, 0, 0, 800, 600, active: false);
        var time = Text("倒数", canvas.transform, "3");
        time.gameObject.SetActive(false);
        canvas.Add<WatchVideoContinue>().Set("_continueUI", panel).Set("_time", time)
            .Set("_continuebtn", new[] { Button("是", panel.transform, -200, -300, 200, 200), Button("否", panel.transform, 200, -300, 200, 200), Button("广告", panel.transform, -200, -300, 200, 200, active: false) })
            .Set("_showloadfailUI", fail).Set("_showloadfailbtn", Button("确定", fail.transform, 0, -200, 200, 200));
    }
}
