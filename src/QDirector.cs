/*
 * Plays one IAction sequence at a time as a coroutine; the completion callback passed to Execute
 * clears the slot, and starting another sequence while one runs throws.
 */
using System;
using UnityEngine;

/// <summary>
/// 导演类基类, 提供动作序列播放与暂停控制
/// </summary>
public abstract class QDirector : MonoBehaviour
{
    public abstract int DirectorID { get; }
    private IAction _NowSequence;

    public void PlaySequence(IAction sequence)
    {
        if (_NowSequence == null)
        {
            _NowSequence = sequence;
            StartCoroutine(sequence.Execute(()=> { _NowSequence = null; })); //！！！！！协程播放结束后调用Action
        }
        else
        {
            throw new Exception("当前版本禁止多个Sequence同时启动"); 
        }
    }

    public void ContinueSequence(int ID)
    {
        if (_NowSequence != null)
            _NowSequence.Continue();
    }
}
