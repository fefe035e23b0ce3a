/*
 * Moves the player by the dice value in param[0]. A sequence plays the dice animation and then the
 * grid animation, starts the walk through PlayerMove.Move, and finally reads the event on the
 * landing grid to choose the next state. During the walk, PopSelect shows the path choice in the
 * view, and PathChoosing sends the chosen cell to PlayerMove as its new target and grid index.
 */
using UnityEngine;

public class MoveState : BaseState
{
    MainView view;
    public override void Start(object[] param = null)
    {
        this.view = View as MainView;
        int diceNum = (int)param[0];
        this.Bind<EventType.PopSelect>(OnPopSelect);
        this.Bind<EventType.PathChoosing>(OnPathSelect);

        var seq = this.Sequence().Wait(()=> 
        {
            view.PlayDiceAnim(diceNum);
        }).WaitOrNot(false,()=> 
        {
            MapController.Instance.PlayGridAnim(diceNum);
        },0).Wait(()=> 
        {
            PlayerController.Instance.Player.GetComponent<PlayerMove>().Move(diceNum);
            
        },0).Then(()=> 
        {
            // GridIndex holds the last grid PlayerMove stepped onto, so this reads the landing
            // grid's event.
            int nowIndex = PlayerController.Instance.GridIndex;
            int eventId = GridsModel.Instance.GetDataById(nowIndex).EventId;
            int eventType = EventsModel.Instance.GetDataById(eventId).EventType;
            if(eventType == 1)
            {
                this.TransferTo<SceneState>();
            }
            else if(eventType == 2)
            {
                this.TransferTo<SelectState>();
            }
            else if(eventType == 3 || eventType == 4)
            {
                this.TransferTo<AutoState>(eventId);
            }
            else
            {
                this.TransferTo<StaticState>();
            }
        },0);
        this.Play(seq);
    }

    public void OnPopSelect(EventType.PopSelect e)
    {
        view.CreatePathSelect(e);
    }

    public void OnPathSelect(EventType.PathChoosing e)
    {
        // The target is set before isChoosing is cleared, so the walk resumes toward the chosen
        // cell.
        PlayerController.Instance.Player.GetComponent<PlayerMove>().SetTargetAndGridIndex(e.target);
        PlayerController.Instance.Player.GetComponent<PlayerMove>().SetIsChoosing(false);
    }

}
