/*
 * Runs the option step when the player lands on an event. Start centres the view and shows the
 * event's options, and a ClickSelect message drives OnClickSelect. When an option's cost is met,
 * AddReward applies the gain, plays the option node's closing sequence and shows a tip. It then
 * moves to MoveState or StaticState, depending on PlayerController.isTrigger.
 */
using QFramework;
using System.Text;
using UnityEngine;

public class SelectState : BaseState
{
    private 
    MainView view;
    private EventData eventData;
    private PlayerController playerCtrl;
    public override void Start(object[] param = null)
    {
        view = View as MainView;
        int gridIndex =PlayerController.Instance.GridIndex;
        eventData = GameUtils.GetEventDataByIndex(gridIndex);
        playerCtrl = PlayerController.Instance;
        if (eventData != null)
        {
            // The camera centres on the midpoint of player and event: a player at x 0 and an event
            // at x 2 give x 1.
            float positionX = (PlayerController.Instance.Player.position.x+ eventData.Pos.x)/2;
            float positionY = (PlayerController.Instance.Player.position.y+ eventData.Pos.y)/2;
            view.FocusOn(positionX, positionY);
            // Options are created after a delay of 1 rather than at once. With no event at this
            // grid, nothing is focused or created.
            this.Invoke(()=>{
                view.CreateSelect(eventData);
            }, 1);
            
        }

        this.Bind<EventType.ClickSelect>(OnClickSelect);

    }

    public void OnClickSelect(EventType.ClickSelect e)
    {
        Debug.Log("selectState点击了第"+e.idx);
       

        int idx = e.idx;
        int rewardNum = eventData.Reward[idx];
        int rewardType = eventData.RewardType[idx];
        int selectNum = eventData.Select[idx];
        int selectType = eventData.SelectType[idx];

        int[] playerProperty = playerCtrl.PlayerProperty;

        //卡牌事件
        if(selectType == (int)PropertyType.card)
        {
            // For card options, selectNum is a card id, not an amount. It must be a loaded id,
            // because a miss gives null and Count is read at once. Holding the card spends one
            // copy.
            CardData card = CardsModel.Instance.GetCardById(selectNum);
            if (card.Count > 0)
            {
                card.Count -= 1;
                AddReward(rewardType, rewardNum, idx);
                PlayerController.Instance.isTrigger = false;
                PlayerController.Instance.forceSelecting = e.idx;
            }
            else
            {
                view.ShowTips("不足", selectType);
            }
        }
        else
        {
            int playerCount = playerProperty[selectType];
            Debug.Log("当前有"+ playerCount+"个"+ selectType + ",需要"+ selectNum);

            // For other properties, selectNum is a threshold on PlayerProperty[selectType].
            // Holding 5 against a need of 3 passes, and only exp is then deducted, leaving 2.
            if (playerCount >= selectNum)
            {

                //特殊处理梦游症
                if(selectType == (int)PropertyType.exp)
                {
                    playerCtrl.PlayerProperty[selectType] -= selectNum;
                }

                AddReward(rewardType, rewardNum, idx);
                if(idx == 0)
                {
                    view.SetMP();
                }
                // These flags are set after AddReward has only queued its sequence, so the delayed
                // isTrigger check there sees them.
                PlayerController.Instance.isTrigger = false;
                PlayerController.Instance.forceSelecting = e.idx;
            }
            else
            {
                view.ShowTips("不足",selectType);
            }
        }




       

    }

    private void AddReward(int rewardType,int reward,int i)
    {
        Debug.Log("类型" + rewardType + "奖励" + reward);
        // AddCount throws for an unknown card id, so a card reward must name a loaded card. The id
        // is then also recorded in CardsProperty.
        if(rewardType == (int)PropertyType.card)
        {
            //可能有奖励卡牌。
            CardsModel.Instance.AddCount(reward);
            playerCtrl.CardsProperty.Add(reward);
            //如果是角色卡
            playerCtrl.SetPlayerSkByCardId(reward);
        }else if(rewardType == (int)PropertyType.exp)
        {
            playerCtrl.PlayerProperty[rewardType] += reward;

        }
        else
        {
            playerCtrl.PlayerProperty[rewardType] += reward;
        }

        // Transform.Find returns null when any step of the Canvas/GameObject/node_select path is
        // missing, and GetComponent would then throw.
        Select nodeSelect = view.transform.Find("Canvas").Find("GameObject").Find("node_select").GetComponent<Select>();
        var Seq = this.Sequence().Wait(()=>{
            nodeSelect.ShowOwner();
        },0).Wait(()=>{
            nodeSelect.RefreshDelayDelete();
            nodeSelect.TextScroll(i);
        },0).Wait(()=>{
            nodeSelect.KillSelf();
        },1).Then(()=>{
            view.FocusOff();
            view.ShowTips(GetTxt(rewardType, reward),rewardType);
            if(reward>=0)
            {
                playerCtrl.PlayerHappyAnim();
            }else{
                playerCtrl.PlayerSadAnim();
            }
            this.Invoke(() =>
            {
                // Read after a further delay of 1.2. True keeps moving with the remaining dice
                // value; false returns to waiting for a roll.
                if (PlayerController.Instance.isTrigger)
                {
                    Debug.Log(PlayerController.Instance.Player.gameObject.GetComponent<PlayerMove>().dice + "剩余点数select");
                    TransferTo<MoveState>(PlayerController.Instance.Player.gameObject.GetComponent<PlayerMove>().dice);
                }
                else
                {
                    TransferTo<StaticState>();
                }

            }, 1.2f);
        },0);
        this.Play(Seq);
    }

    private string GetTxt(int type,int count)
    {
        StringBuilder str = new StringBuilder();
        if (type == (int)PropertyType.card)
        {
            str.Append("-");
            // For card rewards, count holds the card id. The text is a minus sign followed by that
            // card's name, and the card is also refreshed in the view.
            str.Append(CardsModel.Instance.GetDataById(count).Name);
            view.UpdateCard(count,true);
        }
        else if (type == (int)PropertyType.exp)
        {
            // Only positive values get a plus sign, and negatives print their own minus: 5 gives
            // +5, -3 gives -3 and 0 gives 0. A type not listed returns an empty string.
            if (count > 0)
                str.Append("+");
            else
                str.Append("");
            str.Append(count);
        }
        else if (type == (int)PropertyType.money)
        {
            if (count > 0)
                str.Append("+");
            else
                str.Append("");
            str.Append(count);

        }
        else if (type == (int)PropertyType.atk)
        {
            if (count > 0)
                str.Append("+");
            else
                str.Append("");
            str.Append(count);

        }
        else if (type == (int)PropertyType.hp)
        {
            if (count > 0)
                str.Append("+");
            else
                str.Append("");
            str.Append(count);
        }

        return str.ToString();

    }

    

}
