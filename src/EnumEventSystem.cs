/*
 * Global registry mapping manager IDs to managers; Dispatch hands a message to the manager
 * registered under its DestManagerID by calling that manager's Send.
 */
using System.Collections.Generic;
public class EnumEventSystem
{
    //1.注册
    private readonly Dictionary<int, IManager> mRegisteredManagers = new Dictionary<int, IManager>();
    public static readonly EnumEventSystem Global = new EnumEventSystem();

    //2.分发
    public void Dispatch(QMsg tmpMsg)
    {
        // Scans the entries until a key matches; with no match the message is dropped without
        // error.
        foreach (var m in mRegisteredManagers)
        {
            if (m.Key == tmpMsg.DestManagerID)
            {
                m.Value.Send(tmpMsg);
                break;
            }
        }
    }
    //3.管理注册的manager
    public void RegisterManager(int mgrId, IManager manager)
    {
        // Registering an ID that already exists replaces the earlier manager.
        if (mRegisteredManagers.ContainsKey(mgrId))
        {
            mRegisteredManagers[mgrId] = manager;
        }
        else
        {
            mRegisteredManagers.Add(mgrId, manager);
        }
    }
    public void UnRegisterManager(int mgrId)
    {
        if (mRegisteredManagers.ContainsKey(mgrId))
        {
            mRegisteredManagers.Remove(mgrId);
        }
    }
}
