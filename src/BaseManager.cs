/*
 * Base for managers that route messages: Start calls Init and OnDestroy calls End, and Send either
 * handles a message here or passes it to the global EnumEventSystem for the manager registered
 * under the destination ID.
 */
using UnityEngine;

/// <summary>
/// 业务管理器基类, 利用EnumEventSystem实现的消息分发机制
/// </summary>
public abstract class BaseManager : MonoBehaviour, IManager
{
    /// <summary>
    /// 表示该管理器的ID, 试图实现唯一ID
    /// </summary>
    public abstract int ID { get; }
    private void Start()
    {
        Init();
    }

    private void OnDestroy()
    {
        End();
    }

    /// <summary>
    /// 在Start时调用的初始化函数
    /// </summary>
    public abstract void Init();

    /// <summary>
    /// 在OnDestroy时调用的清除函数
    /// </summary>
    public abstract void End();

    protected virtual void Register() { }
    protected virtual void UnRegister() { }

    protected virtual void ProcessMsg(int eventId, QMsg msg) { }

    public void Send(QMsg msg)
    {
        // A message whose DestManagerID equals this manager's ID runs Process here; any other goes
        // to the global dispatcher.
        if(msg.DestManagerID == ID)
            Process(msg.EventID, msg);
        else
            EnumEventSystem.Global.Dispatch(msg);
    }
    public void Process(int msgId, QMsg msg)
    {
        ProcessMsg(msgId, msg);
        // Set only after ProcessMsg returns, so a handler that throws leaves Processed false.
        msg.Processed = true;
    }


}
