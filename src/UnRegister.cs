/*
 * Lets registrations be undone later through IUnRegister handles, either collected in an
 * IUnRegisterList and undone together by UnRegisterAll, or attached to a GameObject so they run
 * when it is destroyed.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 注销接口
/// </summary>
public interface IUnRegister
{
    void UnRegister();
}

/// <summary>
/// 注销列表接口
/// </summary>
public interface IUnRegisterList
{
    List<IUnRegister> UnregisterList { get; }
}

public static class IUnRegisterListExtension
{
    /// <summary>
    /// 添加到取消注册队列里
    /// </summary>
    public static void AddToUnregisterList(this IUnRegister self, IUnRegisterList unRegisterList)
    {
        unRegisterList.UnregisterList.Add(self);
    }

    /// <summary>
    /// 取消所有注册
    /// </summary>
    public static void UnRegisterAll(this IUnRegisterList self)
    {
        foreach (var unRegister in self.UnregisterList)
        {
            unRegister.UnRegister();
        }

        // The list is emptied once every handle has run, so a second UnRegisterAll does nothing.
        self.UnregisterList.Clear();
    }
}

public struct CustomUnRegister : IUnRegister
{
    private System.Action mOnUnRegister { get; set; }

    /// <summary>
    /// 构造方法
    /// </summary>
    /// <param name="onUnRegister"></param>
    public CustomUnRegister(System.Action onUnRegister)
    {
        mOnUnRegister = onUnRegister;
    }

    public void UnRegister()
    {
        // Invokes the action at most once per copy; being a struct, each stored or boxed copy
        // holds its own delegate, so clearing it affects only the copy that ran.
        mOnUnRegister?.Invoke();
        mOnUnRegister = null;
    }
}
public static class UnRegisterExtension
{
    public static void UnRegisterWhenGameObjectDestroyed(this IUnRegister unRegister, GameObject gameObject)
    {
        var trigger = gameObject.GetComponent<UnRegisterOnDestroyTrigger>();

        // Reuses the trigger already on the object and adds one only when absent, so all handles
        // for one GameObject share a single set.
        if (!trigger)
        {
            trigger = gameObject.AddComponent<UnRegisterOnDestroyTrigger>();
        }
        trigger.AddUnRegister(unRegister);
    }
}


/// <summary>
/// 被销毁时自动解绑定
/// </summary>
public class UnRegisterOnDestroyTrigger : MonoBehaviour
{
    private HashSet<IUnRegister> mUnRegisters = new HashSet<IUnRegister>();

    public void AddUnRegister(IUnRegister unRegister)
    {
        mUnRegisters.Add(unRegister);
    }

    void OnDestroy()
    {
        foreach (var unRegister in mUnRegisters)
            unRegister.UnRegister();

        mUnRegisters.Clear();
    }
}
