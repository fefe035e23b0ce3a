using System;
using System.Collections.Generic;

/// <summary>
/// 类型事件系统: 按事件类型注册与发送, Register返回的注销句柄同时记入自身的注销列表
/// </summary>
public class TypeEventSystem : IUnRegisterList
{
    public static readonly TypeEventSystem Global = new TypeEventSystem();

    private readonly Dictionary<Type, IRegistrations> mEvents = new Dictionary<Type, IRegistrations>();

    public List<IUnRegister> UnregisterList { get; } = new List<IUnRegister>();

    public IUnRegister Register<T>(Action<T> onEvent)
    {
        IRegistrations registrations;
        if (!mEvents.TryGetValue(typeof(T), out registrations))
        {
            registrations = new Registrations<T>();
            mEvents.Add(typeof(T), registrations);
        }
        ((Registrations<T>)registrations).OnEvent += onEvent;

        // The list keeps its own copy of the struct, so a handle unregistered by its caller can
        // still be run once more by UnRegisterAll.
        var unRegister = new CustomUnRegister(() => UnRegister(onEvent));
        unRegister.AddToUnregisterList(this);
        return unRegister;
    }

    public void UnRegister<T>(Action<T> onEvent)
    {
        IRegistrations registrations;
        if (mEvents.TryGetValue(typeof(T), out registrations))
            ((Registrations<T>)registrations).OnEvent -= onEvent;
    }

    public void Send<T>(T e)
    {
        IRegistrations registrations;
        if (mEvents.TryGetValue(typeof(T), out registrations))
            ((Registrations<T>)registrations).OnEvent(e);
    }
}
