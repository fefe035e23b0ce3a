/*
 * The event tests drive the board through dice rolls and clicks into select events, scene events,
 * a card duel and a tap attack, and check the texts, stats, cards and tips each one produces. Duel
 * is a shared opening: three rolls that gain an RP card, buy card 10012 and open the duel. Tap and
 * TapToWin drive the attack phase. The scene test that edits event 20005 restores it in a finally
 * block, because it changes the table's own lists.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>Select event, scene event, card battle, tap attack.</summary>
public class EventTests
{
    /// <summary>
    /// UI path prefixes for the select panel and for the scene panel on the second canvas.
    /// </summary>
    const string Sel = "Main Camera/Canvas/GameObject/node_select/";
    const string Scn = "Canvas_2/node_scene/";

    /// <summary>
    /// The board counts as idle once the dice button shows again.
    /// </summary>
    static void Idle() => Play.Until(() => Play.Shown("btn_dice"));

    static string Line(int id) => TextsModel.Instance.GetDataById(id).CN;

    /// <summary>
    /// Tips are spawned under a canvas, so the caller names the canvas: Canvas for board events and
    /// Canvas_2 for scene events.
    /// </summary>
    static string Tip(string under) => Play.Text(under + "/pfb_tips(Clone)/txt_tips");

    /// <summary>From 10001: roll 1 (RP card 10001), roll 1 (select option 0: card 10012 owned), roll 1 (scene option 1: the duel).</summary>
    static void Duel()
    {
        // Each roll of 1 moves one cell from 10001, and Idle between rolls waits for every event
        // to finish before the next roll.
        Play.Roll(1);
        Idle();
        Play.Roll(1);
        Play.Until(() => Play.Shown(Sel + "btn_left"));
        Play.Click(Sel + "btn_left");
        Idle();
        Play.Roll(1);
        Play.Until(() => Play.Shown(Scn + "node_card/card_1"));
        Play.Click(Scn + "node_card/card_1");
    }

    [Fact]
    public void SelectEventPaysStatAndRewards()
    {
        Play.Board();
        // A roll of 2 from 10001 lands on the select event.
        Play.Roll(2);
        Play.Until(() => Play.Shown(Sel + "btn_right"));
        Assert.Equal(Line(30102), Play.Text(Sel + "node_desc/txt_desc"));
        Assert.Equal(Line(30104), Play.Text(Sel + "btn_right/Text"));
        Play.Click(Sel + "btn_right");
        // Paying happens at the click, before any closing lines: Stats[3] drops from 100 to 50 and
        // Stats[1] rises from 5 to 6, which the "+1" tip later reports.
        Assert.Equal(new[] { 0, 6, 5, 50, 3 }, Play.Stats);
        Play.Until(() => Play.Text(Sel + "node_owner/txt_owner") == Line(30108));
        Play.Until(() => Play.Text(Sel + "node_desc/txt_desc") == Line(30109));
        Play.Until(() => Play.Shown("Canvas/pfb_tips(Clone)"));
        Assert.Equal("+1", Tip("Canvas"));
        // By the time the tip shows, the select panel has been destroyed.
        Assert.Null(Play.Node("node_select"));
        Idle();
        Play.NoErrors();
    }

    [Fact]
    public void SelectEventRefusesWhatCantBePaidAndPaysCards()
    {
        Play.Board();
        Play.Roll(2);
        Play.Until(() => Play.Shown(Sel + "btn_down"));
        Play.Click(Sel + "btn_down");
        // One step is enough for the refusal tip; stats and cards stay as they were, and the panel
        // stays open so another option can still be chosen.
        Engine.Step();
        Assert.Equal("不足", Tip("Canvas"));
        Assert.Equal(new[] { 0, 5, 5, 100, 3 }, Play.Stats);
        Assert.Empty(PlayerController.Instance.CardsProperty);
        Assert.True(Play.Shown(Sel + "btn_left"));

        Play.Click(Sel + "btn_left");
        // btn_left pays one card 99999 (999999 down to 999998) and gives card 10012, which becomes
        // the current skin id and appears in the card scroll view.
        Assert.Equal(999998, CardsModel.Instance.GetCardById(99999).Count);
        Assert.Equal(new object[] { 10012 }, PlayerController.Instance.CardsProperty.ToArray());
        Assert.Equal(10012, PlayerController.Instance.CurSkId);
        Idle();
        Assert.NotNull(Play.Node("scrollview_card/Viewport/Content/card_10012"));
        Play.NoErrors();
    }

    [Fact]
    public void SceneEventPaysStatAndCloses()
    {
        Play.Board();
        // A roll of 3 from 10001 lands on the scene event, whose option 0 costs 3.
        Play.Roll(3);
        Play.Until(() => Play.Shown(Scn + "node_card/card_0"));
        Assert.Equal(Line(30202), Play.Text(Scn + "node_npc_dialog/txt_npc"));
        Assert.Equal(Line(30203), Play.Text(Scn + "node_card/card_0/Text"));
        Assert.Equal("3", Play.Text(Scn + "node_cost/txt_cost"));
        Play.Click(Scn + "node_card/card_0");
        Play.Until(() => Play.Text(Scn + "node_player_dialog/txt_player") == Line(30206));
        Play.Until(() => Play.Text(Scn + "node_npc_dialog/txt_npc") == Line(30207));
        Play.Until(() => Play.Node("node_scene") == null);
        // Option 0 raises Stats[3] from 100 to 130, matching the "+30" tip.
        Assert.Equal(new[] { 0, 5, 5, 130, 3 }, Play.Stats);
        Assert.Equal("+30", Tip("Canvas"));
        Idle();
        Play.NoErrors();

        // A card option with no closing lines still closes the scene and pays (the event's lists are the table's own).
        EventData scene = EventsModel.Instance.GetDataById(20005);
        int card = scene.Select[1];
        List<int> lines = new List<int>(scene.EndDescribe2);
        scene.Select[1] = 99999;
        scene.EndDescribe2.Clear();
        // The finally block puts back the option card and the closing lines even when an assertion
        // fails, so later tests see the table as it was.
        try
        {
            Play.Board();
            Play.Roll(3);
            Play.Until(() => Play.Shown(Scn + "node_card/card_1"));
            Play.Click(Scn + "node_card/card_1");
            Play.Until(() => Play.Node("node_scene") == null);
            // The swapped-in option costs one card 99999, taking it from 999999 to 999998.
            Assert.Equal(999998, CardsModel.Instance.GetCardById(99999).Count);
            Idle();
            Play.NoErrors();
        }
        finally
        {
            scene.Select[1] = card;
            scene.EndDescribe2.AddRange(lines);
        }
    }

    [Fact]
    public void SceneEventRefusesWhatCantBePaid()
    {
        Play.Board();
        Play.Roll(3);
        Play.Until(() => Play.Shown(Scn + "node_card/card_2"));
        // Options 1 and 2 are both refused, and the tip appears under Canvas_2 because the scene
        // has its own canvas.
        foreach (string card in new[] { "card_1", "card_2" })
        {
            Play.Click(Scn + "node_card/" + card);
            Engine.Step();
            Assert.Equal("不足", Tip("Canvas_2"));
        }
        // Three seconds later nothing has changed: no countdown has started and the dice stay
        // hidden, so the scene is still waiting for a choice.
        Engine.Wait(3);
        Assert.Equal(new[] { 0, 5, 5, 100, 3 }, Play.Stats);
        Assert.True(Play.Shown(Scn + "node_card/card_0"));
        Assert.False(Play.Shown(Scn + "txt_battle_countdown"));
        Assert.False(Play.Shown("btn_dice"));
        Play.NoErrors();
    }

    [Fact]
    public void CardDuelPaysRpCardPlaysRoundsAndLoserTakesFirstBranch()
    {
        Play.Board();
        Duel();
        // The duel option pays the RP card 10001 won on the first roll, taking its count back to
        // 0.
        Assert.Equal(0, CardsModel.Instance.GetCardById(10001).Count);
        var counts = new List<string>();
        // Each distinct countdown text is collected until the click range appears, so the
        // countdown must read 3, 2, 1 in that order.
        Play.Until(() =>
        {
            if (Play.Shown(Scn + "txt_battle_countdown") && !counts.Contains(Play.Text(Scn + "txt_battle_countdown")))
                counts.Add(Play.Text(Scn + "txt_battle_countdown"));
            return Play.Shown(Scn + "click_range");
        });
        Assert.Equal(new[] { "3", "2", "1" }, counts);
        Assert.Null(Play.Node("scrollview_card/Viewport/Content/card_10001"));
        const string hand = Scn + "scrollview_card/Viewport/Content";
        Play.Node("node_scene").GetComponent<Scene>().CreateHandCards(new int[0]); // the hand's card keeps one listener
        // The round number equals the loop's round before each click, so each click on the single
        // hand card plays one round, and the number stays at 9 after the last one.
        for (int round = 1; round <= 9; round++)
        {
            Assert.Equal(round.ToString(), Play.Text(Scn + "txt_roundNum"));
            Assert.Equal(1, Play.Node(hand).transform.childCount);
            Assert.True(Play.Shown(Scn + "click_range"));
            Play.Click(hand + "/node_card10012");
            Engine.Step();
        }
        Assert.Equal("9", Play.Text(Scn + "txt_roundNum"));
        // The one owned card (paper, value 1) can't outscore the nine cards of the enemy deck.
        Assert.True(int.Parse(Play.Text(Scn + "txt_playerIntegral")) < int.Parse(Play.Text(Scn + "txt_enemyIntegral")));
        // A lost duel leaves forceSelecting at 0, so the next roll of 1 takes the first branch to
        // 10005.
        Assert.Equal(0, PlayerController.Instance.forceSelecting);
        Play.Until(() => Play.Node("node_scene") == null);
        Idle();
        Play.Roll(1);
        Idle();
        Assert.Equal(10005, Play.GridIndex);
        Play.NoErrors();
    }

    [Fact]
    public void CardDuelWinnerTakesSecondBranch()
    {
        Play.Board();
        Play.Click("node_card_2");
        Play.Click("node_card_2"); // five lives pay scene option 2, which gives the strong card 10013
        // With five lives, the walk goes 10002, then 10004, where scene option 2 buys card 10013.
        Play.Roll(1);
        Idle();
        Play.Roll(2);
        Play.Until(() => Play.Shown(Scn + "node_card/card_2"));
        Play.Click(Scn + "node_card/card_2");
        Idle();
        Play.Roll(6); // second branch, halt at the stay cell, on to 10013
        Idle();
        Play.Roll(4);
        Play.Until(() => Play.Shown(Scn + "node_card/card_1"));
        Play.Click(Scn + "node_card/card_1");
        Play.Until(() => Play.Shown(Scn + "click_range"));
        for (int round = 1; round <= 9; round++)
        {
            // Card 10013 outscores the enemy deck, so the player wins and forceSelecting becomes
            // 1, sending the next roll of 1 to 10008 on the second branch.
            Play.Click(Scn + "scrollview_card/Viewport/Content/node_card10013");
            Engine.Step();
        }
        Assert.True(int.Parse(Play.Text(Scn + "txt_playerIntegral")) > int.Parse(Play.Text(Scn + "txt_enemyIntegral")));
        Assert.Equal(1, PlayerController.Instance.forceSelecting);
        Idle();
        Play.Roll(1);
        Idle();
        Assert.Equal(10008, Play.GridIndex);
        Play.NoErrors();
    }

    [Fact]
    public void TapAttackShowsDamageComboAndHpBarAndWinsAtZeroHp()
    {
        Play.Board();
        Duel();
        // Tap returns the damage shown, and the enemy's HP starts at 100.
        float hp = 100 - Tap(); // 大妈猜拳's Hp
        Assert.Equal("1", Play.Text(Scn + "txt_combo"));
        // The bar's size is the HP fraction: a first tap of 5 gives 95 / 100 = 0.95.
        Assert.Equal(hp / 100, EnemyBar);
        Assert.True(Play.Shown(Scn + "click_range"));
        // After 1.6 s the damage number has gone back.
        Engine.Wait(1.6f);
        Assert.False(Play.Shown(Scn + "node_hp/pfb_hp(Clone)"));
        hp -= Tap();
        Assert.Equal(hp / 100, EnemyBar);
        // forceSelecting becomes 1 when the HP runs out, just as it does on a won card duel.
        TapToWin();
        Assert.Equal(1, PlayerController.Instance.forceSelecting);
        Idle();
        Play.NoErrors();
    }

    /// <summary>
    /// The enemy bar's fill fraction, as read from its HpCom.
    /// </summary>
    static float EnemyBar => Play.Node(Scn + "enemy_hp").GetComponent<HpCom>().size;

    /// <summary>One tap on the enemy; gives the damage shown (5, or 7 on a crit).</summary>
    static int Tap()
    {
        Play.Until(() => Play.Shown(Scn + "click_range"));
        Play.Click(Scn + "click_range");
        string hp = Scn + "node_hp/pfb_hp(Clone)/";
        // A crit shows txtCrit and deals 7; otherwise a tap deals 5, and txtHurt shows the damage
        // with a minus sign.
        int damage = Play.Shown(hp + "txtCrit") ? 7 : 5;
        Assert.Equal("-" + damage, Play.Text(hp + "txtHurt"));
        return damage;
    }

    /// <summary>Taps until the enemy's HP is gone and the duel scene closes.</summary>
    static void TapToWin() => Play.Until(() =>
    {
        // The click range is only clicked while shown; the loop ends once the scene object is
        // gone.
        if (Play.Shown(Scn + "click_range")) Play.Click(Scn + "click_range");
        return Play.Node("node_scene") == null;
    });

    [Fact]
    public void PooledDamageNumberOutlivesTheDuelScene()
    {
        // The first duel leaves a pooled damage number behind, and the second duel's tap reuses it
        // after that first scene has been destroyed; NoErrors checks that this logs nothing.
        Play.Board();
        Duel();
        Tap();
        TapToWin();
        Idle();
        Play.Roll(3); // fork 10004 -> 10008 -> 10009 -> 10010 (stay)
        Idle();
        Play.Roll(4); // round to 10001
        Idle();
        Duel();
        Tap();
        Play.NoErrors();
    }
}
