using UnityEngine;

/// <summary>
/// Subclasses that override Awake must call base.Awake, or instance is never set.
/// </summary>
public class Singleton<Instance> : MonoBehaviour where Instance : Singleton<Instance>
{
    public static Instance instance;
    public bool isPersistant;

    public virtual void Awake()
    {
        // A persistent singleton keeps the first instance across scene loads and destroys later
        // copies. A non-persistent one takes whichever instance ran Awake last.
        if (isPersistant)
        {
            if (!instance)
            {
                instance = this as Instance;
            }
            else
            {
                Destroy(this.gameObject);
            }

            DontDestroyOnLoad(this.gameObject);
        }
        else
        {
            instance = this as Instance;
        }

    }
}
