/*
 * Holds one board event as read from EventsConfig: its identity, position, hit points and card
 * type, plus a set of per-option lists kept side by side. For option index i, Select[i] and
 * SelectType[i] give the required amount and property, and Reward[i] and RewardType[i] give the
 * gain. SelectDescribe[i] and SelectIcon[i] give the text id and the icon. This is how SelectState
 * reads an option with a single index. The constructor creates every list empty, so a loader can
 * Add to them straight away, and readers never meet a null list unless a setter assigns one.
 */
using UnityEngine;
using System.Collections.Generic;

    public class EventData
    {
    
    /// <summary>
    /// id
    /// </summary>
    private int id;

    /// <summary>
    /// 玩家id
    /// </summary>
    private int playerId;

    /// <summary>
    /// 事件类型
    /// </summary>
    private int eventType;

    /// <summary>
    /// 触发事件
    /// </summary>
    private string name;

    /// <summary>
    /// 开始时的描述
    /// </summary>
    private List<int> startDescribe;

    /// <summary>
    /// 选择名称
    /// </summary>
    private List<int> select;

    /// <summary>
    /// 选择类型
    /// </summary>
    private List<int> selectType;

    /// <summary>
    /// 选择时的描画
    /// </summary>
    private List<int> selectDescribe;

    /// <summary>
    /// 奖励
    /// </summary>
    private List<int> reward;
    /// <summary>
    /// 奖励类型
    /// </summary>
    private List<int> rewardType;


    /// <summary>
    /// 最终描画
    /// </summary>
    private List<int> endDescribe1;
    /// <summary>
    /// Together with endDescribe1, these are three separate lists of ids, each filled by the loader
    /// from its own EndDescribe key.
    /// </summary>
    private List<int> endDescribe2;
    private List<int> endDescribe3;

    /// <summary>
    /// Stored as a Vector3 but loaded from two numbers, so z stays 0. SelectState uses x and y to
    /// centre the camera between the player and the event.
    /// </summary>
    private Vector3 pos;

    /// <summary>
    /// Defaults to true in the constructor, but the loader overwrites it and sets true only when
    /// the config value is 2.
    /// </summary>
    private bool isStay;

    private int hp;

    private CardType cType;

    /// <summary>
    /// select的Icon
    /// </summary>
    private List<string> selectIcon;

    public EventData()
        {
            
            Id = 0;
            PlayerId = 0;
            EventType = 0;
            Hp = 0;
            CType = CardType.Null;
            IsStay = true;
            Name = "";
            StartDescribe = new List<int>();
            pos = new Vector3();
            Select = new List<int>();
            SelectType = new List<int>();
            SelectDescribe = new List<int>();
            Reward = new List<int>();
            RewardType = new List<int>();
            endDescribe1 = new List<int>();
            endDescribe2 = new List<int>();
            endDescribe3 = new List<int>();
            selectIcon = new List<string>();
        }

        public int Id { get => id; set => id = value; }
        public int PlayerId { get => playerId; set => playerId = value; }
        public int EventType { get => eventType; set => eventType = value; }
        public string Name { get => name; set => name = value; }
        public List<int> StartDescribe { get => startDescribe; set => startDescribe = value; }
        public List<int> Select { get => select; set => select = value; }
        public List<int> SelectType { get => selectType; set => selectType = value; }
        public List<int> SelectDescribe { get => selectDescribe; set => selectDescribe = value; }
        public List<int> Reward { get => reward; set => reward = value; }
        public List<int> RewardType { get => rewardType; set => rewardType = value; }
        public List<int> EndDescribe1 { get => endDescribe1; set => endDescribe1 = value; }
        public List<int> EndDescribe2 { get => endDescribe2; set => endDescribe2 = value; }
        public List<int> EndDescribe3 { get => endDescribe3; set => endDescribe3 = value; }
        public Vector3 Pos { get => pos; set => pos = value; }
        public bool IsStay { get => isStay; set => isStay = value; }
        public int Hp { get => hp; set => hp = value; }
        public CardType CType { get => cType; set => cType = value; }
        public List<string> SelectIcon { get => selectIcon; set => selectIcon = value; }
    }
