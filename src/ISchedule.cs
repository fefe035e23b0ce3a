/// <summary>
/// 调度接口
/// </summary>
public interface ISchedule
{
    int Invoke(action pAction, float pDelay);
    void CancelInvoke(int pTaskID);
}
