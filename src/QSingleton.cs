/// <summary>
/// 泛型单例基类，确保子类的类型符合ISingleton的定义
/// 子类需实现的函数：
/// static ? Instance  { get { return QSingleton<?>.Instance; } }
/// public void OnSingletonInit() { //Do nothing here }
/// </summary>
/// <typeparam name="T"></typeparam>
public static class QSingleton<T> where T : class, ISingleton
{
    private static T mInstance;
    private static readonly object mLock = new object();

    public static T Instance
    {
        get
        {
            // Holding the lock over the null check and the creation lets concurrent first reads
            // produce only one instance.
            lock (mLock)
            {
                if (mInstance == null)
                {
                    mInstance = SingletonCreator.CreateSingleton<T>();
                }

                return mInstance;
            }
        }
    }

    /// <summary>
    /// Only drops the reference, so the next Instance read creates a new object.
    /// </summary>
    public static void Dispose()
    {
        mInstance = null;
    }
}
