/// <summary>
/// 玩家属性槽位, 与PlayerController.PlayerProperty的下标一致
/// </summary>
public enum PropertyType
{
    atk = 1,
    hp = 2,
    exp = 3,
    money = 4,
    card = 5
}
