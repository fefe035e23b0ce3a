using System;
using System.Reflection;

// QSingleton
internal static class SingletonCreator
{
    /// <summary>
    /// Builds T through its parameterless constructor, public or not, then calls OnSingletonInit.
    /// </summary>
    public static T CreateSingleton<T>() where T : class, ISingleton
    {
        var ctor = typeof(T).GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
        if (ctor == null)
            throw new Exception("Non-Public Constructor() not found! in " + typeof(T));
        var retInstance = ctor.Invoke(null) as T;
        retInstance.OnSingletonInit();
        return retInstance;
    }
}
