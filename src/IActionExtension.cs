/*
 * Coroutine that advances an IAction once per frame until it finishes, then disposes it and runs
 * an optional callback.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// IAction的扩展方法
/// </summary>
internal static class IActionExtension
{
    /// <summary>
    /// 执行序列动作
    /// </summary>
    public static IEnumerator Execute(this IAction sequence, System.Action pDelegate = null)
    {
        // Each resume steps the action by the frame's deltaTime; Execute returning true ends the
        // loop.
        while (!sequence.Execute(Time.deltaTime))
        {
            yield return null;
        }

        sequence.Dispose();

        if (pDelegate != null) pDelegate();
    }
}
