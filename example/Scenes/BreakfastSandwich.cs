/*
 * Lays out the sandwich scenes (fried egg, toast, butter-fold-cut) and the plating scene shared by
 * both dishes, each a method tagged with Layout. Item and the Grab extension make draggable pieces
 * with a kinematic body, matched to their targets by tag. Knife and Fold build the step prefabs
 * that TuNiuYouMgr receives in order. Stove builds the world-space stove canvas and a separate
 * progress canvas. It is also called from the dough-stick fry scene, so its parameters serve both.
 * Phase and the FryPhaseData arrays tie progress points to fire sizes and prefabs.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static Build;

/// <summary>The breakfast room's sandwich: frying the egg, toasting, butter-fold-cut, and plating (shared with the dough sticks).</summary>
public static class BreakfastSandwich
{
    /// <summary>
    /// A sprite over a new w by h texture, pivot at its centre, for Images that need some sprite.
    /// </summary>
    static Sprite Icon(int w = 60, int h = 60) => Sprite.Create(new Texture2D(w, h), new Rect(0, 0, w, h), new Vector2(0.5f, 0.5f));

    /// <summary>An item the player moves: sprite, box, and a kinematic body so that it meets triggers.</summary>
    static GameObject Item(string name, float x, float y, Transform parent = null, float w = 1.5f, float h = 1.5f, int order = 5)
    {
        var go = Obj(name, x, y, parent);
        go.Sprite(order);
        go.Box(w, h);
        go.Add<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        return go;
    }

    /// <summary>A Common_Item touched on itself, on any layer, meeting objects tagged hitTag.</summary>
    static T Grab<T>(this T c, string hitTag = null) where T : Common_Item
    {
        // Returns the same component so calls chain, as in Add<FryItemMove>().Grab("Pan"); with no
        // tag, hitTag stays null.
        c.objTouch = c.gameObject;
        c.mask = -1;
        c.hitTag = hitTag;
        return c;
    }

    [Layout("煎鸡蛋")]
    static void FryEgg()
    {
        Room();
        var pan = Obj("锅", -1, -0.5f);
        // Tagged Pan, the tag that the egg and the soy bottle both pass to Grab.
        pan.tag = "Pan";
        pan.Box(4, 3, true);
        pan.Armature();
        pan.Add<Animator>();
        // The fried egg starts inactive under the pan; its armature goes to Fry_Food.bone and to
        // the pan's FryItemCallBack.
        var fried = Obj("煎蛋", pan.transform, active: false);
        var food = fried.Add<Fry_Food>();
        food.bone = fried.Armature();
        food.mr = fried.Add<MeshRenderer>();
        pan.Add<FryItemCallBack>().Set("_itemBone", food.bone);
        // FryMgr and StartFry share one object, with StartFry given the pan as _guoBone.
        Obj("FryMgr").Add<FryMgr>().gameObject.Add<StartFry>().Set("_guoBone", pan);
        var fire = Obj("火", -1, -2.2f).Add<ParticleSystem>();
        fire.playOnAwake = false;
        fire.gameObject.Add<Fry_OpenFire>();

        var egg = Item("鸡蛋", -6, -3);
        egg.Armature();
        egg.Add<FryItemMove>().Grab("Pan");

        // the phases' prefabs: the soy bottle, the pan to flip by its handle, the switch to turn off
        var soy = Item("酱油", -6, -2);
        var bottle = soy.Add<FoodMake_SoyBottle>().Grab("Pan");
        bottle.StartMessage = "Play_Bone_Anim";
        bottle.BoneAnim = "AddSoy";
        bottle.DoneMessage = "Fry_NextPhase";
        bottle.animationSoyBottle = soy.Add<Animation>();
        bottle.psEffect = Obj("酱油特效", soy.transform).Add<ParticleSystem>();
        bottle.pullPos = new Vector2(0, 1.5f);
        bottle.DelayTime = 1;
        bottle.IsShowTip = true;
        bottle.TipOffset = Vector3.up;
        var flip = Obj("锅柄", -4.2f, -0.5f);
        flip.Sprite();
        flip.Box(1.5f, 1);
        // The handle is grabbed with no tag and moved up by 2 from its own position (-4.2, -0.5),
        // notifying FanGuo.
        flip.Add<Fry_Touch>().Grab().touchPhaseData = new FryTouchPhaseData { type = MoveType.up, length = 2, notifyEventType = "FanGuo", touchPos = new Vector2(-4.2f, -0.5f) };
        var off = Obj("关火", 1.5f, -4);
        off.Sprite();
        off.Box();
        off.Add<FryCloseFire>();

        // Max progress 12 with phases at 2, 4, 6 and 9: no prefab, then the soy bottle, the handle
        // and the switch, with fire sizes 5, 4, 2 and 1.
        Stove(12, Phase(2, 5, null), Phase(4, 4, soy), Phase(6, 2, flip), Phase(9, 1, off));
    }

    /// <summary>
    /// A null object leaves prefSoy null; any other becomes a prefab, so the scene objects above
    /// serve as templates.
    /// </summary>
    static FryPhaseData Phase(float at, int fire, GameObject pref) => new FryPhaseData { prefSoy = pref == null ? null : Prefab(pref), fireSize = fire, progress = at };

    /// <summary>The stove's switch, + and − (where Fry_Progress points its finger), the fire-size icons, and the progress bar with a mark a phase.</summary>
    internal static void Stove(float maxProgress, params FryPhaseData[] phases)
    {
        var stove = Canvas("灶台", RenderMode.WorldSpace).transform;
        var fireSize = stove.gameObject.Add<Fry_FireProgress>();
        // Five icons in world units at x 5.5, from y -1 up in steps of 0.6: -1, -0.4, 0.2, 0.8,
        // 1.4.
        fireSize.imgs = Enumerable.Range(0, 5).Select(i => Image("火力" + (i + 1), stove, 5.5f, -1 + 0.6f * i, 0.5f, 0.5f)).ToArray();
        var canvas = Canvas("进度", order: 5).transform;
        var progress = canvas.gameObject.Add<Fry_Progress>();
        progress.img = Image("进度条", canvas, 0, 420, 600, 40);
        progress.img.sprite = Icon(600, 40);
        progress.imgTips = Image("等待火力", canvas, 0, 320, 100, 100, active: false);
        progress.objTips = progress.imgTips.gameObject;
        progress.maxProgress = maxProgress;
        foreach (var phase in phases)
        {
            // Each phase gets a 20 by 40 marker under the bar, named after its progress value, and
            // a blank icon.
            phase.obj = Image("阶段" + phase.progress, progress.img.transform, 0, 0, 20, 40).gameObject;
            phase.sprite = Icon();
        }
        progress.phaseData = phases;
        // Includes inactive images; it runs before the buttons are added, so any images those make
        // are left as they are.
        foreach (var img in stove.GetComponentsInChildren<Image>(true).Concat(canvas.GetComponentsInChildren<Image>(true))) img.raycastTarget = false;
        // The switch, + and − call straight into Fry_Progress.OpenFire and Fry_FireProgress's
        // AddFire and ReduceFire.
        Button("开关", stove, 3.5f, -3.5f, 1.2f, 1.2f, progress.OpenFire);
        Button("加火", stove, 3.7f, 2.3f, 1, 1, fireSize.AddFire);
        Button("减火", stove, 3.4f, -1.2f, 1, 1, fireSize.ReduceFire);
    }

    [Layout("烤面包")]
    static void Toast()
    {
        Room();
        var knob = Obj("开关", 2.5f, -2);
        knob.Sprite();
        knob.Box(1, 1, true);
        knob.Add<BreadBtnClick>();
        var wall = Obj("地面", 0, -5.5f);
        // A floor tagged Wall, 20 wide at y -5.5, below the bread that starts at y 4.
        wall.tag = "Wall";
        wall.Box(20, 1, true);
        var bread = Obj("面包", 0, 4);
        bread.Sprite(10);
        bread.Box(2, 1.5f);
        var body = bread.Add<Rigidbody2D>();
        // No gravity, mass 0.25 and no rotation; this bread object becomes the _preBrand prefab.
        body.gravityScale = 0;
        body.mass = 0.25f;
        body.freezeRotation = true;
        Obj("BakeBreadMgr").Add<BakeBreadMgr>().Set("_preBrand", Prefab(bread)).Set("_button", knob).Speed = 0.5f;
    }

    [Layout("涂牛油拼三明治")]
    static void ButterFoldCut()
    {
        Room();
        var fx = Obj("特效").Add<ParticleSystem>();
        fx.playOnAwake = false;
        // This one butter prefab appears twice in the step array, once before each fold.
        var butter = Knife("涂牛油", "Lv3TuNiuYou", "黄油刀", CutDirection.leftRight, new Vector2(0, 0.5f), 5, "TuYou");
        // Steps in order: butter, fold lettuce, egg and ham, butter again, fold cheese and bread
        // slice, then cut.
        Obj("TuNiuYouMgr").Add<TuNiuYouMgr>().Set("_goEffect", fx).Set("_stepArr", new[] {
            butter, Fold("拼三明治1", "生菜", "煎蛋", "火腿"), butter, Fold("拼三明治2", "芝士", "面包片"),
            Knife("切三明治", "Lv3CutSandwich", "刀", CutDirection.down, new Vector2(0, 2), 3, "Cut") });
    }

    /// <summary>A CutFood step: the knife moved along its direction over the toast.</summary>
    static GameObject Knife(string name, string done, string knife, CutDirection dir, Vector2 at, float length, string anim)
        => Prefab(CutStep(name, done, "吐司", Vector2.zero, new Vector2(3, 3), knife, new Vector2(1.5f, 0.6f), CutPhase(dir, at.x, at.y, length, 2.5f, anim)).gameObject);

    /// <summary>A fold step: the foods, placed at random among four places, laid in order on their places on the toast.</summary>
    static GameObject Fold(string name, params string[] foods)
    {
        var root = Obj(name);
        Obj("吐司", root.transform).Sprite();
        var mgr = root.Add<FoldSandwichMgr>();
        // Four candidate places at (±5, ±2), on either side of the toast.
        mgr.listPoses = new List<Vector2> { new Vector2(-5, 2), new Vector2(-5, -2), new Vector2(5, 2), new Vector2(5, -2) };
        mgr.objFoods = foods.Select((f, i) =>
        {
            // Each place sits 0.2 above the one before and its food one sort order higher, so
            // later foods lie on top: the third is at y 0.4 with order 7.
            var set = Obj(f + "位置", 0, 0.2f * i, root.transform);
            set.tag = "Sandwich";
            set.Box(2.5f, 2.5f, true);
            var item = Item(f, 0, 0, root.transform, order: 5 + i);
            item.Add<FoldSandwichFood>().Grab("Sandwich");
            return new FoldSandwichData { objMain = item, objSet = set };
        }).ToArray();
        return Prefab(root);
    }

    /// <summary>Plating, shared by the sandwich and the dough sticks: BaiPanMgr lays out the plate of GameData's CurDish.</summary>
    [Layout("摆盘")]
    static void Plating()
    {
        Room();
        var sandwich = Obj("三明治摆盘");
        // Start point, then target point: this half goes from (-6, 2) to (-1.2, 0.6).
        Piece(sandwich, "三明治1", -6, 2, -1.2f, 0.6f);
        Piece(sandwich, "三明治2", -6, -2, 1.2f, 0.6f);
        Piece(sandwich, "番茄", 6, 2, 0, -1.5f);
        var bag = Obj("奶油袋", 6, -2, sandwich.transform);
        bag.Box(1.5f, 2);
        bag.Armature();
        var press = bag.Add<BaiPanPressPastyBag>();
        press.PressTime = 2;
        press._sr = Obj("奶油", 1.8f, -1.6f, sandwich.transform).Sprite(2);
        // The blueberry's target (1.8, -1.6) is where the cream sprite sits; it starts hidden and
        // is handed to the pastry bag.
        press._goBlueBerry = Piece(sandwich, "蓝莓", 6, -2, 1.8f, -1.6f);
        press._goBlueBerry.SetActive(false);

        var sticks = Obj("油条摆盘");
        Piece(sticks, "油条1", -6, 1, -0.8f, 0);
        Piece(sticks, "油条2", 6, 1, 0.8f, 0);
        // Two dish prefabs in this order: sandwich, then dough sticks.
        Obj("BaiPanMgr").Add<BaiPanMgr>()._preBaiPanDishes = new[] { Prefab(sandwich), Prefab(sticks) };
    }

    /// <summary>A piece to drag onto its outlined place (shown while dragging).</summary>
    static GameObject Piece(GameObject dish, string name, float x, float y, float tx, float ty)
    {
        var target = Obj(name + "位置", tx, ty, dish.transform);
        // The outline starts hidden.
        target.Sprite(1).enabled = false;
        target.Box(1.5f, 1.5f, true);
        var piece = Obj(name, x, y, dish.transform);
        piece.Sprite(5);
        piece.Add<PolygonCollider2D>().size = new Vector2(1.5f, 1.5f);
        piece.Add<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        piece.Add<BaiPanCtrl>().Target = target;
        return piece;
    }
}
