/*
 * Builds the room-cleaning scene. It places an animated bed, water and dust, plus a hidden clean
 * bed, puts a clickable sign on each, and gives RoomCleanMgr the signs and three hidden steps.
 * BedStep makes its rubbish and mattress items through Item, while WaterStep and DustStep make
 * drag tools through Tool and Phase.
 */
using UnityEngine;
using static Build;

/// <summary>Room cleaning (客房清洁): three signs open the quilt, water and dust steps.</summary>
public static class RoomClean
{
    [Layout("客房清洁")]
    static void Scene()
    {
        Room(size: 5.2f);
        var staticBed = Obj("床", -3, 1);
        staticBed.Armature("Idle");
        var cleanBed = Obj("干净的床", -3, 1, active: false);
        cleanBed.Sprite();
        var staticWater = Obj("积水", 3, -0.5f);
        staticWater.Armature("Idle");
        var staticDust = Obj("尘埃", -0.5f, -3);
        staticDust.Armature("Idle");

        // Names, positions and the steps passed to the manager share one index order: bed, water,
        // dust. Each sign sits on its thing, and the bed's sign is 0.5 above the bed.
        string[] names = { "被子叹号", "水渍叹号", "地板叹号" };
        float[,] at = { { -3, 1.5f }, { 3, -0.5f }, { -0.5f, -3 } };
        // One named sprite is shared by all three signs.
        var done = new Sprite { name = "对勾" };
        var signs = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            signs[i] = Obj(names[i], at[i, 0], at[i, 1]);
            signs[i].Sprite(60);
            signs[i].Box();
            signs[i].Add<RoomPointCtrl>().Set("_sprite", done);
        }

        Obj("RoomCleanMgr").Add<RoomCleanMgr>()
            .Set("_signs", signs).Set("_stepBed", BedStep()).Set("_stepWater", WaterStep()).Set("_stepDust", DustStep())
            .Set("_cleanBed", cleanBed).Set("_staticBed", staticBed).Set("_staticWater", staticWater).Set("_staticDust", staticDust);
    }

    /// <summary>A dragged item: a trigger box on a kinematic body, so it meets its target.</summary>
    static T Item<T>(string name, float x, float y, Transform parent, GameObject target, bool active = true) where T : MoveToTarget_Base
    {
        var go = Obj(name, x, y, parent, active);
        go.Sprite(50);
        go.Box(1.2f, 1, true);
        // The kinematic body lets the trigger report contacts while the item is moved by its
        // script rather than by physics.
        go.Add<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        var item = go.Add<T>();
        item.Target = target;
        item.AudioEffect = "放置2";
        return item;
    }

    static GameObject BedStep()
    {
        var step = Obj("换被子", active: false);
        var bag = Obj("垃圾袋", 4, -2, step.transform);
        bag.Sprite();
        bag.Box(2, 2);
        // Two rubbish items at x -4 and -1.5, y 2, both aimed at the bag.
        for (int i = 0; i < 2; i++)
            Item<RoomBedItemCtrl>("垃圾" + (i + 1), -4 + 2.5f * i, 2, step.transform, bag).gameObject.Armature("Static");

        var itemPos = Obj("物品位置", step.transform, active: false);
        itemPos.Sprite();
        var move = new GameObject[2];
        for (int i = 0; i < 2; i++)
        {
            // The targets are at (-2, 1.5) and (-2, -0.5) under the hidden item-position object.
            // Both mattress items start inactive at (4, -2.5).
            var target = Obj("床垫位置" + (i + 1), -2, 1.5f - 2 * i, itemPos.transform);
            target.Box(1.5f, 1);
            move[i] = Item<BedMoveItemCtrl>("床垫" + (i + 1), 4, -2.5f, step.transform, target, active: false).gameObject;
        }
        var sheet = Obj("新床垫", -2, 0.5f, step.transform, active: false);
        sheet.Sprite();
        var quilt = Obj("干净被子", -3, -2.5f, step.transform, active: false);
        quilt.Box(3, 1.5f);
        quilt.Armature();

        step.Add<RoomBedCleanCtrl>().Set("_itemPos", itemPos).Set("_garbageBox", bag)
            .Set("_moveItem1", move[0]).Set("_moveItem2", move[1]).Set("_items", new[] { sheet, quilt });
        return step;
    }

    /// <summary>A drag tool (CutFood), hidden until its sign is clicked.</summary>
    static GameObject Tool(string name, string foodName, float y, float w, string tool, float toolH, params CutPhaseData[] phases)
    {
        // The work area is w by 1.5, centred at (0, y). The tool is 1.2 wide and toolH tall.
        var step = CutStep(name, name, foodName, new Vector2(0, y), new Vector2(w, 1.5f), tool, new Vector2(1.2f, toolH), phases).gameObject;
        step.SetActive(false);
        return step;
    }

    /// <summary>
    /// Every phase passes 4 and 3 as CutPhase's numbers and names its finish animation by adding 完成
    /// to anim.
    /// </summary>
    static CutPhaseData Phase(CutDirection dir, float x, float y, string anim) => CutPhase(dir, x, y, 4, 3, anim, anim + "完成");

    static GameObject WaterStep()
        => Tool("擦水渍", "水渍", 0.5f, 4, "抹布", 1, Phase(CutDirection.leftRight, 2.15f, 0.8f, "擦1"), Phase(CutDirection.leftRight, 2.15f, 0.8f, "擦2"));

    /// <summary>
    /// Dust is cleared rightwards from x -3, then leftwards from x 3, along y -2.5. Water takes two
    /// left-right passes at the same spot.
    /// </summary>
    static GameObject DustStep()
        => Tool("吸尘", "灰尘", -2.5f, 8, "吸尘器", 1.2f, Phase(CutDirection.right, -3, -2.5f, "吸1"), Phase(CutDirection.left, 3, -2.5f, "吸2"));
}
