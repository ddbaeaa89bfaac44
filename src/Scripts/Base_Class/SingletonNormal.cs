/*
 * Lazily creates one shared instance of class T with double-checked locking, so once set no lock
 * is taken and two threads cannot both create it.
 */
using System;

public class SingletonNormal<T> where T : class, new()
{
    private static T _instance;

    private static readonly object locker = new object();

    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                lock (locker)
                {
                    if (_instance == null)
                    {
                        _instance = (T)Activator.CreateInstance(typeof(T));
                    }
                }
            }

            return _instance;
        }
    }
}
