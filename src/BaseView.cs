/*
 * UI base that, on Awake, indexes the transforms under the main camera by name and then runs Init;
 * Start runs OnShow. GetNode reads that index and, for an unknown name, logs an error and returns
 * null.
 */
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// UI界面基类，实现了基类的初始化方法和获取节点方法
/// </summary>
public abstract class BaseView : MonoBehaviour
{
    private Dictionary<string, Transform> allNode = new Dictionary<string, Transform>();

    protected virtual void Awake()
    {
        InitNode(Camera.main.transform);
        Init();
    }
    protected virtual void Start()
    {
        OnShow();
    }
    protected abstract void Init();
    protected abstract void OnShow();
    public Transform GetNode(string name)
    {
        if (allNode.ContainsKey(name))
            return allNode[name];
        Debug.LogError("Node is undefined by name: " + name);
        return null;
    }
    /// <summary>
    /// 关闭自己
    /// </summary>
    protected void CloseView()
    {

    }

    /// <summary>
    /// 传入根节点得到所有节点
    /// </summary>
    /// <param name="trans"></param>
    private void InitNode(Transform trans)
    {
        // Depth-first: each child's subtree is indexed before the child itself, and the first
        // transform seen with a name keeps it, so later duplicates are ignored. The starting
        // transform is added only when it has no children.
        int childCount = trans.childCount;
        if (childCount > 0)
        {
            for (int i = 0; i < childCount ; i++)
            {
                InitNode(trans.GetChild(i));
                if (!allNode.ContainsKey(trans.GetChild(i).name))
                    allNode.Add(trans.GetChild(i).name, trans.GetChild(i));
            }
        }
        else
        {
            if (!allNode.ContainsKey(trans.name))
                allNode.Add(trans.name, trans);
        }
    }
}
