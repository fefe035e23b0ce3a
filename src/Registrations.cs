using System;
/// <summary>
/// 事件注册类, 逻辑切换类型参数注册基类
/// </summary>
/// <typeparam name="T"></typeparam>
public class Registrations<T> : IRegistrations
{
    /// <summary>
    /// Starts as an empty handler, so OnEvent can be invoked before anything subscribes.
    /// </summary>
    public Action<T> OnEvent = (evt) => { };
}
