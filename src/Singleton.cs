using UnityEngine;

/// <summary>
/// Base of the game's managers: Instance finds or makes the one object that holds T, and keeps it
/// across scene loads.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T mInstance;

    public static T Instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = FindObjectOfType<T>();
                if (mInstance == null)
                {
                    GameObject singleton = new GameObject(typeof(T).Name);
                    mInstance = singleton.AddComponent<T>();
                    DontDestroyOnLoad(singleton);
                }
            }
            return mInstance;
        }
    }
}
