/*
 * Gives a global Schedule singleton whose one step lasts two fixed timesteps.
 */
using UnityEngine;

public class Schedule : QSchedule, IMonoSingleton
{
    public static Schedule Instance => QMonoSingleton<Schedule>.Instance;
    public void OnSingletonInit(){}
    public override float OneStepTransToSecond => Time.fixedDeltaTime * 2;
}
