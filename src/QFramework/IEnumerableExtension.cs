using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Linq;
using System.Runtime;

namespace QFramework
{
    /// <summary>
    /// IEnumerable 扩展
    /// </summary>
    public static class IEnumerableExtension
    {
        /// <summary>
        /// 优雅的遍历，数组的ForEach没有检查无效参数
        /// </summary>
        /// <param name="selfArray"></param>
        /// <param name="action"></param>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public static T[] ForEach<T>(this T[] selfArray, Action<T> action)
        {
            // Array.ForEach throws ArgumentNullException when the array or the action is null. The
            // same array is returned for chaining.
            Array.ForEach(selfArray, action);
            return selfArray;
        }

        /// <summary>
        /// 优雅的遍历，IEnumerable 扩展
        /// </summary>
        /// <param name="selfArray"></param>
        /// <param name="action"></param>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public static IEnumerable<T> ForEach<T>(this IEnumerable<T> selfArray, Action<T> action)
        {
            // A null action throws ArgumentException. Returning the same sequence means a lazy
            // source runs again if the caller enumerates the result.
            if (null == action) throw new ArgumentException();
            foreach (var item in selfArray)
            {
                action.Invoke(item);
            }

            return selfArray;
        }


        /// <summary>
        /// 从后往前遍历
        /// </summary>
        /// <param name="selfList"></param>
        /// <param name="action"></param>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public static List<T> ForEachReverse<T>(this List<T> selfList, Action<T> action)
        {
            if (null == action) throw new ArgumentException();
            // Goes from the back, so the action can remove the current element without skipping
            // the ones still to visit.
            for (var i = selfList.Count - 1; i >= 0; i--)
            {
                action.Invoke(selfList[i]);
            }

            return selfList;
        }

        /// <summary>
        /// 从后往前遍历
        /// </summary>
        /// <param name="selfList"></param>
        /// <param name="action"></param>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public static List<T> ForEachReverse<T>(this List<T> selfList, Action<T, int> action)
        {
            if (null == action) throw new ArgumentException();
            for (var i = selfList.Count - 1; i >= 0; i--)
            {
                // The index passed is the element's position in the list, counting from the end
                // down to 0.
                action.Invoke(selfList[i], i);
            }

            return selfList;
        }


        /// <summary>
        /// 遍历所有
        /// </summary>
        /// <param name="list"></param>
        /// <param name="action"></param>
        /// <typeparam name="T"></typeparam>
        public static void ForEach<T>(this List<T> list, Action<int, T> action)
        {
            // The index comes first here, and an empty list never calls the action.
            for (var i = 0; i < list.Count; i++)
            {
                action.Invoke(i, list[i]);
            }
        }


        /// <summary>
        /// 功能类似 python 的 update
        /// </summary>
        /// <param name="dictionary"></param>
        /// <param name="dictionaries"></param>
        /// <typeparam name="TKey"></typeparam>
        /// <typeparam name="TValue"></typeparam>
        /// <returns></returns>
        public static Dictionary<TKey, TValue> Merge<TKey, TValue>(this Dictionary<TKey, TValue> dictionary,
            params Dictionary<TKey, TValue>[] dictionaries)
        {
            // Union compares whole key-value pairs, so equal pairs merge, but the same key with
            // different values makes ToDictionary throw. For example, {1:"a"} merged with {1:"a"}
            // gives {1:"a"}, while {1:"a"} merged with {1:"b"} throws. With no dictionaries
            // passed, the original instance is returned. Otherwise a new dictionary is returned.
            return dictionaries.Aggregate(dictionary, (current, dict) =>
                current.Union(dict).ToDictionary(kv => kv.Key, kv => kv.Value));
        }

        /// <summary>
        /// 遍历字典
        /// </summary>
        /// <param name="dict"></param>
        /// <param name="action"></param>
        public static void ForEach<K, V>(this Dictionary<K, V> dict, Action<K, V> action)
        {
            // The action must not add or remove keys, or MoveNext throws
            // InvalidOperationException.
            var enumerator = dict.GetEnumerator();
            while (enumerator.MoveNext())
            {
                var item = enumerator.Current;
                action.Invoke(item.Key, item.Value);
            }

            enumerator.Dispose();
        }
        
        
        /// <summary>
        /// 添加多个
        /// </summary>
        /// <param name="dict"></param>
        /// <param name="addInDict"> 添加数据来源 </param>
        /// <param name="isOverride"> 遇到相同键默认不覆盖 </param>
        /// <typeparam name="K"></typeparam>
        /// <typeparam name="V"></typeparam>
        public static void AddRange<K, V>(this Dictionary<K, V> dict, Dictionary<K, V> addInDict,
            bool isOverride = false)
        {
            var enumerator = addInDict.GetEnumerator();
            while (enumerator.MoveNext())
            {
                var item = enumerator.Current;
                // An existing key keeps its value unless isOverride is true. Keys not yet present
                // are always added.
                if (dict.ContainsKey(item.Key))
                {
                    if (isOverride)
                        dict[item.Key] = item.Value;
                    continue;
                }

                dict.Add(item.Key, item.Value);
            }

            enumerator.Dispose();
        }
    }
}
