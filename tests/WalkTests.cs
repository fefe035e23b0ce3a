using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Roll and walk, GM die, automatic events, path choice, diary, game over.</summary>
public class WalkTests
{
    // The GM face is rolled, shown, and walked; the fork takes the first branch.
    [Fact]
    public void RollShowsTheFaceAndWalksThatManyCells()
    {
        Play.Board();
        Play.Roll(5);
        Assert.True(Play.Logged("AudioSource.Play: node_diceBgm"));
        Assert.False(Play.Shown("btn_dice"));
        Engine.Wait(0.5f);
        Assert.True(Play.Shown("dice_anim"));
        Engine.Wait(1);
        Assert.True(Play.Shown("sp_dice"));
        Assert.Equal("5", Play.Node("sp_dice").GetComponent<Image>().sprite.name);
        Engine.Wait(3);
        Assert.Equal(10006, Play.GridIndex);
        Assert.True(Play.Shown("btn_dice"));
        Assert.Equal(0, PlayerController.Instance.GMDice);
        Play.NoErrors();
    }

    // The landing cell's event type picks the next state: 2 select, 1 scene (3/4 and 0: the other tests).
    [Fact]
    public void LandingEventTypePicksTheNextState()
    {
        Play.Board();
        Play.Roll(2);
        Play.Until(() => Play.Node("GameObject/node_select") != null);
        Assert.Equal(10003, Play.GridIndex);
        Assert.NotNull(Play.Node("node_select").GetComponent<Select>());
        Assert.Null(Play.Node("node_scene"));

        Play.Board();
        Play.Roll(3);
        Play.Until(() => Play.Node("Canvas_2/node_scene") != null);
        Assert.Equal(10004, Play.GridIndex);
        Assert.Null(Play.Node("node_select"));
        Assert.False(Play.Shown("btn_dice"));
        Play.NoErrors();
    }

    // Type 4 gives a card (card bar), type 3 a stat; event log line, tip, then idle.
    [Fact]
    public void AutomaticEventsLogTipRewardAndGoIdle()
    {
        Play.Board();
        Play.Roll(1);
        Play.Until(() => Play.Node("pfb_tips(Clone)") != null);
        Assert.Equal(10002, Play.GridIndex);
        Assert.Equal(1, CardsModel.Instance.GetCardById(10001).Count);
        Assert.True(Play.Shown("scrollview_card/Viewport/Content/card_10001"));
        Assert.Equal("路边有张石头卡，锤锤捡了起来", Play.Text("scrollview_event/Viewport/Content/pfb_event(Clone)/txt_text"));
        Play.Until(() => Play.Shown("btn_dice"));

        Play.Roll(3);
        Play.Until(() => Play.Stats[3] == 150);
        Assert.Equal(10005, Play.GridIndex);
        Assert.Equal("✧ +50", Play.Text("pfb_tips(Clone)/txt_tips"));
        Assert.Equal(2, Play.Node("scrollview_event/Viewport/Content").transform.childCount);
        Play.Until(() => Play.Shown("btn_dice"));
        Play.NoErrors();
    }

    // A stay event halts a longer walk and pays once; the walk resumes with the points left.
    [Fact]
    public void StayEventHaltsTheWalkWhichResumesWithTheRest()
    {
        Play.Board();
        Play.Roll(5);
        Play.Until(() => Play.Shown("btn_dice"));
        Play.Roll(5);
        Play.Until(() => Play.GridIndex == 10010);
        Engine.Wait(1);
        Assert.Equal(10010, Play.GridIndex);
        Assert.Equal(6, Play.Stats[2]);
        Play.Until(() => Play.Shown("btn_dice"));
        Assert.Equal(10012, Play.GridIndex);
        Assert.Equal(6, Play.Stats[2]);
        Play.NoErrors();
    }

    // A choice set before the fork sends the walk down the second branch, once.
    [Fact]
    public void ForkTakesTheSecondBranchWhenChosen()
    {
        Play.Board();
        Play.Roll(5);
        Play.Until(() => Play.GridIndex == 10004);
        PlayerController.Instance.forceSelecting = 1;
        Play.Until(() => Play.Shown("btn_dice"));
        Assert.Equal(10009, Play.GridIndex);
        Assert.Equal(0, PlayerController.Instance.forceSelecting);
        Play.NoErrors();

        // A cell whose first next id is 0 goes on by its second.
        GridData start = GridsModel.Instance.Data[10001];
        List<int> next = start.NextId;
        start.NextId = new List<int> { 0, 10002 };
        try
        {
            Play.Board();
            Play.Roll(1);
            Play.Until(() => Play.Shown("btn_dice"));
            Assert.Equal(10002, Play.GridIndex);
            Play.NoErrors();
        }
        finally { start.NextId = next; }
    }

    // A PopSelect during the walk opens one arrow per next cell; the arrow picks the cell.
    [Fact]
    public void PathChoiceArrowSendsThePlayerToThatCell()
    {
        Play.Board();
        Play.Roll(3);
        Play.Until(() => Play.GridIndex == 10004);
        Assert.True(MainFSM.Instance.Excute(new EventType.PopSelect(new List<int> { 10005, 10008 }, 10004)));
        Engine.Step();
        Assert.True(Play.Shown("node_select/btn_right"));
        Assert.True(Play.Shown("node_select/btn_down"));
        Assert.False(Play.Shown("node_select/btn_left"));
        Play.Click("node_select/btn_down");
        Assert.Equal(10008, Play.GridIndex);
        Engine.Wait(3);
        Assert.Null(Play.Node("node_select"));
        Assert.Equal(200, Play.Stats[3]);
        Assert.True(Play.Shown("btn_dice"));
        Play.NoErrors();
    }

    [Fact]
    public void DiaryOpensAndCloses()
    {
        Play.Board();
        Play.Click("btn_riji");
        Assert.True(Play.Shown("pfb_riji"));
        Play.Click("btn_close_riji");
        Assert.False(Play.Shown("pfb_riji"));
        Play.Click("btn_riji");
        Assert.True(Play.Shown("pfb_riji"));
        Play.NoErrors();
    }

    // Game over, back to login, and a second game from the start (no cell, card or stat left over).
    [Fact]
    public void GameOverLeadsBackToLoginAndAFreshSecondGame()
    {
        Play.Board();
        Play.Roll(6);
        Play.Until(() => Play.Shown("btn_dice"));
        Assert.Equal(-1, Play.Stats[4]);
        Play.Click("btn_dice");
        Assert.True(Play.Shown("mask"));
        Assert.Equal("生命过低，锤锤死亡", Play.Text("txt_end_describe"));
        Assert.Equal(10007, Play.GridIndex);
        Play.Click("mask");
        Assert.Empty(TypeEventSystem.Global.UnregisterList);
        Engine.Wait(0.1f);
        Play.Click("btn_start");
        Engine.Wait(2);
        Assert.True(Play.Shown("btn_dice"));
        Assert.Equal(3, Play.Node("node_heart").transform.childCount);
        Play.Roll(1);
        Play.Until(() => Play.Shown("btn_dice"));
        Assert.Equal(10002, Play.GridIndex);
        Assert.Equal(1, CardsModel.Instance.GetCardById(10001).Count);
        Assert.Equal(1, Play.Node("scrollview_event/Viewport/Content").transform.childCount);
        Play.NoErrors();
    }
}
