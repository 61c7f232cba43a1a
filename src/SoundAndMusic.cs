using UnityEngine;

/// <summary>
/// Has no behaviour of its own. isPersistant decides whether it survives scene loads.
/// </summary>
public class SoundAndMusic : Singleton<SoundAndMusic>
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
