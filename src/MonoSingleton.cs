// The game's base for component managers: one instance per type, found in the scene or created on a new GameObject.
using UnityEngine;

public class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T instance;

    /// <summary>
    /// The component already in the scene (a scene object or an instantiated prefab) if there is
    /// one, otherwise a new GameObject named after the type that keeps it across scene loads.
    /// OnInit runs once when the instance is first bound.
    /// </summary>
    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = Object.FindObjectOfType<T>();
                if (instance == null)
                {
                    GameObject go = new GameObject(typeof(T).Name);
                    Object.DontDestroyOnLoad(go);
                    instance = go.AddComponent<T>();
                }
                MonoSingleton<T> singleton = instance as MonoSingleton<T>;
                if (singleton != null)
                {
                    singleton.OnInit();
                }
            }
            return instance;
        }
    }

    protected virtual void OnInit()
    {
    }
}
