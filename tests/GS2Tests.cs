/*
 * Exercises GS2 outside the editor: units created from configs, affects handled and announced,
 * field changes, team and collide rules, searches by a circle on the ground, affect collections
 * through joined units, the object pool and ID allocation. Each test first starts GS2 as the Game
 * scene's launcher would through StartGS2; Create and Handle wrap unit creation and affect
 * handling, taking fresh IDs from OnlyIDSystem.
 */
using System.Collections.Generic;
using DORLAVEL;
using GS2;
using UnityEngine;
using Xunit;

public class GS2Tests : WorldTest
{
    /// <summary>
    /// The pName of the shipped "Player" unit config.
    /// </summary>
    internal const string PlayerPName = "39ceca75-8f40-4511-80c4-f79047d26e4e";

    public GS2Tests() { StartGS2(); }

    /// <summary>GS2 started as scene Game's launcher starts it, beside the scene's camera.</summary>
    internal static void StartGS2()
    {
        // Tagged MainCamera so Camera.main finds it; creating the player later sets its field of
        // view to 13.
        new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
        // Edit mode is switched off before Initial runs.
        GS2System.SetIsEdit(false);
        GS2System.Initial();
    }

    static Unit Create(BaseConfigData cd, int team = 0)
    {
        GameObject made = null;
        GS2System.CreateUnit(null, cd, team, go => made = go);
        // made is read right after CreateUnit returns, so this relies on the callback running
        // within the call; otherwise GetComponent is called on null.
        return made.GetComponent<Unit>();
    }

    static AffectBase Handle(Unit owner, AffectConfigData cd, float[] nums = null, string[] strs = null)
    {
        // Each affect gets a new ID; missing number or text arguments become empty lists.
        return GS2System.HandleAffect(new AffectData { affectID = OnlyIDSystem.Instance.GetMaxID(), ownerUnitID = owner.unitID, cdName = cd, nums = new List<float>(nums ?? new float[0]), strs = new List<string>(strs ?? new string[0]) });
    }

    [Fact]
    public void CreateUnitGivesTheShippedPlayerItsModelAffectsAndPlaceOnTheField()
    {
        Unit unit = Create(ConfigDataManager.Instance.GetUnitData(PlayerPName));

        Assert.Same(unit, FieldManager.Instance.GetUnit(unit.unitID));
        Assert.Equal(PlayerPName, unit.unitPName);
        // Creating the player config makes that unit this client's own unit.
        Assert.Equal(unit.unitID, GlobalInfo.Instance.MySelfUnitID);
        Assert.Same(unit.GetComponent<UnitEditor>().actorPivot, unit.actor.transform.parent);
        Assert.Equal(3, unit.GetAffect<AttrVHAffect>().cur);
        Assert.Equal(40, unit.GetAffect<BBBMoveAffect>().originalSpeed);
        Assert.NotNull(unit.GetAffect<UnitRotateAffect>());
        Assert.Equal(13, Camera.main.fieldOfView);

        // Handing the unit back takes it off the field and deactivates its object.
        unit.ReturnGo();
        Assert.Null(FieldManager.Instance.GetUnit(unit.unitID));
        Assert.False(unit.gameObject.activeSelf);
    }

    [Fact]
    public void AnAffectMessageLandsOnItsOwnerIsAnnouncedAndMovesItThroughItsMover()
    {
        Unit unit = Create(ConfigDataManager.Instance.GetUnitData(PlayerPName));
        // The player's control first places it at the level's start.
        EngineLoop.Run(0.1f);
        var raised = new List<AffectBase>();
        BattleEventCenter.OnNewOrUpdateAffectEvent = raised.Add;
        try
        {
            // endSpeed equals speed, so the push holds 10 units/s along x for its 0.5 s: 10 × 0.5
            // = 5, hence the range 4.7 to 5.3 after a second of frames.
            AffectBase aff = Handle(unit, new BeatBackMoveCD { speed = Vector3.right * 10, endSpeed = Vector3.right * 10, time = 0.5f });
            Assert.Same(aff, unit.GetAffect<BeatBackMoveAffect>());
            Assert.Same(aff, AffectManager.Instance.GetAffect(aff.ID));
            // The new affect was announced once through the event.
            Assert.Equal(new[] { aff }, raised);

            // The push adds to the player's mover for its time, then hands itself back.
            EngineLoop.Run(1);
            Assert.InRange(unit.transform.position.x, 4.7f, 5.3f);
            Assert.Null(unit.GetAffect<BeatBackMoveAffect>());
            Assert.Null(AffectManager.Instance.GetAffect(aff.ID));

            // The mover's own speed is capped at its max speed.
            unit.GetAffect<BBBMoveAffect>().SetSpeed(Vector3.forward * 205);
            EngineLoop.Run(1);
            // Asked for 205 units/s forward, the unit covers about 40 in one second, the same 40
            // as the mover's original speed above; 39 to 41 allows for frame steps.
            Assert.InRange(unit.transform.position.z, 39f, 41f);

            // An owner ID that matches no unit gives null and nothing is handled.
            Assert.Null(GS2System.HandleAffect(new AffectData { ownerUnitID = -1, cdName = new BeatBackMoveCD() }));
        }
        finally { BattleEventCenter.OnNewOrUpdateAffectEvent = null; }
    }

