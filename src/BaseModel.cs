/*
 * Holds rows of type T keyed by integer ID, filled by a subclass's LoadData, and hands out copies
 * instead of the stored objects.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
/// <summary>
/// Model基类,实现了初始化单例基类的方法
/// </summary>
/// <typeparam name="T"></typeparam>
public abstract class BaseModel<T>
    where T : new()
{
    protected Dictionary<int, T> _Data = new Dictionary<int, T>();

    public abstract void LoadData();
    /// <summary>
    /// 得到玩家的数据
    /// </summary>
    /// <returns></returns>
    public T[] GetDataByPlayerId()
    {

        return null;
    }
    /// <summary>
    /// 根据索引Index返回相应的值,为防止外部手动修改数据,返回的是一个新的对象
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public T GetDataById(int index)
    {
        T t;
        if (_Data.TryGetValue(index, out t))
        {
            // Builds a fresh T and copies every public property by name from the stored row
            // through reflection; the copy is shallow, so reference-typed property values stay
            // shared with the stored row.
            T s = new T();
            Type sType = t.GetType();
            var ps = s.GetType().GetProperties();
            foreach (var p in ps)
            {
                var p1 = sType.GetProperty(p.Name);
                p.SetValue(s, p1.GetValue(t));
            }
            return s;
        }
        else
        {
            throw new NotImplementedException("GetDataById is undefined key:" + index + "   Type is " + typeof(T).Name);
        }
    }
}
