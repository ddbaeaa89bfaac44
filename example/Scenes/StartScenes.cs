/*
 * Builds three scenes from code. The title has its start button, a more-games list, items and
 * panel, and the exit dialog. The lobby has its screen, six rooms, drifting clouds, a dragonfly
 * and a plant. The loading screen has a hidden animation. Title and lobby add an event system for
 * input, and each component gets its objects through Set.
 */
using DragonBones;
using UnityEngine;
using UnityEngine.UI;
using static Build;

/// <summary>The title screen, the hotel lobby and the loading screen.</summary>
public static class StartScenes
{
    [Layout("游戏入口")]
    static void Title()
    {
        MainCamera();
        EventSystem();
        Voice();

        var canvas = Canvas();
        // The opening animation starts inactive; StartGame gets it as _gameStartAnim.
        var startAnim = Obj("开场动画", 0, 0, canvas.transform, active: false);
        startAnim.Armature("Start");
        var start = Obj("StartGame", 0, -200, canvas.transform);
        var startGame = start.Add<StartGame>();
        var bone = Obj("开始按钮动画", start.transform).Armature("Idle");
        Button("开始按钮", start.transform, 0, 0, 300, 300);
        startGame.Set("_bone", bone).Set("_gameStartAnim", startAnim);

        // more games: three items on the title, a panel listing every entry
        var config = Obj("UIMoreGameConfig").Add<UIMoreGameConfig>();
        // Three entries, each with a local name, a global name, a sprite key and a package name.
        config.SpreadUIList.Add(new SpreadUINode { Name = "宝宝超市", GlobalName = "Baby Supermarket", Sprite = "宝宝超市", Packname = "com.cytevel.supermarket" });
        config.SpreadUIList.Add(new SpreadUINode { Name = "宝宝餐厅", GlobalName = "Baby Restaurant", Sprite = "宝宝餐厅", Packname = "com.cytevel.restaurant" });
        config.SpreadUIList.Add(new SpreadUINode { Name = "宝宝医院", GlobalName = "Baby Hospital", Sprite = "宝宝医院", Packname = "com.cytevel.hospital" });
        var uiMore = Obj("UI_More", canvas.transform).Add<UI_More>();

        var panel = Image("更多游戏面板", canvas.transform, 0, 0, 1920, 1080, active: false);
        var container = Obj("Container", panel.transform);
        var group = Obj("Group", container.transform);
        group.Add<HorizontalLayoutGroup>().spacing = 50;
        // Made with no parent and saved as a prefab, with an icon and a name text added as
        // children.
        var item = Prefab(Image("MoreGameItem", null, 0, 0, 400, 400).gameObject);
        Image("Icon", item.transform, 0, 50, 300, 300);
        Text("Name", item.transform, "", 0, -150, 400, 60);
        panel.gameObject.Add<UIMoreGamePanelMgr>()
            .Set("_container", container).Set("_groupContainer", group).Set("_preItem", item)
            .Set("_uiMore", uiMore).Set("_btnBack", Button("返回", panel.transform, -860, 440, 120, 120));

        var items = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            // Stacked at x 860 and y -400, -260 and -120, 140 apart. The icon ignores raycasts, so
            // clicks land on the item's own image.
            var it = Image("更多游戏" + (i + 1), canvas.transform, 860, -400 + 140 * i, 120, 120).gameObject;
            Image("Icon", it.transform, 0, 0, 100, 100).raycastTarget = false;
            Obj("特效", it.transform).Add<ParticleSystem>().playOnAwake = false;
            items[i] = it;
        }
        Obj("UIMoreGameItemMgr", canvas.transform).Add<UIMoreGameItemMgr>()
            .Set("_items", items).Set("_uiMore", uiMore).Set("_moreGamePanel", panel)
            .Set("_btnMorePanel", Button("更多游戏", canvas.transform, 860, 440, 120, 120));

        ExitDialog();
    }

    /// <summary>The exit dialog, kept across scenes (UI_ExitGame's Awake keeps one).</summary>
    static void ExitDialog()
    {
        // The dialog gets its own canvas with order 100, apart from the title's canvas.
        var canvas = Canvas("UI_ExitGame", order: 100);
        var exit = canvas.AddComponent<UI_ExitGame>();
        var panel = Image("退出面板", canvas.transform, 0, 0, 1920, 1080, active: false);
        var title = Image("退出游戏", panel.transform, 0, 200, 600, 200);
        // Both buttons call the dialog's own methods directly.
        var yes = Button("退出", panel.transform, -200, -150, 250, 120, exit.ExitGame);
        var no = Button("取消", panel.transform, 200, -150, 250, 120, exit.Close);
        exit.objExitUI = panel.gameObject;
        exit.Set("_imgs", new[] { title, yes.image, no.image });
    }

    [Layout("关卡选择")]
    static void Lobby()
    {
        MainCamera(8, -0.2f, 1.6f);
        EventSystem();
        Voice();
        var mgr = Obj("SelectGameMgr").Add<SelectGameMgr>();
        // The screen, the help animation and StartCol all sit at (3.22, -4.5), and StartCol's 2 by
        // 1.5 box matches the help's.
        var screen = Obj("显示器", 3.22f, -4.5f);
        screen.Armature("Idle");
        var help = Obj("显示器帮助", 3.22f, -4.5f, active: false);
        help.Box(2, 1.5f);
        help.Armature();
        mgr.Set("_boneScreen", screen).Set("_boneHelpScreen", help);
        Obj("StartCol", 3.22f, -4.5f).Box(2, 1.5f);

        // Six rooms: x -9, -3 and 3 at y 6, and x -9, -3 and 9 at y 1.
        float[,] rooms = { { -9, 6 }, { -3, 6 }, { 3, 6 }, { -9, 1 }, { -3, 1 }, { 9, 1 } };
        for (int i = 0; i < 6; i++) Obj("房间" + (i + 1), rooms[i, 0], rooms[i, 1]).Sprite();

        for (int i = 0; i < 2; i++)
        {
            var cloud = Obj("云" + (i + 1), -8 + 6 * i, 8.5f);
            cloud.Sprite();
            // The clouds start at x -8 and -2 on y 8.5; Pos shares that height at x 14.
            cloud.Add<CloudCtrl>().Pos = new Vector3(14, 8.5f, 0);
        }
        var fly = Obj("蜻蜓", 10, 7);
        fly.Box();
        fly.Armature("Idle");
        fly.Add<DragonflyCtrl>();
        var plant = Obj("盆栽", -12, -5);
        plant.Box();
        plant.Armature("Idle");
        plant.Add<SelectSceneItem>();
    }

    [Layout("SceneLoading")]
    static void Loading()
    {
        MainCamera();
        var canvas = Canvas("SceneLoading");
        // Starts inactive; SceneLoadingCtrl gets it as _bone.
        var bone = Obj("加载动画", canvas.transform, active: false);
        bone.Armature();
        canvas.Add<SceneLoadingCtrl>().Set("_bone", bone);
    }
}