    [Fact]
    public void AFieldChangeHandlesItsAffectsOnceAfterItsItems()
    {
        Unit unit = Create(new UnitConfigData());
        var raised = new List<AffectBase>();
        BattleEventCenter.OnNewOrUpdateAffectEvent = raised.Add;
        try
        {
            var change = new UnitInfo();
            change.affs.Add(new AffectData { affectID = OnlyIDSystem.Instance.GetMaxID(), ownerUnitID = unit.unitID, cdName = new AttrVHAffectCD() });
            FieldManager.Instance.ResponseItemChange(change, g => { });
            // A change with one affect and no items announces the affect once.
            Assert.Single(raised);

            raised.Clear();
            // A fresh ID makes the affect new again, and two new items join the same change.
            change.affs[0].affectID = OnlyIDSystem.Instance.GetMaxID();
            change.items.Add(new UnitState { unitID = OnlyIDSystem.Instance.GetMaxID(), pName = new UnitConfigData() });
            change.items.Add(new UnitState { unitID = OnlyIDSystem.Instance.GetMaxID(), pName = new UnitConfigData() });
            var made = new List<GSU>();
            FieldManager.Instance.ResponseItemChange(change, made.Add);
            Assert.Equal(2, made.Count);
            // Both items are created, yet the affect is still announced once rather than once per
            // item.
            Assert.Single(raised);
        }
        finally { BattleEventCenter.OnNewOrUpdateAffectEvent = null; }
    }

    [Fact]
    public void AFieldChangeForAnObjectAlreadyOnTheFieldHandsItBack()
    {
        GSU stone = new GameObject("Stone").AddComponent<GSU>();
        stone.unitID = OnlyIDSystem.Instance.GetMaxID();
        stone.InitialConfigData(new UnitConfigData());
        var change = new UnitInfo();
        change.items.Add(new UnitState { unitID = stone.unitID, pName = new UnitConfigData() });
        var made = new List<GSU>();
        FieldManager.Instance.ResponseItemChange(change, made.Add);
        // The GSU already holding that ID is handed back instead of a new one, and the field lists
        // it only once.
        Assert.Equal(new[] { stone }, made);
        Assert.Equal(new[] { stone }, FieldManager.Instance.gsus);
    }

    [Fact]
    public void TeamRulesAndCollideFilters()
    {
        // Pinned cases of the team rules; IsEnemy(100, 5) is false though CanAttack(100, 5) is
        // true, so the two rules differ.
        Assert.False(FieldManager.CanAttack(5, 5));
        Assert.False(FieldManager.CanAttack(200, 5));
        Assert.False(FieldManager.CanAttack(150, 999));
        Assert.True(FieldManager.CanAttack(150, 1000));
        Assert.True(FieldManager.CanAttack(100, 5));
        Assert.False(FieldManager.IsEnemy(100, 5));
        Assert.True(FieldManager.IsEnemy(1, 2));

        Unit a = Create(new UnitConfigData(), 1), b = Create(new UnitConfigData(), 1), c = Create(new UnitConfigData(), 2);
        // a and b share team 1, c is on team 2.
        Assert.True(CollideFilter.CanCollideFilter(CollideFilter.teamCollideUnit, a, b));
        Assert.False(CollideFilter.CanCollideFilter(CollideFilter.notTeamCollide, a, b));
        Assert.True(CollideFilter.CanCollideFilter(CollideFilter.enemyCollide, a, c));
        // The bullet filter rejects a same-team unit until that unit is put on the Floor layer.
        Assert.False(CollideFilter.CanCollideFilter(CollideFilter.bulletCollideFilter, a, b));
        b.gameObject.layer = LayerMask.NameToLayer("Floor");
        Assert.True(CollideFilter.CanCollideFilter(CollideFilter.bulletCollideFilter, a, b));
        // A null target, or a filter name that is not known, gives false.
        Assert.False(CollideFilter.CanCollideFilter(CollideFilter.allCollideFilter, a, null));
        Assert.False(CollideFilter.CanCollideFilter("Unknown", a, c));
    }

