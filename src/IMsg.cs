/// <summary>
/// 消息接口
/// </summary>
public interface IMsg
{
    int EventID { get; }
    bool Processed { get; set; }
    int DestManagerID { get; }
}
