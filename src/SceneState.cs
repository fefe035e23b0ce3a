/*
 * Plays the choice scene for the event on the player's grid. Start focuses the view halfway
 * between the player and the event, and StartScene builds the Scene after 1 s with one card per
 * Select option. A click sends the option to CardFunc when it costs a card, or to PropertyFunc
 * otherwise. Both store the option index in forceSelecting for the next fork, clear isTrigger,
 * show the end text, apply the reward and return to StaticState after a second. An RP card opens
 * SceneBattleState instead.
 */
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;
using System.Text;
using System;

public class SceneState : BaseState
{

    MainView view;
    EventData eventData;
    PlayerController playerCtrl;
    Scene scene;
    public override void Start(object[] param = null)
    {
        view = View as MainView;
        playerCtrl = PlayerController.Instance;
        int index = PlayerController.Instance.GridIndex;
        eventData = GameUtils.GetEventDataByIndex(index);


        if (eventData != null)
        {
            // Midpoint of the player and the event: player x 2 and event x 6 give 4.
            float _x = (PlayerController.Instance.Player.position.x + eventData.Pos.x) / 2 ;
            float _y = (PlayerController.Instance.Player.position.y + eventData.Pos.y) / 2 ;

            Debug.Log(eventData.Pos.y+":"+ eventData.Pos.x + "坐标");

            view.FocusOn(_x, _y);
            this.Invoke(() =>
            {
                StartScene();
            }, 1);

        }
        this.Bind<EventType.ClickCard>(OnClickCard);
    }

    /// <summary>
    /// Index 0 reads EndDescribe1, index 1 reads EndDescribe2, and any other index reads
    /// EndDescribe3. Zero ids are skipped, so the list may be empty.
    /// </summary>
    private List<string> GetEndDes(int index)
    {
        List<string> endDes = new List<string>();
        if (index == 0)
        {
            
            for (int i = 0; i < eventData.EndDescribe1.Count; i++)
            {
                if (eventData.EndDescribe1[i] != 0)
                {
                    endDes.Add(GameUtils.GetTextById(eventData.EndDescribe1[i]));
                }
            }
        }
        else if (index == 1)
        {
            for (int i = 0; i < eventData.EndDescribe2.Count; i++)
            {
                if (eventData.EndDescribe2[i] != 0)
                {
                    endDes.Add(GameUtils.GetTextById(eventData.EndDescribe2[i]));
                }
            }
        }
        else
        {
            for (int i = 0; i < eventData.EndDescribe3.Count; i++)
            {
                if (eventData.EndDescribe3[i] != 0)
                {
                    endDes.Add(GameUtils.GetTextById(eventData.EndDescribe3[i]));
                }
            }
        }
        return endDes;
    }

    /// <summary>
    /// Needs at least one copy of the card. An RP card hands the scene to SceneBattleState, which
    /// decides forceSelecting on win or loss. Any other card plays the end text and reward
    /// sequence.
    /// </summary>
    private void CardFunc(int index, int select, int selectType)
    {

        CardData cardData = CardsModel.Instance.GetCardById(select);
        
        Debug.Log(cardData.Type+"卡牌类型");

        if (cardData.Count > 0)
        {
            if (cardData.Type == CardType.RP)
            {
                this.TransferTo<SceneBattleState>(scene);
                scene.HideCard();
                scene.HideDialog();

                //进入战斗
                view.UpdateCard(select, false);
            }
            else
            {
                var seq = this.Sequence().Wait(() =>  //出对话
                {
                    // With no end text, Continue(-1) is called after 0.1 s, as in PropertyFunc.
                    if (GetEndDes(index).Count > 0)
                    {
                        scene.TextScroll(GetEndDes(index));
                        scene.HideCard();
                    }
                    else
                    {
                        scene.HideCard();
                        this.Invoke(()=> 
                        {
                            this.Continue(-1);
                        },0.1f);
                    }
                }).Then(()=> //对话结束
                {
                    view.FocusOff();
                    scene.DestroyScene();
                    AddReward(index);//付出获取奖励
                    this.Invoke(()=> 
                    {
                        this.TransferTo<StaticState>();
                    },1);  //回到静止状态
                }, 1);

                this.Play(seq);
            }
            // The copy is spent in both branches, after the transfer or the sequence has been set
            // up.
            --cardData.Count;

            // PlayerMove treats 0 as branch 0 and any larger value as branch 1, so option index 2
            // also takes branch 1.
            PlayerController.Instance.forceSelecting = index;
            PlayerController.Instance.isTrigger = false;
        }
        else
        {
            scene.ShowTips("不足", selectType);
        }
    }

