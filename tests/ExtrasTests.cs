/*
 * The extras tests cover the bonus cards on the board, the dialog bubbles shown at board cells,
 * and the grid tool run in edit mode. The card tests time the clip node by waiting on either side
 * of its end. The dialog test records which bubble shows at set times, and the grid tool test
 * checks the tile count, one tile's label and position, and that a second frame adds nothing.
 */
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Bonus cards, dialog bubbles, the edit-mode grid tool.</summary>
public class ExtrasTests
{
    [Fact]
    public void BonusCardRaisesStatsAndPlaysItsClipOnce()
    {
        Play.Board();
        Play.Click("node_card_0");
        // node_card_0 raises Stats[1] from 5 to 6 and Stats[3] from 100 to 200 at once, and opens
        // the video node with this card's skeleton.
        Assert.Equal(new[] { 0, 6, 5, 200, 3 }, Play.Stats);
        Assert.True(Play.Shown("node_video"));
        Assert.Same(Resources.Load<SkeletonDataAsset>("C_Spines/pizhuan/220316_ccps_SkeletonData"),
            Play.Node("node_spine").GetComponent<SkeletonGraphic>().skeletonDataAsset);
        // The clip lasts about one second: the video still shows at 0.9 s and is hidden by 1.1 s.
        Engine.Wait(0.9f);
        Assert.True(Play.Shown("node_video"));
        Engine.Wait(0.2f);
        Assert.False(Play.Shown("node_video"));
        // The HUD shows the new values only once a further second has passed.
        Engine.Wait(1);
        Assert.Equal("6", Play.Text("txt_property_value_1"));
        Assert.Equal("200", Play.Text("txt_property_value_3"));
        Play.NoErrors();
    }

    [Fact]
    public void OtherCardsRaiseTheirStatAndAClickMidClipRestartsIt()
    {
        Play.Board();
        Play.Click("node_card_1");
        Engine.Wait(0.5f);
        Play.Click("node_card_2");
        // Together the two clicks raise Stats[3] by 600, Stats[2] by 1 and Stats[4] (the hearts)
        // by 1, and the skeleton shown is the second card's.
        Assert.Equal(new[] { 0, 5, 6, 700, 4 }, Play.Stats);
        Assert.Equal("220316_chuijz_SkeletonData",
            Play.Node("node_spine").GetComponent<SkeletonGraphic>().skeletonDataAsset.name);
        // The first clip's end (1 s after the first click) no longer hides the video.
        Engine.Wait(0.7f);
        // The second click came at 0.5 s, so its clip ends around 1.5 s: the video still shows at
        // 1.2 s and is hidden at 1.6 s.
        Assert.True(Play.Shown("node_video"));
        Engine.Wait(0.4f);
        Assert.False(Play.Shown("node_video"));
        Assert.Equal("6", Play.Text("txt_property_value_2"));
        Assert.Equal(4, Play.Node("node_heart").transform.childCount);
        Play.NoErrors();
    }

    [Fact]
    public void DialogBubblesTypeTheOpeningTextThenFourAlternatingOnes()
    {
        Play.Board();
        Play.Roll(1);
        // Six seconds cover the walk to 10002.
        Engine.Wait(6);
        Assert.Equal(10002, Play.GridIndex);
        var dialog = Play.Node("Main Camera/Canvas/GameObject/node_dialog").GetComponent<Dialog>();
        dialog.PopDialog();
        Engine.Wait(2);
        Assert.Equal(TextsModel.Instance.GetDataById(30001).CN, dialog.oppoText.text);
        Assert.True(dialog.oppoDialog.gameObject.activeSelf);
        Engine.Wait(1);
        // Unity's == treats a destroyed object as null, so this checks that the dialog has been
        // destroyed about three seconds after it popped.
        Assert.True(dialog == null);
        Assert.Equal("-10001", Play.Text("pfb_tips(Clone)/txt_tips"));

        Play.Roll(3);
        Engine.Wait(8);
        Assert.Equal(10005, Play.GridIndex);
        dialog = Play.Node("node_dialog").GetComponent<Dialog>();
        dialog.Anim();
        // Bubbles reads the shown text of each side as "opponent|mine", leaving a side empty while
        // its bubble is hidden.
        string Bubbles() => (dialog.oppoDialog.gameObject.activeSelf ? dialog.oppoText.text : "")
            + "|" + (dialog.mineDialog.gameObject.activeSelf ? dialog.mineText.text : "");
        string seen = "";
        for (int i = 0; i < 4; i++)
        {
            // The first sample comes 1.5 s in, then every 2.8 s, so each sample falls while one
            // bubble is up.
            Engine.Wait(i == 0 ? 1.5f : 2.8f);
            seen += Bubbles() + ";";
        }
        Engine.Wait(2);
        // The samples alternate between the opponent's and the player's bubble twice, and after
        // the last 2 s wait both are hidden.
        Assert.Equal("aaaaaaaaa|;|kkkkkkkkkkkk;aaaaaaaaa|;|kkkkkkkkkkkk;|", seen + Bubbles());
        // The sequence ran to its DialogOver step and let the Director go: the next walk plays.
        Play.Roll(1);
        Engine.Wait(6);
        Assert.Equal(10006, Play.GridIndex);
        Play.NoErrors();
    }

    [Fact]
    public void GridToolLaysLabelledRoadTilesOnce()
    {
        // Only the LoginView scene is started, so the tool runs on its own with an empty parent
        // for the tiles.
        Engine.Start("LoginView");
        Transform roads = new GameObject("roads").transform;
        new GameObject("tool").AddComponent<NewBehaviourScript>().mapRoad = roads;
        Engine.Step();
        // The tool lays 676 = 26 × 26 tiles, and child 2 × 26 + 1 = 53 is labelled "2-1" with only
        // its position label shown.
        Assert.Equal(676, roads.childCount);
        Transform tile = roads.GetChild(2 * 26 + 1);
        Assert.Equal("2-1", tile.Find("txt_pos").GetComponent<TextMesh>().text);
        Assert.True(tile.Find("txt_pos").gameObject.activeSelf);
        Assert.False(tile.Find("txt_idx").gameObject.activeSelf);
        // That tile's position follows from its grid position, with z 398.75 here.
        Assert.Equal(new Vector3(0.5f, -1.25f, 398.75f), tile.position);
        Engine.Step();
        // A second frame adds no tiles, so the grid is laid only once.
        Assert.Equal(676, roads.childCount);
        Play.NoErrors();
    }
}
