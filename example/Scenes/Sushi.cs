/*
 * Builds the sushi sliding-block scene. Level makes a world-space canvas for each level, holding
 * walls with a gap on the right, the sushi and the given blocks, and saves it as a prefab. Scene
 * hands both prefabs to a LevelManager, places the exit trigger past the gap, and sets up the
 * tips, the result panel and the language switch. Block makes each piece as one object that
 * carries the UI image, a body and a MoveObj.
 */
using UnityEngine;
using UnityEngine.UI;
using static Build;

/// <summary>Sushi Huarongdao: a 6x6 board (one unit a cell, from -3 to 3) with its exit on the right of the sushi's row.</summary>
public static class Sushi
{
    /// <summary>A block: the UI element that takes the pointer and the body that moves, one object.</summary>
    static GameObject Block(string name, Transform board, float x, float y, float w, float h, MoveDirection dir)
    {
        var img = Image(name, board, x, y, w, h);
        var go = img.gameObject;
        // Gravity 0 keeps blocks from falling off the board, and the box matches the image's w by
        // h.
        go.AddComponent<Rigidbody2D>().gravityScale = 0;
        go.Box(w, h);
        var move = go.AddComponent<MoveObj>();
        move.objMove = go;
        move.objTips = Obj(name + "提示", go.transform, active: false);
        move.moveDirection = dir;
        return go;
    }

    static GameObject Level(string name, params (string name, float x, float y, float w, float h, MoveDirection dir)[] blocks)
    {
        var level = Canvas(name, RenderMode.WorldSpace);
        var board = level.transform;
        // The top and bottom walls span x -3.5 to 3.5 with inner faces at y ±3. The right wall is
        // split into y 1 to 3 and y -3 to 0, which leaves y 0 to 1 open.
        Obj("上墙", 0, 3.25f, board).Box(7, 0.5f);
        Obj("下墙", 0, -3.25f, board).Box(7, 0.5f);
        Obj("左墙", -3.25f, 0, board).Box(0.5f, 7);
        Obj("右墙上", 3.25f, 2, board).Box(0.5f, 2);
        Obj("右墙下", 3.25f, -1.5f, board).Box(0.5f, 3);
        // The sushi spans x -3 to -1 and y 0 to 1, exactly the open row. Its small head trigger
        // sits at x -1.2.
        var sushi = Block("寿司", board, -2, 0.5f, 2, 1, MoveDirection.leftRight);
        var target = Obj("寿司头", 0.8f, 0, sushi.transform);
        target.tag = "mainTarget";
        target.Box(0.2f, 0.2f, true);
        foreach (var b in blocks) Block(b.name, board, b.x, b.y, b.w, b.h, b.dir);
        return Prefab(level);
    }

    [Layout("寿司华容道")]
    static void Scene()
    {
        MainCamera();
        EventSystem();
        var canvas = Canvas(order: 10).transform;
        var levels = new[]
        {
            // the dish blocks the row; the long plate above stops it going up, so it must go down
            Level("关卡1", ("碗", 0.5f, 0, 1, 2, MoveDirection.UpDown), ("长盘", 0.5f, 1.5f, 3, 1, MoveDirection.leftRight)),
            Level("关卡2", ("碗", 1.5f, 1, 1, 2, MoveDirection.UpDown), ("杯", -0.5f, -1, 1, 2, MoveDirection.UpDown)),
        };

        var manager = Obj("LevelManager").Add<LevelManager>();
        manager.textLevel = Text("关卡数", canvas, "", -700, 460);
        manager.textTime = Text("时间", canvas, "", 700, 460);
        manager.prefLevels = levels;
        // The exit spans x 3.5 to 4.5, past the right wall, so the head reaches it only after
        // sliding through the gap.
        var dest = Obj("出口", 4, 0.5f);
        dest.Box(1, 0.5f, true);
        dest.Add<Dest>().levelManager = manager;

        var tips = Obj("HuarongdaoTips").Add<HuarongdaoTips>();
        tips.textTips = Text("拖动提示", canvas, "", 0, 400, 800);
        // Marks the sushi's starting spot, (-2, 0.5).
        tips.objDests = new[] { Obj("提示位置", -2, 0.5f) };
        var light = Obj("LightPos");
        var sprite = light.Sprite(5);
        // A 1920 by 1080 texture becomes the light's sprite, and the renderer starts off.
        sprite.sprite = UnityEngine.Sprite.Create(new Texture2D(1920, 1080), new Rect(0, 0, 1920, 1080), new Vector2(0.5f, 0.5f));
        sprite.enabled = false;
        light.Add<LightPos>().spriteRenderer = sprite;
        var direction = Obj("TipsDirection").Add<TipsDirection>();
        direction.boneTips = Obj("方向骨骼", direction.transform, active: false).Armature();
        direction.animator = Obj("方向箭头", direction.transform, active: false).Add<Animator>();
        var finger = Obj("TipsFinger").Add<TipsFinger>();
        finger.boneFinger = Obj("手指骨骼", finger.transform, active: false).Armature();

        var ui = Obj("SmallGameUI", canvas).Add<SmallGameUI>();
        var panel = Image("结算面板", canvas, 0, 0, 1920, 1080, active: false);
        ui.objUI = panel.gameObject;
        ui.ps = Obj("彩带", panel.transform).Add<ParticleSystem>();
        ui.ps.playOnAwake = false;
        var fail = Image("游戏结束", panel.transform, 0, 200, 600, 200, active: false);
        var success = Image("恭喜通关", panel.transform, 0, 200, 600, 200, active: false);
        ui.fail = fail.gameObject;
        ui.success = success.gameObject;
        ui.img = panel;
        ui.objNext = Button("下一关", panel.transform, 200, -200, 200, 200, ui.Replay).gameObject;
        // Back passes 游戏入口, the same name the title scene's Layout attribute in StartScenes uses.
        ui.objBack = Button("返回", panel.transform, -200, -200, 200, 200, () => ui.Return("游戏入口")).gameObject;
        ui.objNext.AddComponent<Animator>();
        ui.objBack.AddComponent<Animator>();

        Obj("SushiIsChinese").Add<SushiIsChinese>()
            .Set("texts", new[] { Text("关卡", canvas, "", -800, 460), tips.textTips })
            .Set("images", new[] { fail, success })
            .Set("_chanese", new[] { Obj("中文标题", canvas, false) })
            .Set("_english", new[] { Obj("EnglishTitle", canvas, false) });
    }
}
