/*
 * Drives BaseState objects: Start creates the DefaultState through its public parameterless
 * constructor, and Update carries out any transfer the current state requested before updating it.
 * Excute delivers an event object to the current state's handler bound for exactly T.
 */
using System;
using System.Reflection;
using UnityEngine;
/// <summary>
/// 游戏模式类,proj.csproj必须实现该类并提供给mono
/// </summary>
public abstract class QGameFSM : MonoBehaviour
{
    protected abstract Type DefaultState { get; }
    protected abstract BaseView DefaultView { get; }
    private BaseState _LastState;
    private BaseState _NowState;

    /// <summary>
    /// 继承之后请使用此方法
    /// </summary>
    protected virtual void OnStart() { }
    /// <summary>
    /// 继承之后请使用此方法
    /// </summary>
    protected virtual void OnUpdate() { }

    /// <summary>
    /// 基类Start
    /// </summary>
    public void Start()
    {
        // The default type must be set and derive from BaseState, otherwise startup throws before
        // OnStart runs.
        if (DefaultState != null && typeof(BaseState).IsAssignableFrom(DefaultState))
        {
            InitState();
        }
        else
        {
            throw new Exception("初始状态缺失或不继承BaseState");
        }

        OnStart();  //提供给子类的虚函数
    }
    /// <summary>
    /// 基类Update,处理好了状态转移
    /// </summary>
    public void Update()
    {
        // The new state is started with the old state's Data before the old one is destroyed,
        // because Destroy clears Data; the new state then also gets its Update in this same frame.
        if (_NowState.NextState != null)
        {
            _NowState = StateTransfer();
            _NowState.View = DefaultView;
            _NowState.Start(_LastState.Data);
            _LastState.Destroy();
        }
        OnUpdate();
        _NowState.Update(Time.deltaTime);
    }
    public bool Excute<T>(T e = null) where T : class
    {
        Type eventType = typeof(T);
        IRegistrations registrations;
        // Events are refused while a transfer is pending; returns false when no handler for T is
        // bound, so callers can tell whether the event was handled.
        if (_NowState.IsWaitToTransfer == false && _NowState.ActionAdapter.TryGetValue(eventType, out registrations))
        {
            (registrations as Registrations<T>).OnEvent(e);
            return true;
        }
        return false;
    }

    private BaseState StateTransfer()
    {
        Type targetType = _NowState.NextState;
        _LastState = _NowState;
        var constructor = Array.Find(targetType.GetConstructors(BindingFlags.Public | BindingFlags.Instance), c => c.GetParameters().Length == 0);
        if (constructor == null)
            throw new Exception("Public Constructor() not found!");
        return constructor.Invoke(null) as BaseState;
    }
    private void InitState()
    {
        var constructor = Array.Find(DefaultState.GetConstructors(BindingFlags.Public | BindingFlags.Instance), c => c.GetParameters().Length == 0);
        if (constructor == null)
            throw new Exception("Public Constructor() not found!");
        _NowState = constructor.Invoke(null) as BaseState;
        _NowState.View = DefaultView;
        _NowState.Start(null);
    }
}
