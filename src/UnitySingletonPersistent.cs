/*
 * Base for scene-persistent singletons: Instance finds an existing component or creates a hidden
 * one, and Awake keeps the first instance and destroys later duplicate objects.
 */
using UnityEngine;

public class UnitySingletonPersistent<T> : MonoBehaviour where T : Component
{
    private static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType(typeof(T)) as T;
                if (instance == null)
                {
                    GameObject go = new GameObject();
                    go.hideFlags = HideFlags.HideAndDontSave;
                    instance = (T)go.AddComponent(typeof(T));
                }
            }

            return instance;
        }
    }
    public virtual void Awake()
    {
        DontDestroyOnLoad(this.gameObject);

        if (instance == null)
        {
            instance = this as T;
        }
        else if (instance != this)
        {
            // Duplicates are marked persistent first, then destroyed along with their whole
            // GameObject.
            Destroy(gameObject);
        }
    }
}
