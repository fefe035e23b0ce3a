/*
 * Walks the player grid by grid in Update. Move loads a step count, and on each arrival the count
 * drops by one and the next grid is picked from its NextId pair. The walk stops when the count
 * runs out or when a stay event interrupts it. Shared fields on PlayerController carry the current
 * grid, the stop flag isTrigger and the fork choice forceSelecting. SetTargetAndGridIndex lets a
 * chosen path replace the next step.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using Spine.Unity;
using UnityEngine;

public class PlayerMove : MonoBehaviour
{
    /// <summary>
    /// Steps still to take plus one; Update does nothing while it is below 1.
    /// </summary>
    public int dice;
    public AudioSource bgm;
    private int state;
    private float speed = 1f;
    private bool isChoosing;
    /// <summary>
    /// Event id of the last grid where the walk stopped, so a resumed walk does not stop again on
    /// the same stay grid.
    /// </summary>
    private int lastId;

   
    private Vector3 target;
    private Vector2Int[] path;
    private MapData[,] mapData;
    private UnitData[,] unitData;
    private PlayerController gameData;
    private SkeletonAnimation player;

    public void OnSingletonInit()
    {
        
    }

    public Vector2Int[] PathArr { get => path ; set => path = value; }

    private void Start()
    {
        mapData = MapController.Instance.MapData;
        unitData = MapController.Instance.UnitData;
        gameData = PlayerController.Instance ;
        gameData.Player = this.transform;
        
        player = this.transform.GetComponent<SkeletonAnimation>();
        player.state.SetAnimation(0, "skin01_idle", true);
        state = 0;
    }

    /// <summary>
    /// Setting dice to value + 1 and target to the current position makes the next Update count an
    /// arrival at the start grid, which uses up the extra one. For example, Move(3) gives dice 4,
    /// and the player then walks 3 grids before stopping.
    /// </summary>
    public void Move(int value)
    {
        bgm.Play();
        dice = value + 1;
        target = this.transform.position;
        player.state.SetAnimation(0, "skin01_walk", true);
        PlayerController.Instance.isTrigger = false;
    }

    private void Update()
    {
        if (dice < 1 || PlayerController.Instance.isTrigger)
        {
            return;
        }
        if (Vector3.Distance(this.transform.position, target) <= 0.01f)
        {
            int nowIndex = PlayerController.Instance.GridIndex;
            int eventId = GridsModel.Instance.GetDataById(nowIndex).EventId;
            // After the decrement, dice equals the steps still to walk. With dice 1 on arrival it
            // drops to 0 and the walk ends there.
            if (--dice <= 0)
            {
                lastId = eventId;
                player.state.SetAnimation(0, "skin01_idle", true);
                this.Continue(-1);
            }
            else
            {
                // Stopping here leaves dice at the remaining count and isTrigger true, which
                // freezes Update until a later Move clears it.
                if (EventsModel.Instance.GetDataById(eventId).IsStay && lastId != eventId)
                {
                    lastId = eventId;
                    PlayerController.Instance.isTrigger = true;
                    player.state.SetAnimation(0, "skin01_idle", true);
                    this.Continue(-1);
                    return;
                }

                List<int> cur = GridsModel.Instance.GetDataById(nowIndex).NextId;
                // A grid whose next ids are both 0 has no way on.
                if (cur[0] + cur[1] == 0)
                {
                    throw new Exception("路径终结");

                }
                //需要强制选择
                int Index;
                if (gameData.forceSelecting < 1)
                {
                    Index = 0;
                }
                else
                {
                    Index = 1;
                }
                // The chosen branch is used unless its id is 0, then the other one. For example,
                // {10005, 0} with forceSelecting 1 still goes to 10005, and {0, 10002} to 10002.
                int NextIndex = cur[Index] == 0 ? cur[1 - Index] : cur[Index];

                // Cleared after each step, so a choice affects only the next step taken.
                gameData.forceSelecting = 0;
                //找到对应关系

                Vector2Int pos = GridsModel.Instance.GetDataById(NextIndex).Pos;
                target = unitData[pos.x, pos.y].pos;
                // The target sits 0.12 below the cell and keeps the player's own z, the same way
                // as in SetTargetAndGridIndex.
                target.y -= 0.12f;
                target.z = this.transform.position.z;

                SetPlayerState(PlayerController.Instance.GridIndex, NextIndex);

                PlayerController.Instance.GridIndex = NextIndex;

            }
        }
        else
        {
            // With t = speed * dt / distance, each frame moves about speed * dt units whatever the
            // distance. For example, at distance 2, dt 0.02 and speed 1, t is 0.01 and the move is
            // 0.02. Near the target t reaches 1 and Lerp snaps onto it.
            transform.position = Vector3.Lerp(transform.position, target, (1 / Vector3.Distance(transform.position, target)) * Time.deltaTime * speed);
            Camera.main.transform.position = new Vector3(transform.position.x, transform.position.y,Camera.main.transform.position.z );
        }
    }
    
    private void OnRoadEvents()
    {
        EventData Data = GameUtils.GetEventDataByIndex(PlayerController.Instance.GridIndex);
        if (Data != null)
        {
            Debug.Log(Data.Name + "   " + Data.Id);
            EventDirection(Data.Pos);
        }
        this.Continue(-1);
    }

    /// <summary>
    /// Faces the player toward pos by the sign of the x scale: negative when the player is to the
    /// right of pos.
    /// </summary>
    private void EventDirection(Vector3 pos)
    {
        if (transform.position.x > pos.x)
        {
            this.transform.localScale = new Vector3(-Mathf.Abs(this.transform.localScale.x), this.transform.localScale.y);
        }
        else
        {
            this.transform.localScale = new Vector3(Mathf.Abs(this.transform.localScale.x), this.transform.localScale.y);
        }
    }

    /// <summary>
    /// States 1 and 3 force a positive x scale, and states 2 and 4 force a negative one.
    /// </summary>
    private void SetAnimation()
    {
        if (state == 1 || state == 3)
        {
            if (this.transform.localScale.x < 0)
                this.transform.localScale = new Vector3(this.transform.localScale.x * -1, this.transform.localScale.y);
        }
        else
        {
            if (this.transform.localScale.x > 0)
                this.transform.localScale = new Vector3(this.transform.localScale.x * -1, this.transform.localScale.y);
        }
    }

    /// <summary>
    /// Grid y is checked before x: a falling y gives state 1 and a rising y gives state 2. When y
    /// is equal, a rising x gives state 3 and anything else gives state 4. The scale is flipped
    /// only when the state changes.
    /// </summary>
    private void SetPlayerState(int nowIndex, int nextIndex)
    {
        Vector2Int nowPos = GridsModel.Instance.GetDataById(nowIndex).Pos;
        Vector2Int nextPos = GridsModel.Instance.GetDataById(nextIndex).Pos;
        if (nowPos.y > nextPos.y)
        {
            if (state != 1)
            {
                state = 1;
                SetAnimation();
            }
        }
        else if (nowPos.y < nextPos.y)
        {
            if (state != 2)
            {
                state = 2;
                SetAnimation();
            }
        }
        else if (nowPos.x < nextPos.x)
        {
            if (state != 3)
            {
                state = 3;
                SetAnimation();
            }

        }
        else
        {
            if (state != 4)
            {
                state = 4;
                SetAnimation();
            }
        }
    }

    /// <summary>
    /// The grid id comes from unitData at the chosen cell, not from NextId, so any cell with a
    /// valid id can be chosen.
    /// </summary>
    public void SetTargetAndGridIndex(Vector2Int t)
    {
        target = unitData[t.x, t.y].pos;
        target.y -= 0.12f;
        target.z = this.transform.position.z;

        player.state.SetAnimation(0, "skin01_walk", true);

        var next_id = unitData[t.x, t.y].id;
        SetPlayerState(PlayerController.Instance.GridIndex, next_id);

        PlayerController.Instance.GridIndex = next_id ;
    }
    public void SetIsChoosing(bool i)
    {
        isChoosing = i;
    }
}
