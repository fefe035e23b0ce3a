using System;

namespace QFramework
{
    public static class DelegateExtension
    {
        /// <summary>
        /// 优雅调用 Func
        /// </summary>
        /// <param name="selfFunc"></param>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public static T InvokeGracefully<T>(this Func<T> selfFunc)
        {
            // A null Func returns default(T), such as 0 or null, so the result cannot tell a
            // missing delegate from one that returns that value.
            return null == selfFunc ? default : selfFunc.Invoke();
        }

        /// <summary>
        /// 优雅调用 Action
        /// </summary>
        /// <param name="selfAction"></param>
        /// <returns></returns>
        public static bool InvokeGracefully(this Action selfAction)
        {
            // Returns false only when the delegate is null. Any exception from the call still
            // reaches the caller.
            if (null == selfAction) return false;
            selfAction.Invoke();
            return true;
        }

        /// <summary>
        /// 优雅调用 Action<T> 
        /// </summary>
        /// <param name="selfAction"></param>
        /// <param name="t"></param>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public static bool InvokeGracefully<T>(this Action<T> selfAction, T t)
        {
            if (null == selfAction) return false;
            selfAction.Invoke(t);
            return true;
        }

        public static bool InvokeGracefully<T, K>(this Action<T, K> selfAction, T t, K k)
        {
            // Same rule for two arguments: false only when the delegate is null.
            if (null == selfAction) return false;
            selfAction.Invoke(t, k);
            return true;
        }

        /// <summary>
        /// 优雅调用
        /// </summary>
        /// <param name="selfAction"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        public static bool InvokeGracefully(this Delegate selfAction, params object[] args)
        {
            if (null == selfAction) return false;
            // DynamicInvoke needs args to match the parameter count and types. An exception thrown
            // inside the target arrives wrapped in TargetInvocationException.
            selfAction.DynamicInvoke(args);
            return true;
        }
    }
}
