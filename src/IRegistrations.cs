/// <summary>
/// 事件注册接口, Registrations&lt;T&gt;按类型保存回调
/// </summary>
public interface IRegistrations
{
}
