/*
 * Holds the Task objects of one step with index access; Recycle returns the array to
 * SafeObjectPool, and OnRecycled empties the list for reuse.
 */
using System.Collections.Generic;

/// <summary>
/// 同一步执行的任务组, 由SafeObjectPool回收复用
/// </summary>
class TaskArray : IPoolable
{
    private readonly List<Task> mTasks = new List<Task>();

    public int Count => mTasks.Count;

    public bool IsRecycled { get; set; }

    public void Add(Task task)
    {
        mTasks.Add(task);
    }

    public Task GetTask(int index)
    {
        return mTasks[index];
    }

    public void Recycle()
    {
        SafeObjectPool<TaskArray>.Instance.Recycle(this);
    }

    public void OnRecycled()
    {
        mTasks.Clear();
    }
}
