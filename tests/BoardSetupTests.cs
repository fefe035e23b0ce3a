/*
 * The board tests open the main board through Play and check that the map, the camera's
 * components, the data tables and the HUD come up consistent with one another. They then change
 * Play.Stats and check that the HUD follows after a wait. The second test reloads every table and
 * checks that lookups hand out copies and that unknown ids throw, both in the models and in the
 * GameUtils helpers. Both tests end with Play.NoErrors, so any error logged along the way fails
 * them.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>Board set-up and the data tables.</summary>
public class BoardSetupTests
{
    /// <summary>
    /// Laid-out positions come from float arithmetic, so positions are compared within a thousandth
    /// of a unit rather than exactly; on failure the message prints both vectors.
    /// </summary>
    private static void Near(Vector3 want, Vector3 got)
    {
        Assert.True(Vector3.Distance(want, got) < 0.001f, $"want {want}, got {got}");
    }

    [Fact]
    public void BoardIsLaidAndTheStatsCountUp()
    {
        Play.Board();
        // The road in its laying order: grid 2 is the second cell; the grid reveal drops its roads back in place.
        Assert.Equal(new Vector2Int(1, 18), MapController.Instance.GetLogicCoord(2));
        // GetLogicCoord(2) gives cell (1, 18), so the real coordinate for grid 2 must be that same
        // cell's stored pos.
        Near(MapController.Instance.UnitData[1, 18].pos, MapController.Instance.GetRealCoord(2));
        MapController.Instance.PlayGridAnim(2);
        // The 1.5 s wait lets the reveal started by PlayGridAnim finish before the road positions
        // are checked below.
        Engine.Wait(1.5f);
        Camera cam = Camera.main;
        Assert.NotNull(cam.GetComponent<MainView>());
        Assert.NotNull(cam.GetComponent<MainFSM>());
        Assert.NotNull(cam.GetComponent<Director>());
        Assert.NotNull(cam.GetComponent<Schedule>());
        // Thirteen grid rows match the thirteen road children checked under map_road.
        Assert.Equal(13, GridsModel.Instance.Data.Count);
        Assert.Equal("石头卡", CardsModel.Instance.GetDataById(10001).Name);
        Assert.Equal(2, EventsModel.Instance.GetDataById(20004).EventType);
        Assert.NotEmpty(TextsModel.Instance.GetDataById(30001).CN);

        Transform map = Play.Node("MapController").transform;
        Near(new Vector3(1.47f, 0.87f, 0), map.Find("sp_bg").position);
        Near(new Vector3(0, 0, 300), map.Find("map_build_p").position);
        Transform roads = map.Find("map_road");
        Assert.Equal(13, roads.childCount);
        UnitData[,] cells = MapController.Instance.UnitData;
        foreach (GridData g in GridsModel.Instance.Data.Values)
        {
            GameObject road = cells[g.Pos.x, g.Pos.y].road;
            Assert.Same(roads, road.transform.parent);
            Vector3 p = cells[g.Pos.x, g.Pos.y].pos;
            // Each road keeps its cell's x and y and takes z = y + 300; a cell at y = 2 gives a
            // road at z 302.
            Near(new Vector3(p.x, p.y, p.y + 300), road.transform.position);
            Assert.Equal(g.Icon, road.GetComponent<SpriteRenderer>().sprite.name);
            Assert.Equal(g.Id, cells[g.Pos.x, g.Pos.y].id);
        }

        Assert.Equal(10001, Play.GridIndex);
        Vector3 start = cells[0, 18].pos;
        // The player starts on cell (0, 18), 0.12 below its centre, at z 200.
        Near(new Vector3(start.x, start.y - 0.12f, 200), PlayerController.Instance.Player.position);
        Assert.True(Play.Shown("btn_dice"));
        // HUD fields 1 to 3 show Stats[1] to Stats[3], which start at 5, 5 and 100, and node_heart
        // has one child per point of Stats[4], which starts at 3.
        Assert.Equal(new[] { "5", "5", "100" }, new[] { 1, 2, 3 }.Select(i => Play.Text("txt_property_value_" + i)));
        Assert.Equal(3, Play.Node("node_heart").transform.childCount);

        Play.Stats[1] = 9;
        Play.Stats[3] = 40;
        Play.Stats[4] = 1;
        // The HUD only catches up after time passes, so the new values are checked after a 3 s
        // wait.
        Engine.Wait(3);
        Assert.Equal(new[] { "9", "5", "40" }, new[] { 1, 2, 3 }.Select(i => Play.Text("txt_property_value_" + i)));
        Assert.Equal(1, Play.Node("node_heart").transform.childCount);
        // The face's reset to "default" is one handler, however many times the stats change.
        Spine.AnimationState head = Play.Node("sk_head").GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState;
        // Complete is a private event field on Spine's AnimationState, so it is read by
        // reflection; a single entry in its invocation list shows the handler was not added again
        // on each stat change.
        var complete = (Delegate)typeof(Spine.AnimationState).GetField("Complete", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(head);
        Assert.Single(complete.GetInvocationList());
        Play.Stats[4] = 4;
        Engine.Wait(1);
        Assert.Equal(4, Play.Node("node_heart").transform.childCount);
        Play.NoErrors();
    }

    [Fact]
    public void TablesHandOutCopiesAndRejectUnknownIds()
    {
        Play.Board();
        // Loading every table a second time must not duplicate rows: the grid table still holds
        // 13.
        GridsModel.Instance.LoadData();
        CardsModel.Instance.LoadData();
        EventsModel.Instance.LoadData();
        TextsModel.Instance.LoadData();
        Assert.Equal(13, GridsModel.Instance.Data.Count);

        // GetDataById hands out a copy, so changing Count and Name on it leaves the table's own
        // entry at 0 and its original name.
        CardData copy = CardsModel.Instance.GetDataById(10001);
        copy.Count = 50;
        copy.Name = "改";
        Assert.Equal(0, CardsModel.Instance.GetDataById(10001).Count);
        Assert.Equal("石头卡", CardsModel.Instance.GetDataById(10001).Name);
        // An id that is not in the table throws NotImplementedException, including an id from
        // outside the grid table's own range.
        Assert.Throws<NotImplementedException>(() => CardsModel.Instance.GetDataById(1));
        Assert.Throws<NotImplementedException>(() => GridsModel.Instance.GetDataById(20001));

        // AddCount on 99999 takes it from 999999 to 1000000, while card 10001 goes from 0 to 1.
        CardsModel.Instance.AddCount(10001);
        CardsModel.Instance.AddCount(99999);
        Assert.Equal(1, CardsModel.Instance.GetCardById(10001).Count);
        Assert.Equal(1000000, CardsModel.Instance.GetDataById(99999).Count);
        Assert.Equal(CardType.RP, CardsModel.Instance.GetCardById(10001).Type);
        // GetCardById answers an unknown id with null, whereas AddCount with that id throws
        // Exception.
        Assert.Null(CardsModel.Instance.GetCardById(1));
        Assert.Throws<Exception>(() => CardsModel.Instance.AddCount(1));

        // GetEventDataByIndex goes from a grid id to that grid's event: grid 10004 leads to event
        // 20005, and grid 10010 is a stay cell.
        Assert.Equal(20005, GameUtils.GetEventDataByIndex(10004).Id);
        Assert.True(GameUtils.GetEventDataByIndex(10010).IsStay);
        Assert.Throws<NotImplementedException>(() => GameUtils.GetEventDataByIndex(20001));
        Assert.Equal(TextsModel.Instance.GetDataById(30001).CN, GameUtils.GetTextById(30001));
        Assert.Throws<NotImplementedException>(() => GameUtils.GetTextById(1));
        // GetSk gives a skeleton data name for index 12, and index 13 is beyond its range and
        // throws.
        Assert.EndsWith("_SkeletonData", GameUtils.GetSk(12));
        Assert.Throws<NotImplementedException>(() => GameUtils.GetSk(13));
        Play.NoErrors();
    }
}
