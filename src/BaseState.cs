/*
 * State object driven by QGameFSM: a state records which event types it handles and requests its
 * own successor, and the FSM checks that request each frame. A transfer stores the next state's
 * type, an optional argument array and a pending flag; the FSM then constructs the next state,
 * starts it with this Data and calls Destroy on this one. While a transfer is pending, the FSM's
 * Excute delivers no events to this state.
 */
using System;
using System.Collections.Generic;
/// <summary>
/// 状态基类, 提供了状态转移等操作
/// </summary>
public abstract class BaseState
{
    public Dictionary<Type, IRegistrations> ActionAdapter
    {
        get
        {
            return _ActionAdapter;
        }
    }

    public object[] Data
    {
        get
        {
            return _Data;
        }
    }

    public Type NextState
    {
        get
        {
            return _NextState;
        }
    }

    public bool IsWaitToTransfer
    {
        get
        {
            return _IsWaitToTransfer;
        }
    }

    public BaseView View
    {
        get
        {
            return _View;
        }
        set
        {
            _View = value;
        }
    }

    private Dictionary<Type, IRegistrations> _ActionAdapter = new Dictionary<Type, IRegistrations>();
    private object[] _Data;
    private Type _NextState;
    private bool _IsWaitToTransfer = false;
    private BaseView _View;

    public virtual void Update(float delta) { }

    public virtual void Start(object[] param = null) { }


    /// <summary>
    /// 析构函数,做基类析构操作
    /// </summary>
    public virtual void OnDestroy() { }

    /// <summary>
    /// 基类的析构函数,做收尾操作
    /// </summary>
    public void Destroy()
    {
        // Runs the subclass hook first, while bindings and Data are still set, then resets
        // everything so no transfer stays pending.
        OnDestroy();
        _ActionAdapter.Clear();
        _Data = null;
        _NextState = null;
        _IsWaitToTransfer = false;
    }


    /// <summary>
    /// 状态转移操作,强制转移将失效
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <returns></returns>
    protected bool TransferTo<T>() where T : BaseState
    {
        // First request wins: once a transfer is pending, later calls return false and leave the
        // target and data unchanged, whereas TransferToOverride replaces the target regardless.
        if (_IsWaitToTransfer == false)
        {
            _NextState = typeof(T);
            _IsWaitToTransfer = true;
            return true;
        }
        return false;
    }
    protected bool TransferTo<T>(params object[] param) where T : BaseState
    {
        if (_IsWaitToTransfer == false)
        {
            _NextState = typeof(T);
            _IsWaitToTransfer = true;
            _Data = param;
            return true;
        }
        return false;
    }
    //强制转移
    protected void TransferToOverride<T>() where T : BaseState
    {
        _NextState = typeof(T);
        _IsWaitToTransfer = true;
    }
    protected void TransferToOverride<T>(params object[] param) where T : BaseState
    {
        _NextState = typeof(T);
        _IsWaitToTransfer = true;
        _Data = param;
    }

    //延时转移
    protected void TransferToDelay<T>(float pDelay) where T : BaseState
    {
        throw new Exception("此方法暂无定义");
    }
    protected void TransferToDelay<T>(float pDelay, params object[] param) where T : BaseState
    {
        throw new Exception("此方法暂无定义");
    }
    /// <summary>
    /// 绑定响应函数,如果已经绑定了该类型,则会绑定失败
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="onEvent"></param>
    /// <returns></returns>
    protected bool Bind<T>(Action<T> onEvent)
    {
        Type mDefaultType = typeof(T);
        // One handler per event type: a second Bind for the same T returns false and keeps the
        // first. Excute looks handlers up by exactly the T it is called with, so the binding's T
        // must match that type.
        if (_ActionAdapter.ContainsKey(mDefaultType))
            return false;
        IRegistrations registration = new Registrations<T>();
        ((Registrations<T>)registration).OnEvent += onEvent;
        _ActionAdapter.Add(mDefaultType, registration);
        return true;
    }


}
