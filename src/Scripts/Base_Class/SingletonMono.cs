/*
 * On first access to Instance, creates one component of type T on a new GameObject named after T
 * and keeps it across scene loads.
 */
using UnityEngine;


public class SingletonMono<T> : MonoBehaviour where T : MonoBehaviour
{
    //泛型
    private static T _instance;

    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                //创建挂在脚本的空物体
                GameObject obj = new GameObject(typeof(T).Name);

                //不随场景切换
                DontDestroyOnLoad(obj);

                //在空物体 添加 脚本
                _instance = obj.AddComponent<T>();
            }

            return _instance;
        }
    }

}
