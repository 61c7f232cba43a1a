/*
 * Generic base that gives each subclass T a static instance, set in Awake. A persistent copy keeps
 * the first instance across scene loads and destroys the objects of later duplicates.
 */
using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : Singleton<T>
{
    public static T instance;
    public bool isPersistant;

    public virtual void Awake()
    {
        if (isPersistant)
        {
            if (!instance)
            {
                instance = this as T;
            }
            else
            {
                Destroy(this.gameObject);
            }

            DontDestroyOnLoad(this.gameObject);
        }
        else
        {
            instance = this as T;
        }

    }
}