    [Fact]
    public void LineFiltersAnswerForALineWithoutElements()
    {
        Unit line = Create(new UnitConfigData()), wall = Create(new UnitConfigData());
        Assert.False(CollideFilter.CanReflectLine(line, wall));
        Assert.False(CollideFilter.CanThroughLine(line, wall));
        var metal = new MetalAffectCD();
        Handle(line, metal);
        // The metal config's element list starts empty, so neither reflection nor passing through
        // is allowed.
        Assert.False(CollideFilter.CanReflectLine(line, wall));
        Assert.False(CollideFilter.CanThroughLine(line, wall));
        metal.metalInfo.eles.Add(new ElementInfo(ElementType.Laser, 1));
        // Adding a Laser element after handling changes the answer, so the check reads the same
        // config object the affect was handled with.
        Assert.True(CollideFilter.CanReflectLine(line, wall));
    }

    [Fact]
    public void ARepeatDistanceAffectRepeatsOnceItsUnitMovesFarEnough()
    {
        Unit unit = Create(new UnitConfigData());
        // Only typeName is set; it alone picks the affect to create.
        Handle(unit, new AffectConfigData { typeName = "RepeatDistanceAffect" });
        var repeats = new List<RepeatDistanceAffect>();
        unit.transform.position = Vector3.right * 4;
        EngineLoop.Frames(1);
        unit.GetAffect(repeats, false);
        // At x = 4 the unit still has just its first repeat.
        Assert.Single(repeats);

        unit.transform.position = Vector3.right * 6;
        EngineLoop.Frames(1);
        repeats.Clear();
        unit.GetAffect(repeats, false);
        // Moving on to x = 6 adds a second repeat.
        Assert.Equal(2, repeats.Count);
    }

    [Fact]
    public void FindUnitByCircleCountsTheUnitsEdgeOnTheGround()
    {
        Unit circle = Create(new UnitConfigData()), box = Create(new UnitConfigData()), other = Create(new UnitConfigData(), 7), bare = Create(new UnitConfigData());
        circle.gameObject.AddComponent<ActorSize>().radius = 1;
        circle.transform.position = new Vector3(5, 30, 0);
        box.gameObject.AddComponent<ActorSize>().isCircle = false;
        box.GetComponent<ActorSize>().boxSize = new Vector3(2, 0, 2);
        box.transform.position = new Vector3(0, 0, 5.3f);
        other.gameObject.AddComponent<ActorSize>();
        bare.transform.position = Vector3.zero;

        var found = new List<GSU>();
        // Distances run across the ground: circle sits 5 away at height 30 with radius 1, edge at
        // 4, inside 4.5; box is 2 × 2 at z 5.3, near edge 4.3, inside; other is on team 7 and
        // filtered out; bare has no ActorSize and is not found although it sits at the centre.
        FieldManager.Instance.FindUnitByCircle(Vector3.zero, 4.5f, g => g.teamID == 0, found);
        Assert.Equal(new GSU[] { circle, box }, found);
    }

