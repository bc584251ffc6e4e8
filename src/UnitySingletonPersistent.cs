using UnityEngine;

/// <summary>
/// A component kept across scenes, one instance of T at a time; a later copy destroys itself.
/// </summary>
public class UnitySingletonPersistent<T> : MonoBehaviour where T : Component
{
    public static T Instance { get; private set; }

    protected virtual void Awake()
    {
        if (Instance == null)
        {
            Instance = this as T;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }
}
