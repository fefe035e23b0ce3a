/*
 * Provides a factory that builds T with new(), stack-backed object pools on top of it, and a
 * step-based scheduler for delayed calls. Pools hand out cached objects before creating new ones;
 * SafeObjectPool also tracks a recycled flag on each object and keeps one shared instance per T.
 * The scheduler turns a delay into a target step, groups tasks by step in a sorted list using
 * pooled TaskArray groups, and FixedUpdate advances the step and runs due groups.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

#region 工厂模式
/// <summary>
/// 工厂模式核心接口
/// </summary>
/// <typeparam name="T"></typeparam>
public interface IObjectFactory<T>
{
    T Create();
}

/// <summary>
/// 工厂模式核心实现
/// </summary>
/// <typeparam name="T"></typeparam>
public class QObjectFactory<T> : IObjectFactory<T>
    where T : new()
{
    public T Create()
    {
        return new T();
    }
}
#endregion

#region 池模式

/// <summary>
/// 池模式核心接口
/// </summary>
/// <typeparam name="T"></typeparam>
public interface IPool<T>
{
    int Count { get; }
    T Allocate();
    bool Recycle(ref T obj);
    bool Recycle(T obj);
}

/// <summary>
/// 池模式核心基类
/// </summary>
/// <typeparam name="T"></typeparam>
public abstract class QPool<T> : IPool<T>
{
    protected IObjectFactory<T> mFactory;
    protected Stack<T> mCacheStack = new Stack<T>();
    protected int mMaxCount = 256;
    public int Count
    {
        get { return mCacheStack.Count; }
    }

    /// <summary>
    /// 分配
    /// </summary>
    /// <returns></returns>
    public virtual T Allocate()
    {
        // Pops the most recently recycled object when any is cached, otherwise asks the factory
        // for a new one.
        return mCacheStack.Count == 0 ? mFactory.Create() : mCacheStack.Pop();
    }

    public abstract bool Recycle(ref T obj);
    public abstract bool Recycle(T obj);

}
/// <summary>
/// 简单池模式
/// 提供构造方法给用户传入构造方法实现自定义回收操作
/// 对象池本身对于回收不做AOP切面处理
/// </summary>
/// <typeparam name="T"></typeparam>
public class SimpleObjectPool<T> : QPool<T> where T : new()
{
    readonly Action<T> mResetMethod;
    /// <summary>
    /// The optional reset callback runs on each recycled object before it is cached; initCount
    /// objects are built up front, so the first initCount Allocate calls construct nothing.
    /// </summary>
    public SimpleObjectPool(Action<T> resetMethod = null, int initCount = 0)
    {
        mFactory = new QObjectFactory<T>();
        mResetMethod = resetMethod;
        for (int i = 0; i < initCount; i++)
        {
            mCacheStack.Push(mFactory.Create());
        }
    }
    /// <summary>
    /// 回收对象 不做回收判断
    /// </summary>
    /// <param name="own"></param>
    /// <returns></returns>
    public override bool Recycle(ref T obj)
    {
        if (mResetMethod != null)
            mResetMethod(obj);
        mCacheStack.Push(obj);
        return true;
    }
    public override bool Recycle(T obj)
    {
        if (mResetMethod != null)
            mResetMethod(obj);
        mCacheStack.Push(obj);
        return true;
    }
}

/// <summary>
/// 俺寻思
/// 其实这套池子的设计思路就是  非托管调用和托管 GC 调用的区别和优劣
/// C# 为 GC 而生
/// 如果不会使用 GC 这还玩什么 C#
/// 使用池子的终极目的是 对内存管控程度很高时做的一层解耦怕自己忘记写对象池回收  比如大量的子弹
/// GC碎片压缩时产生卡顿 才是一个真正的大问题
/// 另外你现在的 PC 配置 和内存完全没有达到那个节点
/// 完全不用担心 GC 造成的影响
/// </summary>
/// <typeparam name="T"></typeparam>
public class SafeObjectPool<T> : QPool<T>
    where T : IPoolable, new()
{
    private static SafeObjectPool<T> instance;
    /// <summary>
    /// Created on first access and shared afterwards; each closed type T has its own static
    /// instance.
    /// </summary>
    public static SafeObjectPool<T> Instance
    {
        get
        {
            if (instance == null)           // 当前pool对象没有创建过
                instance = new SafeObjectPool<T>();
            return instance;                // 返回当前pool对象
        }
        private set => instance = value;    // 设置当前pool对象的值为传入的value
    }

    public SafeObjectPool(int initCount = 0)
    {
        mFactory = new QObjectFactory<T>();
        for (int i = 0; i < initCount; i++)
        {
            mCacheStack.Push(mFactory.Create());
        }
    }
    public override T Allocate()
    {
        var result = base.Allocate();
        result.IsRecycled = false;  //分配出去的时候  让其标记为非回收状态
        return result;
    }
    /// <summary>
    /// ref
    /// 相较于类型有实质性地增益, 不可重复回收
    /// </summary>
    /// <param name="obj"></param>
    /// <returns></returns>
    public override bool Recycle(ref T obj)
    {
        // Recycling an object still marked recycled returns false and leaves the cache unchanged;
        // Allocate clears the mark. Example: recycling one object twice returns true and then
        // false, growing Count by one.
        if (obj.IsRecycled)
        {
            return false;
        }

        obj.IsRecycled = true;
        obj.OnRecycled();
        mCacheStack.Push(obj);

        return true;
    }
    /// <summary>
    /// 重载版本中无ref
    /// 相较于类型无实质性增益, 不可重复回收
    /// </summary>
    /// <param name="obj"></param>
    /// <returns></returns>
    public override bool Recycle(T obj)
    {
        if (obj.IsRecycled)
            return false;
        obj.IsRecycled = true;
        obj.OnRecycled();
        mCacheStack.Push(obj);
        return true;
    }
}

/// <summary>
/// 对象池可回收接口
/// </summary>
public interface IPoolable
{
    void OnRecycled();
    bool IsRecycled { get; set; }
}
/// <summary>
/// 回收拓展方法
/// </summary>
public static class PoolExtension
{
    /// <summary>
    /// 对象池拓展方法
    /// </summary>
    public static void Recycle<T>(this T obj) where T : IPoolable, new()
    {
        // Always returns the object to the shared SafeObjectPool<T>.Instance and discards the
        // result of Recycle.
        SafeObjectPool<T>.Instance.Recycle(ref obj);
    }
}

#endregion

#region 调度系统

/// <summary>
/// 任务类,被调度队列执行
/// </summary>
class Task
{
    public int ID;
    public ulong intervalStep;
    public action action;
    public Task(action pAction, ulong pInterval)
    {
        intervalStep = pInterval;
        action = pAction;
    }
    public Task(action pAction)
    {
        intervalStep = 0;
        action = pAction;
    }
}

/// <summary>
/// 调度系统
/// 实现了在Fixed帧率下的事件调度
/// </summary>
public abstract class QSchedule : MonoBehaviour, ISchedule
{
    public abstract float OneStepTransToSecond { get; }
    private SortedList<ulong, TaskArray> mSchedule;
    private Dictionary<int, Task> mTaskIDs;
    private float mRealTime;
    private uint mNowStep;
    private int mIDs;

    void Awake()
    {
        mSchedule = new SortedList<ulong, TaskArray>();
        mTaskIDs = new Dictionary<int, Task>();
        mRealTime = 0;
        mNowStep = 0;
        mIDs = 0;
    }
    /// <summary>
    /// Adds the task to the group for its step, taking a group from the pool when none exists, then
    /// gives it the next ID starting from 1 and records it for cancellation.
    /// </summary>
    private int InsertSchedule(ulong pDestStep, ref Task pTask)
    {
        TaskArray taskList;
        if (mSchedule.TryGetValue(pDestStep, out taskList))
        {
            taskList.Add(pTask);
        }
        else
        {
            taskList = SafeObjectPool<TaskArray>.Instance.Allocate();
            taskList.Add(pTask);
            mSchedule.Add(pDestStep, taskList);
        }
        pTask.ID = ++mIDs;
        mTaskIDs.Add(pTask.ID, pTask);
        return pTask.ID;
    }
    public int Invoke(action pAction, float pDelay)
    {
        // Delay is truncated to whole steps and offset from the current step. Example: step length
        // 0.1s, delay 0.35s, current step 10: 3.5 truncates to 3, so the task is due at step 13.
        var step = (ulong)(pDelay / OneStepTransToSecond) + mNowStep;
        Task task = new Task(pAction);
        return InsertSchedule(step, ref task);
    }

    public void CancelInvoke(int pTaskID)
    {
        Task task;
        if (mTaskIDs.TryGetValue(pTaskID, out task))
        {
            // The task stays in its group; its action becomes empty, so it still runs at its step
            // as a no-op.
            task.action = () => { };
            task.intervalStep = 0;
            mTaskIDs.Remove(pTaskID);
        }
        else
        {
            Debug.Log("[Warning]: 等待队列中不存在 ID" + pTaskID + " 的任务");
        }
    }

    void FixedUpdate()
    {
        mRealTime += Time.fixedDeltaTime;
        // Accumulates fixed frame time and advances one step once a full step length has passed;
        // any time beyond the step is discarded when the accumulator resets to 0.
        if (mRealTime >= OneStepTransToSecond)
        {
            mRealTime = 0;
            mNowStep++;
            // Only the earliest group is checked, so at most one group runs per step; a group
            // whose step has already passed runs on a later tick.
            if (mSchedule.Count > 0 && mNowStep >= mSchedule.Keys[0])
            {
                var taskList = mSchedule.Values[0];
                // Taken out before it runs, so a task added now for this step starts a new group.
                mSchedule.RemoveAt(0);
                // Walks the group from its last index down to 0, running each task and dropping
                // its ID so CancelInvoke reports it as absent; the group is then passed to
                // Recycle.
                for (int i = taskList.Count - 1; i >= 0; i--)
                {
                    var task = taskList.GetTask(i);
                    task.action();
                    mTaskIDs.Remove(task.ID);
                }
                taskList.Recycle();
            }
        }
    }
}
#endregion
