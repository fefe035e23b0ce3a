/// <summary>
/// 普通单例接口, QSingleton创建实例后调用OnSingletonInit
/// </summary>
public interface ISingleton
{
    void OnSingletonInit();
}
