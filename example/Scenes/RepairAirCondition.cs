using UnityEngine;
using static Build;

/// <summary>The air-conditioner repair room: screws, cover, filter cleaning, refrigerant bottle and gun.</summary>
public static class RepairAirCondition
{
    [Layout("修理空调")]
    static void Layout()
    {
        Build.Room();

        // the unit on the wall: its drawer, the filter inside (shown once the cover is off) and the wind below
        var unit = Obj("空调", -1.5f, 1.5f);
        unit.Sprite(1);
        var bottom = Obj("空调屉", 0, -1.4f, unit.transform);
        bottom.Sprite(2);
        var filter = Obj("滤网", 0, -1, unit.transform, active: false);
        filter.Box(6, 2);
        filter.Armature();
        var wind = Obj("风", 0, -2.5f, unit.transform, active: false);
        wind.Armature();
        var cover = Obj("空调盖子", -1.5f, 1.5f);
        cover.Sprite(5);

        float[,] screws = { { -5.8f, 2.5f }, { -5.8f, 0.5f }, { 2.8f, 2.5f }, { 2.8f, 0.5f } };
        for (int i = 0; i < 4; i++)
        {
            var screw = Obj("螺丝" + (i + 1), screws[i, 0], screws[i, 1]);
            screw.Sprite(6);
            screw.Box(0.8f, 0.8f);
            var up = Obj("螺丝帽", screw.transform);
            up.Sprite(7);
            screw.Add<TheScrewCtrl>().Set("_screwUp", up).IsLeft = i < 2;
        }

        // the refrigerant bottle and its cap: clickable once the filter is back
        var bottle = Obj("雪种瓶", 5.5f, -3);
        bottle.Box(1.2f, 2.4f).enabled = false;
        bottle.Armature().sortingOrder = 4;
        bottle.Add<MeshRenderer>();
        bottle.Add<BottleCtrl>();
        Obj("雪种瓶盖子", 0, 1.3f, bottle.transform).Add<MeshRenderer>();

        // the gun, shown while refrigerant is added: each click fires a bullet leftwards from its muzzle
        var bullet = Prefab(Obj("雪种子弹"));
        bullet.Sprite(20);
        bullet.Box(0.4f, 0.4f, true);
        bullet.Add<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        var gun = Obj("雪种枪", 6.5f, 0, active: false);
        gun.Box(2.5f, 1.5f);
        gun.Armature();
        var point = Obj("发射口", -1.4f, 0, gun.transform);
        gun.Add<RefGunCtrl>().Set("_point", point).Set("_preItem", bullet);

        // the filter-cleaning tool: the cleaner is dragged right across the top half, then the bottom half
        var clean = Obj("清洗滤网", active: false);
        var cleaner = Obj("清洁器", clean.transform, active: false);
        cleaner.Box(1.5f, 1.5f);
        Obj("清洁器骨骼", cleaner.transform).Armature();
        cleaner.Add<TheCleanerCtrl>();
        var cut = clean.Add<CutFood>();
        cut.food = filter.GetComponent<DragonBones.UnityArmatureComponent>();
        cut.cutPhaseData = new[] { CutPhase(CutDirection.right, -3, 0.5f, 5, 6, "Clean1", "Finish1", cleaner), CutPhase(CutDirection.right, -3, -0.5f, 5, 6, "Clean2", "Finish2", cleaner) };

        var ps = Obj("粒子效果").Add<ParticleSystem>();
        ps.playOnAwake = false;
        Obj("RepairAirConditionMgr").Add<RepairAirConditionMgr>()
            .Set("_conditionCover", cover).Set("_filter", filter).Set("_conditionBottom", bottom)
            .Set("_CleanFilterCtrl", clean).Set("_bottle", bottle).Set("_addBottleItem", gun)
            .Set("_wind", wind).Set("_ps", ps);
    }
}
