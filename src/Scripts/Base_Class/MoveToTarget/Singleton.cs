/*
 * Lazily supplies one component of type T: Instance searches the scene, else creates a new
 * GameObject holding T, but in the editor outside play mode destroys it and returns null.
 * RemoveInstance clears it so the next access repeats the search.
 */
using UnityEngine;

/// <summary>
/// 单例基类
/// </summary>
/// <typeparam name="T"></typeparam>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    //私有静态引用
    private static T instance;

    public static T Instance
    {
        get
        {
            //如果实例为空，自动出实例
            if (instance == null)
            {
                instance = (T)FindObjectOfType(typeof(T));
            }
            //如果没有这样的实例，自动创建一个实例
            if (instance == null)
            {
                GameObject obj = new GameObject(typeof(T).ToString());
                instance = obj.AddComponent<T>();
            }
            //如果处于编辑器模式，单例要销毁
            if (Application.isEditor && !Application.isPlaying)
            {
                DestroyImmediate(instance);
                instance = null;
            }
            return instance;
        }
    }

    protected void RemoveInstance()
    {
        Destroy(instance);
        instance = null;
    }

    /// <summary>
    /// Checks only the cached reference, never searching or creating; assignments are ignored.
    /// </summary>
    public static bool exists
    {
        get { return (instance != null); }
        set { }
    }

}
