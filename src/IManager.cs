/// <summary>
/// 管理器接口, EnumEventSystem按DestManagerID把消息交给它
/// </summary>
public interface IManager
{
    void Send(QMsg msg);
}
