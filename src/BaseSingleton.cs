/*
 * Gives each MonoBehaviour subclass T one shared instance that survives scene loads. The instance
 * is found in the scene or created on first access to Instance. Awake destroys later duplicates.
 * When the live instance is destroyed, OnDestroy marks the type as destroyed, and from then on
 * Instance returns null instead of creating a new object. Subclasses put their setup in
 * Initialize.
 */
using UnityEngine;

public abstract class BaseSingleton<T> : MonoBehaviour where T : BaseSingleton<T>
{
    protected static T _instance;

    private static bool _destroyed = false;

    public static bool HasInstance
    {
        get { return _instance != null; } 
    }
    public static bool Destroyed
    {
        get { return _destroyed; }
    }

    public static T Instance
    {
        get
        {
            if (_destroyed)
                return null;

            // Looks for an existing T before creating a new GameObject named after the type, so a
            // T placed in the scene is reused.
            if (_instance == null)
            {
                _instance = FindObjectOfType<T>();
                if (_instance == null)
                {
                    _instance = new GameObject() { name = typeof(T).ToString() }.AddComponent<T>();
                }
                _destroyed = false;
            }

            return _instance;
        }
        private set { _instance = value; }
    }

    protected virtual void Awake()
    {
        // Reading Instance here can locate this very object through FindObjectOfType; it then
        // equals this, and setup continues.
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }

        DontDestroyOnLoad(gameObject);
        Instance = this as T;
        Initialize();
    }

    private void OnDestroy()
    {
        // A second instance that destroys itself in Awake leaves the live one in place.
        if (_instance != this)
        {
            return;
        }
        _destroyed = true;
        _instance = default(T);
    }
    protected virtual void Initialize()
    {
    }
}
