/*
 * Lazily caches one scene instance of T, found by MonoSingletonCreator. Dispose only clears the
 * cache, so the next access looks the object up again.
 */
using UnityEngine;

/// <summary>
/// 泛型单例基类，确保子类必须拥有'Instance ' 
/// </summary>
/// <typeparam name="T"></typeparam> 
public class QMonoSingleton<T> where T : MonoBehaviour, IMonoSingleton
{
    protected static T mInstance;

    public static T Instance
    {
        get
        {
            // A null result (not playing) is not cached, so later accesses try again.
            if (QMonoSingleton<T>.mInstance == null)
            {
                QMonoSingleton<T>.mInstance = MonoSingletonCreator.CreateMonoSingleton<T>();
            }

            return QMonoSingleton<T>.mInstance;
        }
        private set
        {
            QMonoSingleton<T>.mInstance = value;
        }
    }

    public static void Dispose()
    {
        mInstance = null;
    }

}
