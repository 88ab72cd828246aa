using UnityEngine;

/// <summary>
/// MonoBehaviour whose Instance is the first of its kind to wake; a later one destroys its own
/// object. Each scene holds its own, so Instance is the current scene's after a load.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : Singleton<T>
{
    public static T Instance { get; private set; }

    protected virtual void Awake()
    {
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }
        Instance = (T)this;
    }
}
