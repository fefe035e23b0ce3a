/*
 * Concrete director with DirectorID 1, whose static Instance returns
 * QMonoSingleton<Director>.Instance.
 */
using UnityEngine;


public class Director : QDirector,IMonoSingleton
{
    public override int DirectorID
    {
        get
        {
            return 1;
        }
    }

    public static Director Instance
    {
        get
        {
            return QMonoSingleton<Director>.Instance;
        }
    }

    public void OnSingletonInit()
    {

    }
}
