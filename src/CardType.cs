/// <summary>
/// 卡牌类型, RP卡用于进入卡牌对战
/// </summary>
public enum CardType
{
    Null,
    RP
}
