/*
 * Finds the scene's existing MonoBehaviour for a singleton type; it never creates one.
 */
using System;
using UnityEngine;

// QMonoSingleton
internal static class MonoSingletonCreator
{
    public static T CreateMonoSingleton<T>() where T : MonoBehaviour, IMonoSingleton
    {
        T retInstance = null;
        var type = typeof(T);

        // Outside play mode this returns null, so QMonoSingleton keeps no instance and looks again
        // on its next access.
        if (!Application.isPlaying)
        {
            return retInstance;
        }

        // 2. 查看场景中是否有残留的该单例对象
        retInstance = UnityEngine.Object.FindObjectOfType(type) as T;

        if (retInstance != null)
        {
            // OnSingletonInit runs each time this finds the object, including after
            // QMonoSingleton.Dispose.
            retInstance.OnSingletonInit();
            return retInstance;
        }

        throw new Exception("检查场景中是否挂载了该单例脚本!  " + type.FullName);
    }
}