    private void PropertyFunc(int index, int select, int selectType)
    {
        // The owned amount is compared with the cost, but only exp is deducted. For example, atk 3
        // against a cost of 2 passes and atk stays 3.
        if (playerCtrl.PlayerProperty[selectType] >= select)
        {
            if (selectType == (int)PropertyType.exp)
            {
                playerCtrl.PlayerProperty[selectType] -= select;
            }
            var seq =this.Sequence().Wait(()=> 
            {
                if (GetEndDes(index).Count > 0)
                {
                    scene.TextScroll(GetEndDes(index));
                    scene.HideCard();
                }
                else
                {
                    scene.HideCard();
                    this.Invoke(()=> 
                    {
                        this.Continue(-1);
                    },0.1f);
                }
            }).Then(()=> 
            {
                view.FocusOff();
                scene.DestroyScene();
                AddReward(index);
                this.Invoke(()=> 
                {
                    this.TransferTo<StaticState>();
                },1);
            },1);
            PlayerController.Instance.isTrigger = false;
            PlayerController.Instance.forceSelecting = index;

            this.Play(seq);
        }
        else
        {
            scene.ShowTips("不足", selectType);
        }
    }

    /// <summary>
    /// idx indexes Select and SelectType as parallel lists.
    /// </summary>
    private void OnClickCard(EventType.ClickCard e)
    {
        int index = e.idx;
        int select = eventData.Select[index];
        int selectType = eventData.SelectType[index];
        if (selectType == (int)PropertyType.card)
        {
            Debug.Log("点击的卡牌类型");
            this.CardFunc(index, select, selectType);
        }
        else
        {
            Debug.Log("点击的属性类型");
            this.PropertyFunc(index, select, selectType);
        }
    }

    /// <summary>
    /// RewardType and Reward are read with the same index as the chosen option. A card reward
    /// raises the card's count and appends its id to CardsProperty, the list battle decks are built
    /// from. Any other type adds to the PlayerProperty entry at the type's value.
    /// </summary>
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

    /// <summary>
    /// Card rewards give the card's name and also update the card view. Stat rewards give the
    /// signed number, with "+" only when positive: 5 becomes "+5", -3 becomes "-3" and 0 becomes
    /// "0". Any other type gives an empty string.
    /// </summary>
    private string GetTxt(int type, int count)
    {
        StringBuilder stringBuilder = new StringBuilder();
        if (type == (int)PropertyType.card)
        {
            stringBuilder.Append(CardsModel.Instance.GetDataById(count).Name);
            view.UpdateCard(count, true);
        }
        else if (type == (int)PropertyType.exp)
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
        else if (type == (int)PropertyType.money)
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
        else if (type == (int)PropertyType.atk)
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
        else if (type == (int)PropertyType.hp)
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
    /// The scene must exist before InitScene, so creation runs in the first step. The options are
    /// shown only after the Wait step.
    /// </summary>
    private void StartScene()
    {
        

        var seq=this.Sequence().Then(()=>
        {
            //创建Scene事件场景
            scene = view.CreateScene().GetComponent<Scene>();
        }).Wait(()=>
        {
            scene.InitScene();
        }).Then(()=> 
        {
            Debug.Log(eventData.Select.Count + "显示");
            // SelectType, SelectDescribe and SelectIcon are read at each Select index, so they
            // need at least as many entries as Select.
            for (int i = 0; i < eventData.Select.Count; i++)
            {
                int select = eventData.Select[i];
                int selectType = eventData.SelectType[i];
                string txt = TextsModel.Instance.GetDataById(eventData.SelectDescribe[i]).CN;
                scene.ShowCard(i, txt, eventData.SelectIcon[i]);
                scene.ShowCost(eventData);
            }
            scene.PlayCardAnim();
        },0);
        this.Play(seq);
    }
}
