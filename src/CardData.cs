/*
 * Holds one card's values, filled either through the full constructor or, as the loader does,
 * through the parameterless constructor followed by property setters. Every property reads and
 * writes its backing field with no checks. Count is the number held, raised by CardsModel.AddCount
 * and lowered by SelectState.
 */
using System;
using UnityEngine;

public class CardData
{
    //id
    private int id;

    //数据量
    private int count;

    //贴图
    private string icon;
    //名字
    private string name;
    //类型
    private CardType type;
    //卡牌类型
    private int cardsType;

    private int battleType;
    private int battleValue;

    /// <summary>
    /// Each lowercase parameter maps onto the property of the same name.
    /// </summary>
    public CardData(int id, int count, string icon, string name, CardType type, int cardstype, int battletype, int battlevalue)
    {
        this.Id = id;
        Count = count;
        Icon = icon;
        Name = name;
        Type = type;
        CardsType = cardstype;
        BattleType = battletype;
        BattleValue = battlevalue;
    }

    public CardData()
    {

    }

    public int Id { get => id; set => id = value; }
    public string Icon { get => icon; set => icon = value; }
    public string Name { get => name; set => name = value; }
    public int Count { get => count; set => count = value; }
    public CardType Type { get => type; set => type = value; }
    public int CardsType { get => cardsType; set => cardsType = value; }
    public int BattleType { get => battleType; set => battleType = value; }
    public int BattleValue { get => battleValue; set => battleValue = value; }
}
