/*
 * Waits for a dice roll. Start shows the dice and idles the player, and a ClickDice message moves
 * to MoveState with the roll.
 */
using System;
using QFramework;
using UnityEngine;

public class StaticState : BaseState
{

    private MainView view;

    public override void Start(object[] param = null)
    {
        view = View as MainView;
        this.Bind<EventType.ClickDice>(OnClickDice);

        view.ShowDice();
        view.ShowRiJiBtn();
        PlayerController.Instance.PlayerIdleAnim();
    }

   public void OnClickDice(EventType.ClickDice e)
    {
        view.HideDice();
        //用作GM模式
        if(PlayerController.Instance.GMDice == 0)
        {
            // Random.Range with int bounds excludes the upper one, giving 1 to 6.
            TransferTo<MoveState>(UnityEngine.Random.Range(1,7));
        }
        else
        {
            TransferTo<MoveState>(PlayerController.Instance.GMDice);
            // A set GMDice value is used for one roll and then cleared back to 0.
            PlayerController.Instance.GMDice = 0;
        }
        
    }
}
