/*
 * On Awake, adds to the object named "Main Camera" one component per public field type declared on
 * the concrete subclass; only the field types matter, never their values.
 */
using System;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Mono继承基类,提供自动添加单例的功能
/// </summary>
public abstract class BaseIniter : MonoBehaviour
{
    public void Awake()
    {
        Init();
    }
    private void Init()
    {
        GameObject mMainCamera = GameObject.Find("Main Camera");
        if (mMainCamera == null)
            throw new Exception("[WARNING]: 场景中没有摄像机");
        var fds = GetType().GetFields();
        if (fds.Length == 0)
            throw new Exception("[WARNING]: 没有任何单例被自动初始化, 请检查该场景对应的初始化器");
        foreach (var fd in fds)
        {
            // Checks by type name, so an existing component whose class has that name is kept and
            // nothing is added.
            if (mMainCamera.GetComponent(fd.FieldType.Name) == null)
                mMainCamera.AddComponent(fd.FieldType);
        }
    }
}
