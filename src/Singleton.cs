using UnityEngine;

/// <summary>
/// Instance is the scene's T, or a T on a new GameObject kept across scenes when the scene has none.
/// A second T is left alone (the four setting toggles are each a UserSettingsManager).
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<T>();
                if (instance == null)
                {
                    GameObject holder = new GameObject(typeof(T).Name);
                    instance = holder.AddComponent<T>();
                    DontDestroyOnLoad(holder);
                }
            }
            return instance;
        }
    }
}
