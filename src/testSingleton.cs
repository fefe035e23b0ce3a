/*
 * Shows the two singleton patterns: A is a MonoBehaviour resolved through QMonoSingleton, B is a
 * plain class resolved through QSingleton, which locks during creation.
 */
using UnityEngine;
/*
 * 使用泛型单例继承MonoBehaviour
 * 使用IMonoSingleton接口
 * 添加OnSingletonInit函数
 * 添加静态变量Instance ，返回泛型单例Instance
 * 初始化代码添加到OnSingletonInit中
 *  
 */ 
public class A : MonoBehaviour, IMonoSingleton
{
    public static A Instance
    {

        get
        {
            // Throws unless an A component is present in the scene while playing.
            return QMonoSingleton<A>.Instance;

        }

    }

    public void OnSingletonInit()
    {

    }

}
/*
 *  
 * 普通单例类继承ISingleton接口
 * 添加OnSingletonInit函数
 * 添加静态变量Instance ，返回泛型单例Instance
 * 初始化代码添加到OnSingletonInit中
 */ 
public class B : ISingleton
{

    public static B Instance
    {

        get
        {

            return QSingleton<B>.Instance;

        }

    }

    /// <summary>
    /// Setup code for B goes here.
    /// </summary>
    public void OnSingletonInit()
    {

    }

}
