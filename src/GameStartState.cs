/*
 * Builds the board when the game starts: a played sequence loads the map, then the road and the
 * player, and then transfers to StaticState.
 */
using UnityEngine;
using Spine.Unity;
using LitJson;

public class GameStartState : BaseState
{
    public override void Start(object[] param = null)
    {
        InitMap();
    }

    private void InitMap()
    {
        var seq = this.Sequence().Wait(()=> 
        {
           
            MapController.Instance.LoadMap();
        },0).Wait(()=> 
        {
            MapController.Instance.LoadRoad();
            MapController.Instance.LoadPlayer();
        },0).Then(()=> 
        {
            this.TransferTo<StaticState>();
        },0);
        this.Play(seq);
    }

    
}
