/*
 * Runs timed callbacks as chained actions. ActionKitAction keeps the finished and disposed flags
 * and wraps OnExecute and OnDispose, so subclasses supply only the per-call work. QAction is a
 * pooled timer that fires its callback once its accumulated time reaches its delay. QSequence
 * keeps a queue of actions beside a queue of pause flags and advances its head on each execution,
 * halting after a finished Wait node until Continue is called. Play hands the sequence to
 * Director.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

#region 接口
/// <summary>
/// 动作序列接口
/// </summary>
public interface IAction
{
    bool Disposed { get; }
    bool Finished { get; }
    bool Execute(float dt);
    void Dispose();
    void Continue();
}

#endregion

#region 动作
public abstract class ActionKitAction : IAction
{
    protected bool mDisposed = false;
    protected bool mFinished = false;

    public bool Disposed
    {
        get
        {
            return mDisposed;
        }
    }

    public bool Finished
    {
        get
        {
            return mFinished;
        }
        protected set
        {
            mFinished = value;
        }
    }

    public virtual void Finish()
    {
        Finished = true;
    }

    /// <summary>
    /// Once finished, this returns true without running OnExecute again, so a callback fired on
    /// finishing runs once; a disposed but unfinished action still runs OnExecute.
    /// </summary>
    public bool Execute(float dt)
    {
        if (Finished) return Finished;

        OnExecute(dt);
        return Finished || mDisposed;
    }

    public void Dispose()
    {
        if (mDisposed) return;
        mDisposed = true;
        OnDispose();
    }

    public virtual void Reset()
    {
        mDisposed = false;
        mFinished = false;

    }
    public virtual void Continue() { }

    protected virtual void OnExecute(float dt) { }

    protected virtual void OnDispose() { }
}

public class QAction : ActionKitAction, IPoolable
{//临时继承用于延时
    [SerializeField] public float DelayTime;
    public Action OnDelayFinish { get; set; }
    public float CurrentSeconds { get; set; }
    public static QAction Alloc(Action onDelayFinish, float delayTime)
    {
        var action = SafeObjectPool<QAction>.Instance.Allocate();

        action.DelayTime = delayTime;
        action.OnDelayFinish = onDelayFinish;
        action.CurrentSeconds = 0f;

        return action;
    }

    protected override void OnExecute(float dt)
    {
        CurrentSeconds += dt;

        // Example: DelayTime 0.5 with dt 0.25 finishes on the second call, which also fires the
        // callback; a DelayTime of 0 finishes on the first call.
        Finished = CurrentSeconds >= DelayTime; //决定推入栈后下个Update是否弹出

        if (Finished && OnDelayFinish != null)
        {
            OnDelayFinish();
        }
    }

    protected override void OnDispose()
    {//用于业务逻辑
        SafeObjectPool<QAction>.Instance.Recycle(this); //不会调用两次OnRecycled()
    }

    public void OnRecycled()
    {
        // Clears the callback, the timers and, through Reset, both flags, so the next Alloc starts
        // from zero.
        OnDelayFinish = null;
        DelayTime = 0;
        CurrentSeconds = 0;
        Reset();
    }

    public bool IsRecycled { get; set; }
}
/// <summary>
/// 动作序列
/// </summary>
public class QSequence : ActionKitAction
{
    /// <summary>
    /// The two lists are parallel: entry i of mIsChokedNodes says whether the sequence pauses after
    /// entry i of mExcutingNodes, so every add and remove touches both.
    /// </summary>
    protected List<bool> mIsChokedNodes = ListPool<bool>.Get();
    protected List<IAction> mExcutingNodes = ListPool<IAction>.Get();
    private bool mChoke;
    public int Count
    {
        get
        {
            return mExcutingNodes.Count;
        }
    }

    public QSequence() { }

    public QSequence(params IAction[] nodes)
    {
        foreach (var node in nodes)
        {
            mIsChokedNodes.Add(false);
            mExcutingNodes.Add(node);
        }
    }

    public QSequence Then(IAction appendedNode)
    {
        mIsChokedNodes.Add(false);
        mExcutingNodes.Add(appendedNode);
        return this;
    }

    public QSequence Then(Action onDelayFinish, float delayTime = 0f)
    {
        // A negative delay becomes 0, so the callback fires on the first execution.
        if (delayTime < 0f)
        {
            delayTime = 0f;
        }

        mIsChokedNodes.Add(false);
        mExcutingNodes.Add(QAction.Alloc(onDelayFinish, delayTime));
        return this;
    }

    /// <summary>
    /// Appends a node after which the sequence stops until Continue is called.
    /// </summary>
    public QSequence Wait(IAction appendedNode)
    {
        mIsChokedNodes.Add(true);
        mExcutingNodes.Add(appendedNode);
        return this;
    }

    public QSequence Wait(Action onDelayFinish, float delayTime = 0f)
    {
        if (delayTime < 0f)
        {
            delayTime = 0f;
        }

        mIsChokedNodes.Add(true);
        mExcutingNodes.Add(QAction.Alloc(onDelayFinish, delayTime));
        return this;
    }
    public QSequence WaitOrNot(bool isWait, IAction appendedNode)
    {
        if (!isWait) return this;
        mIsChokedNodes.Add(true);
        mExcutingNodes.Add(appendedNode);
        return this;
    }

    public QSequence WaitOrNot(bool isWait, Action onDelayFinish, float delayTime = 0f)
    {
        if (!isWait) return this;
        if (delayTime < 0f)
        {
            delayTime = 0f;
        }

        mIsChokedNodes.Add(true);
        mExcutingNodes.Add(QAction.Alloc(onDelayFinish, delayTime));
        return this;
    }

    public QSequence ThenOrNot(bool isThen, IAction appendedNode)
    {
        if (!isThen) return this;
        mIsChokedNodes.Add(false);
        mExcutingNodes.Add(appendedNode);
        return this;
    }

    public QSequence ThenOrNot(bool isThen, Action onDelayFinish, float delayTime = 0f)
    {
        if (!isThen) return this;
        if (delayTime < 0f)
        {
            delayTime = 0f;
        }

        mIsChokedNodes.Add(false);
        mExcutingNodes.Add(QAction.Alloc(onDelayFinish, delayTime));
        return this;
    }

    public void Play()
    {
        Director.Instance.PlaySequence(this);
    }
    protected override void OnExecute(float dt)
    {
        // An empty sequence skips to the end and reports finished on its first execution.
        if (Count > 0)
        {
            // A head disposed before finishing ends the whole sequence; Finished stays false, but
            // Execute still returns true because the sequence is now disposed.
            if (mExcutingNodes[0].Disposed && !mExcutingNodes[0].Finished)
            {   //意外被销毁, 安全退出
                Dispose();
                return;
            }
            // Keeps running heads while they finish, each with the full dt: Then(a, 0.5).Then(b,
            // 0.5) executed with dt 0.5 fires both a and b in one call. A finished Wait node sets
            // mChoke, which ends the loop.
            while (!mChoke && mExcutingNodes[0].Execute(dt))
            {
                mChoke = mIsChokedNodes[0];
                //Positive: 运行时Dispose
                mExcutingNodes[0].Dispose();
                mIsChokedNodes.RemoveAt(0);
                mExcutingNodes.RemoveAt(0);

                if (Count == 0)
                {
                    break;
                }
            }
        }
        // Stays false while a pause holds nodes back; true once the queue is empty, even when the
        // last node was a Wait.
        Finished = Count == 0;
    }

    protected override void OnDispose()
    {
        base.OnDispose();
        // Nodes still queued are disposed too; afterwards both lists are null, so the sequence
        // cannot be executed or extended again.
        if (mExcutingNodes != null)
        {
            if (Count > 0)
            {
                Debug.Log("[WARNING]: 未知错误: 序列未执行完毕");
                mExcutingNodes.ForEach(node =>
                {
                    node.Dispose();
                });
            }
            mExcutingNodes.Release2Pool();
            mExcutingNodes = null;
        }
        if (mIsChokedNodes != null)
        {
            mIsChokedNodes.Release2Pool();
            mIsChokedNodes = null;
        }
    }
    public override void Continue()
    {
        // Lifts the pause left by a finished Wait node; the remaining nodes run from the next
        // execution.
        mChoke = false;
    }

    public void DisposeWhenStateDestroyed(BaseState state)
    {
    }

    public void DisposeWhenMonoDestroyed(MonoBehaviour mono)
    {
    }
}
#endregion

#region 池扩展(不开源)

static class ListPool<T>
{
    static Stack<List<T>> mListStack = new Stack<List<T>>(8);
    public static List<T> Get()
    {
        // Release clears each list before stacking it, so a reused list starts empty; there is one
        // stack per element type.
        if (mListStack.Count == 0)
            return new List<T>(8);
        return mListStack.Pop();
    }
    public static void Release(List<T> toRelease)
    {
        toRelease.Clear();

        mListStack.Push(toRelease);
    }
}
#endregion
