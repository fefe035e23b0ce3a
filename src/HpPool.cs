/*
 * Scene singleton pool of Hp damage numbers. Get reuses a queued instance or instantiates the
 * prefab; Put reparents the instance under the pool, resets it and queues it for reuse.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 伤害值动画组件对象池
/// </summary>
public class HpPool : MonoBehaviour, IMonoSingleton
{
    public static HpPool Instance
    {
        get
        {
            return QMonoSingleton<HpPool>.Instance;
        }
    }

    public GameObject hpPfb;    //HP组件的Prefab

    private Queue<Hp> hpPool = new Queue<Hp>(); //HP组件的对象池

    public void OnSingletonInit()
    {

    }

    public Hp Get()         //获取HP组件
    {
        if(hpPool.Count > 0)    //如果有可用的 拿出来用
        {
            return hpPool.Dequeue();
        }
        else                    //如果没有 实例化 返回
        {
            // A new instance is neither parented nor activated here; InitHp does both.
            return Instantiate(hpPfb).GetComponent<Hp>();
        }
    }

    public void Put(Hp hp)  //放回HP对象
    {
        // Reparenting under the pool keeps returned numbers off the UI they were shown on.
        hp.transform.SetParent(transform);
        hp.ResetHp();       //重设HP对象
        hpPool.Enqueue(hp); //重新放回池里
    }
    
}
