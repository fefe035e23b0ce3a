/// <summary>
/// Mono单例接口, QMonoSingleton在场景中找到实例后调用OnSingletonInit
/// </summary>
public interface IMonoSingleton
{
    void OnSingletonInit();
}
