/*
 * Runs a duel for the event on the current grid, using the Scene passed in param[0]. Start sets
 * the enemy's hp, deals up to five hand cards and plays the opening animation, after which state
 * becomes 1. Attack clicks lower enemyHp, and reaching 0 wins. Each played hand card is scored
 * against one enemy card over nine rounds. Win sets forceSelecting to 1 and Lose sets it to 0;
 * both animate, destroy the scene and return to StaticState.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using Random = UnityEngine.Random;

public class SceneBattleState : BaseState
{
    MainView view;
    Scene scene;
    EventData eventData;
    PlayerController playerCtrl;

    private int enemyMaxHp;
    private int playerMaxHp;

    private int _enemyHp;
    private int _playerHp;

    /// <summary>
    /// Assigning 0 or less through these setters calls Lose or Win at once, including the first
    /// assignment in Start.
    /// </summary>
    public int playerHp { get { return _playerHp; } set { _playerHp = value; if (_playerHp <= 0) Lose();  } }
    public int enemyHp { get { return _enemyHp; } set { _enemyHp = value;  if (_enemyHp <= 0) Win(); } }

    private float updateTime = 3;
    private float enemyAtkTime = 2;

    private int enemyAtk = 10;
    private int Combo;
    /// <summary>
    /// 1 only between the end of the opening animation and Win or Lose.
    /// </summary>
    private int state;//0==开始阶段
    //AI战斗
    private ArrayList playerCardArray = new ArrayList();
    private ArrayList handCardsArray = new ArrayList();
    private ArrayList enemyCardArray = new ArrayList();

    //回合数
    int round = 1;
    //总回合（9局）
    int allRound = 9;

    //玩家获取的积分
    int integral = 0;
    //敌人获取的积分
    int enemyIntegral = 0;


    public override void Start(object[] param = null)
    {
        view = View as MainView;
        playerCtrl = PlayerController.Instance;
        int index = PlayerController.Instance.GridIndex;
        scene = (Scene)param[0];
        eventData = GameUtils.GetEventDataByIndex(index);
        // Assigned through the property, so an event with Hp 0 or less calls Win during Start.
        enemyHp = enemyMaxHp = eventData.Hp;

        InitCard();
        CreateHandCards();
        UpdateRound();

        var seq = this.Sequence().Wait(()=> 
        {
            scene.PlayBattleBeginAnim();
        }).Then(()=> 
        {
            scene.ShowFinger();
            state = 1;
        }, 0);
        this.Play(seq);
        
        

        this.Bind<EventType.ClickAtk>(OnClickAtk);
        this.Bind<EventType.ClickHandCards>(OnClickHandCard);
        
    }

    private void Win()
    {
        state = 0;
        scene.HideClickRange();

        //正确选择
        PlayerController.Instance.forceSelecting = 1;

        var seq = this.Sequence().Wait(()=>
        {
            scene.PlayWinAnim();
        }).Then(()=>
        {
            view.FocusOff();
            scene.DestroyScene();
            this.TransferTo<StaticState>();
        }, 0);
        this.Play(seq);
    }

    private void Lose()
    {
        state = 0;
        scene.HideClickRange();
        PlayerController.Instance.forceSelecting = 0;

        var seq = this.Sequence().Wait(()=> 
        {
            scene.PlayLoseAnim();
        }).Then(()=> 
        {
            view.FocusOff();
            scene.DestroyScene();
            this.TransferTo<StaticState>();
        }, 0);
        this.Play(seq);
    }

    private void AddReward(int index)
    {
        int rewardType = eventData.RewardType[index];
        int rewardCount = eventData.Reward[index];
        if (rewardType == (int)PropertyType.card)
        {
            CardsModel.Instance.AddCount(rewardCount);
            playerCtrl.CardsProperty.Add(rewardCount);
        }
        else if (rewardType == (int)PropertyType.exp)
        {
            playerCtrl.PlayerProperty[rewardType] += rewardCount;

        }
        else
        {
            playerCtrl.PlayerProperty[rewardType] += rewardCount;
        }
        view.ShowTips(GetTxt(rewardType, rewardCount), rewardType);
    }

    private string GetTxt(int type, int count)
    {
        StringBuilder stringBuilder = new StringBuilder();
        if (type == (int)PropertyType.card)//奖励是卡牌
        {
            stringBuilder.Append(CardsModel.Instance.GetDataById(count).Name);
            view.UpdateCard(count, true);
        }
        else if (type == (int)PropertyType.exp)////奖励是经验
        {
            if (count > 0)
            {
                stringBuilder.Append("+");
            }
            else
            {
                stringBuilder.Append("");
            }
            stringBuilder.Append(count);
        }
        else if (type == (int)PropertyType.money)////奖励是金钱
        {
            if (count > 0)
            {
                stringBuilder.Append("+");
            }
            else
            {
                stringBuilder.Append("");
            }
            stringBuilder.Append(count);
        }
        else if (type == (int)PropertyType.atk) //攻击
        {
            if (count > 0)
            {
                stringBuilder.Append("+");
            }
            else
            {
                stringBuilder.Append("");
            }
            stringBuilder.Append(count);
        }
        else if (type == (int)PropertyType.hp) //血量
        {
            if (count > 0)
            {
                stringBuilder.Append("+");
            }
            else
            {
                stringBuilder.Append("");
            }
            stringBuilder.Append(count);
        }
        return stringBuilder.ToString();
    }

    /// <summary>
    /// Copies the player's cards into a draw pile, fixes the enemy deck at nine ids, shuffles both,
    /// deals up to five cards into the hand and removes them from the pile. For example, seven
    /// owned cards leave a hand of 5 and a pile of 2. Remove drops one matching value per hand
    /// card, so duplicates are removed one copy at a time.
    /// </summary>
    public void InitCard()
    {
        playerCardArray = (ArrayList)playerCtrl.CardsProperty.Clone();
        enemyCardArray = new ArrayList() { 10001, 10002, 10003, 10004, 10005, 10006, 10007, 10008, 10009 };
        playerCardArray = Shuffle(playerCardArray);
        enemyCardArray = Shuffle(enemyCardArray);
        if (playerCardArray.Count >= 5)
        {
            for (int i = 0; i < 5; i++)
            {
                handCardsArray.Add((int)playerCardArray[i]);
            }
        }
        else
        {
            for (int i = 0; i < playerCardArray.Count; i++)
            {
                handCardsArray.Add((int)playerCardArray[i]);
            }
        }
        for (int i = 0; i < handCardsArray.Count; i++)
        {
            playerCardArray.Remove((int)handCardsArray[i]);
        }
    }
    //销毁当前手牌UI
    public void DestroyHandCards()
    {
        scene.DestroyHandCards();
    }
    //重新生成手牌UI
    public void CreateHandCards()
    {
        // ToArray(typeof(int)) needs every element to be an int.
        int[] handCardsDataId = (int[])handCardsArray.ToArray(typeof(int));
        scene.CreateHandCards(handCardsDataId);
    }

    /// <summary>
    /// Fisher–Yates shuffle done in place; the same list is returned.
    /// </summary>
    public static ArrayList Shuffle(ArrayList arr)
    {
        //洗牌算法，打乱卡牌顺序
        for (int i = 0; i < arr.Count; i++)
        {
            // Unity's integer Random.Range excludes its upper bound, so j falls between i and
            // Count - 1.
            int j = Random.Range(i, arr.Count);
            int temp = (int)arr[i];
            arr[i] = arr[j];
            arr[j] = temp;
        }
        return arr;
    }

    private void OnClickHandCard(EventType.ClickHandCards e)
    {
        Debug.Log("点击了卡牌！！！！！！！！！！！！！！！！！！！！！！！！！");

        // The object's name must be nine characters followed by the card id; whatever follows the
        // ninth character is parsed as the id.
        int CurClickCard = int.Parse((e.card).name.Remove(0, 9));
        DestroyHandCards();
        handCardsArray.Remove(CurClickCard);
        Battle(CurClickCard);
        AddHandCard();
        CreateHandCards();
    }

    /// <summary>
    /// When the pile is empty it is refilled from all owned cards and reshuffled, so cards already
    /// in the hand can be drawn again. CardsProperty must hold at least one card.
    /// </summary>
    private void AddHandCard()
    {
        if (playerCardArray.Count == 0)
        {
            playerCardArray = (ArrayList)playerCtrl.CardsProperty.Clone();
            playerCardArray = Shuffle(playerCardArray);
        }
        handCardsArray.Add(playerCardArray[0]);
        playerCardArray.Remove(playerCardArray[0]);
    }

    /// <summary>
    /// The player scores when their CardsType is one above the enemy's or two below it, both score
    /// on equal types, and the enemy scores otherwise. For example, 2 against 1 and 1 against 3 go
    /// to the player, and 1 against 2 goes to the enemy.
    /// </summary>
    public void Battle(int id)
    {
        CardData playerCardData = CardsModel.Instance.GetCardById(id);
        // Within one duel, round runs 1 to 9 here, one card of the nine-card enemy deck each.
        int enemyId = (int)enemyCardArray[round - 1];
        CardData enemyCardData = CardsModel.Instance.GetCardById(enemyId);

        //更据玩家出牌种类进行判断效果
        if ((playerCardData.CardsType-enemyCardData.CardsType == 1)||(playerCardData.CardsType - enemyCardData.CardsType == -2))
        {
            Skill(playerCardData,1);
        }
        else if(playerCardData.CardsType - enemyCardData.CardsType == 0)
        {
            Skill(playerCardData, 1);
            Skill(enemyCardData, 2);
        }
        else
        {
            Skill(enemyCardData, 2);
        }
        

        
        round++;
        UpdateRound();
        // round starts at 1, so the duel ends after nine plays and round resets to 1. A tie goes
        // to the player.
        if (round > allRound)
        {
            round = 1;
            Debug.Log("战斗结束！！！！！！！！！！！！！！！");
            if (integral >= enemyIntegral)
            {
                Debug.Log("胜利！！！！！！！！！！！！！！！");
                Win();
            }
            else
            {
                Debug.Log("失败！！！！！！！！！！！！！！！");
                Lose();
            }
        }
    }

    //技能效果
    private void Skill(CardData cardData,int type)
    {
        // Only BattleType 1 changes the score; the other types score nothing.
        if (cardData.BattleType == 1)
        {
            SkillIntegral(cardData,type);
        }
        else if (cardData.BattleType == 2)
        {
            Debug.Log("QAQ还没做这种技能呢！！！！！！！！！！！！");
        }
        else if (cardData.BattleType == 3)
        {
            Debug.Log("QAQ还没做这种技能呢！！！！！！！！！！！！");
        }
        else
        {
            Debug.Log("QAQ还没做这种卡牌类型呢！！！！！！！！！！！！");
        }
        
    }

    /// <summary>
    /// Both sides score the player's atk times the card's BattleValue. For example, atk 3 and
    /// BattleValue 4 add 12, and the new running total is what the scene displays.
    /// </summary>
    private void SkillIntegral(CardData cardData,int type)
    {
        int cardPower = playerCtrl.PlayerProperty[(int)PropertyType.atk];
        int damage = cardPower * cardData.BattleValue;
        if (type == 1)
        {
            // damage takes the side's new total, not the amount just added.
            damage = integral += damage;
        }
        else if (type == 2)
        {
            damage = enemyIntegral += damage;
        }
        scene.UpdateIntegral(damage,type);
    }

    private void UpdateRound()
    {
        // After the last play round is past allRound; the counter stays on the last round.
        scene.UpdateRound(Math.Min(round, allRound),allRound);
    }

    public override void Update(float dt)
    {
        //连击计时
        updateTime -= dt;

        enemyAtkTime -= dt;

        //连击计时超过最大后，连击重置
        if (updateTime <= 0)
        {
            // updateTime is never reset by clicks, so after the first 3 s window the combo is
            // cleared every 5 s however fast the player attacks.
            Combo = 0;
            updateTime = 5;
        }

        if (enemyAtkTime <= 0 && state == 1)
        {
            enemyAtkTime = 1;
        }
    }

    private void EnemyAtk()
    {
        playerHp -= enemyAtk;
        scene.ShowHurt(enemyAtk, 1,false);
        //更新血量条
        scene.UpdateHp(1,(float)playerHp / (float)playerMaxHp);
    }

    private void OnClickAtk(EventType.ClickAtk e)
    {
        int playerAtk = playerCtrl.GetAtk();
        // A critical hit happens when Random.value exceeds 0.9 minus one hundredth per combo. That
        // gives 10% at combo 0 and 30% at combo 20.
        float cur = Combo * 0.01f;
        if (Random.value > 0.9f - cur)
        {
            // The 1.5 multiplier is truncated, so atk 3 deals 4.
            int atk = (int)(playerAtk * 1.5);
            enemyHp -= atk;
            scene.ShowHurt(atk,2, true);
        }
        else
        {
            enemyHp -= playerAtk;
            scene.ShowHurt(playerAtk, 2,false);
        }

        // enemyHp can go below 0 here, so the ratio may be negative.
        scene.UpdateHp(2,(float)enemyHp / (float)enemyMaxHp);

        Combo++;
        scene.UpdateCombo(Combo);
    }

}
