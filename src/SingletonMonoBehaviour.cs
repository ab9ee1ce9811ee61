using UnityEngine;

/// <summary>
/// One shared component per type: Instance finds it in the scene or creates a GameObject for it,
/// and keeps it across scene loads.
/// </summary>
public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T s_instance;

    public static T Instance
    {
        get
        {
            if (s_instance == null)
            {
                s_instance = FindObjectOfType<T>();
                if (s_instance == null)
                {
                    // Created inactive so that Awake, run on activation, already finds Instance set.
                    GameObject go = new GameObject(typeof(T).Name);
                    go.SetActive(false);
                    s_instance = go.AddComponent<T>();
                    DontDestroyOnLoad(go);
                    go.SetActive(true);
                }
                else
                {
                    DontDestroyOnLoad(s_instance.gameObject);
                }
            }
            return s_instance;
        }
    }

    public bool IsDebug
    {
        get { return AppSettings.Instance.IsDebug; }
    }

    public virtual void Init()
    {
    }
}
