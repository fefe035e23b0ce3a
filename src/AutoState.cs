/*
 * Runs the automatic event whose id is in param[0]. After 0.1 s it shows the event's opening text
 * and dialog, and refreshes the card view when the first reward is a card. GetDialog then passes
 * straight into OnDialogOver, which plays a reaction and, 1.2 s later, either resumes the walk or
 * returns to StaticState.
 */
using Spine.Unity;
using UnityEngine;

public class AutoState : BaseState
{
    MainView view;
    EventData e;
    public override void Start(object[] param = null)
    {
        this.view = View as MainView;
        int id = (int)param[0];

        this.Bind<EventType.DialogOver>(OnDialogOver);

        this.Invoke(() =>
        {
            this.GetDialog(id);
            view.CreateDialog(id);
            EventData e = EventsModel.Instance.GetDataById(id);
            if(e.RewardType[0]==(int)PropertyType.card)
            {
                view.UpdateCard(e.Reward[0], true);
            }
        }, 0.1f);
    }

    public void GetDialog(int id)
    {
        e = EventsModel.Instance.GetDataById(id);
        
        if (e.StartDescribe[0] != 0)
        {
            Debug.Log("有对话");
            TextData data = TextsModel.Instance.GetDataById(e.StartDescribe[0]);
            this.view.SetDialog(data);
        }

        // Reward[0] is passed as the count, so a negative first reward plays the sad animation and
        // zero or more plays the happy one.
        OnDialogOver(new EventType.DialogOver(e.Reward[0]));
    }

    public void OnDialogOver(EventType.DialogOver e)
    {
        if(e.count>=0)
        {
            PlayerController.Instance.PlayerHappyAnim();
        }
        else
        {
            PlayerController.Instance.PlayerSadAnim();
        }

        this.Invoke(() =>
        {
            // PlayerMove sets isTrigger when a stay grid stops the walk, and dice then holds the
            // steps left, which MoveState hands back to Move.
            if(PlayerController.Instance.isTrigger)
            {
                Debug.Log(PlayerController.Instance.Player.GetComponent<PlayerMove>().dice + "剩余点数scene");
                this.TransferTo<MoveState>(PlayerController.Instance.Player.GetComponent<PlayerMove>().dice);
            }
            else
            {
                this.TransferTo<StaticState>();
            }

        }, 1.2f); //对话消失
    }

}