    [Fact]
    public void CollectionsFollowAffectsByTypeAndThroughJoinedUnits()
    {
        Unit player = Create(ConfigDataManager.Instance.GetUnitData(PlayerPName));
        // The returned lists stay live: affects of the type handled later are added and ended ones
        // removed.
        List<AffectBase> buffs = CollectAffectAffect.GetCollect(player, typeof(IMoverBuff));
        List<AffectBase> movers = CollectAffectAffect.GetCollect(player, typeof(LineMoveAffect));
        Assert.Empty(buffs);
        Assert.Equal(new AffectBase[] { player.GetAffect<BBBMoveAffect>() }, movers);
        AffectBase push = Handle(player, new BeatBackMoveCD());
        Assert.Equal(new[] { push }, buffs);
        EngineLoop.Run(1);
        Assert.Empty(buffs);

        // A unit joined below the player by its joint; its affects count for the player's descendants.
        Unit child = Create(new UnitConfigData());
        // A Hand joint under the player, raised 2 above it just after.
        new GameObject("Hand").AddComponent<UnitBKJoint>().transform.SetParent(player.transform);
        player.GetJoint("Hand").transform.localPosition = new Vector3(0, 2, 0);
        new GameObject("Grip").AddComponent<UnitBKJoint>().transform.SetParent(child.transform);
        // Collects the player's AttrVHAffect, including those of units joined below it; items
        // starts with the player's own.
        var hp = new AssCollect<AttrVHAffect>(player, "GS2.AttrVHAffect", true);
        hp.InitialICanFireAffect();
        Assert.Single(hp.items);
        // With the player's ID in nums and the joint names in strs, handling gives null, yet the
        // child becomes the player's and its Grip is moved onto the Hand.
        Assert.Null(Handle(child, new MagnetJointCD(), new float[] { player.unitID }, new[] { "Hand", "Grip" }));
        Assert.Same(player, child.owner);
        Assert.Equal(player.GetJoint("Hand").transform.position, child.GetJoint("Grip").transform.position);
        AffectBase childHp = Handle(child, new AttrVHAffectCD());
        // The child's new hit points count in the player's collection, and handing that affect
        // back removes them.
        Assert.Equal(2, hp.items.Count);
        child.ReturnGOAff(childHp);
        Assert.Single(hp.items);
        hp.ReleaseCollect();
    }

    /// <summary>
    /// typeName selects MagnetJointAffect, a type with no config class of its own here.
    /// </summary>
    class MagnetJointCD : AffectConfigData { public MagnetJointCD() { typeName = "MagnetJointAffect"; } }

    [Fact]
    public void PoolHandsBackTheLastReturnedObjectOnce()
    {
        vhPool pool = new GameObject("pool").AddComponent<vhPool>();
        var got = new List<GameObject>();
        pool.Borrow(got.Add);
        // With no demo set, the borrow delivers nothing at once.
        Assert.Empty(got);
        pool.demo = Resources.Load<GameObject>("AssetLib/Compose/Compose");
        EngineLoop.Frames(1);
        pool.Borrow(got.Add);
        // After a frame with a demo, the earlier borrow and this one are both delivered, as two
        // distinct objects.
        Assert.Equal(2, got.Count);
        Assert.NotSame(got[0], got[1]);

        pool.ReturnGo(got[0]);
        pool.ReturnGo(got[1]);
        // got[1] is handed back twice.
        pool.ReturnGo(got[1]);
        Assert.False(got[1].activeSelf);
        pool.Borrow(got.Add);
        pool.Borrow(got.Add);
        pool.Borrow(got.Add);
        // Borrows return the last returned object first: got[1], then got[0]; the doubled return
        // is handed out once, so the third borrow gets a new object.
        Assert.Same(got[1], got[2]);
        Assert.Same(got[0], got[3]);
        Assert.DoesNotContain(got[4], got.GetRange(0, 4));
        Assert.True(got[2].activeSelf);
    }

    [Fact]
    public void OnlyIDSystemIdsCountUpInThePlayersRange()
    {
        // The index is set only around the two calls and put back before any assert, so a failing
        // assert cannot leave it for other tests.
        GlobalInfo.Instance.MyselfPlayerIndex = 3;
        int a = OnlyIDSystem.Instance.GetMaxID(), b = OnlyIDSystem.Instance.GetMaxID();
        GlobalInfo.Instance.MyselfPlayerIndex = 0;
        // An ID divided by 10000000 gives the player index, here 3; the next ID is one higher.
        Assert.Equal(3, a / 10000000);
        Assert.Equal(a + 1, b);

        int i = OnlyIDSystem.Instance.GetMaxPlayerIndex();
        // Setting a value below the current one does not take: the getter, which gave i, now gives
        // i + 1, moving on by one per read.
        OnlyIDSystem.Instance.SetmaxPlayerIndex(i - 1);
        Assert.Equal(i + 1, OnlyIDSystem.Instance.GetMaxPlayerIndex());
        OnlyIDSystem.Instance.SetmaxPlayerIndex(i + 5);
        // Setting i + 5 makes the next read i + 6.
        Assert.Equal(i + 6, OnlyIDSystem.Instance.GetMaxPlayerIndex());
    }
}
