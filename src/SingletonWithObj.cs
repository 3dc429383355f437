/*
 * Gives a type one lazily created instance that survives scene loads.
 */
using UnityEngine;

public class SingletonWithObj<T> : MonoBehaviour where T:class
{
    private static T instance;
    public static T Instance()
    {
        // The first call creates an object named after T and adds T to it; later calls return that
        // same component.
        if (instance==null)
        {
            GameObject go = new GameObject(typeof(T).ToString());
            //这样Mread只有这个管理器可以隔断场景获取
            DontDestroyOnLoad(go);
            instance = go.AddComponent(typeof(T))as T;
        }
        return instance;
    }
}
