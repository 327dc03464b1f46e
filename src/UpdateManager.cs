/*
 * Persistent hub that forwards Unity's Update, FixedUpdate and LateUpdate callbacks to C# events,
 * so plain objects can run per-frame code by subscribing. Instance builds one persistent component
 * on demand after destroying scene copies, and Awake keeps the first component while removing
 * duplicates. Each callback checks its event for subscribers before invoking it.
 */
using UnityEngine;

public class UpdateManager : MonoBehaviour
{
    private static UpdateManager instance = null;
    private static bool _applicationIsQuit = false;
    private static GameObject _container;
    private static object syncRoot = new object();
    public static UpdateManager Instance
    {
        get
        {
            if (instance == null && !_applicationIsQuit)
            {
                lock (syncRoot)
                {
                    if (instance == null)
                    {
                        UpdateManager[] ts = FindObjectsOfType<UpdateManager>();

                        if (ts != null)
                        {
                            for (int i = 0; i < ts.Length; i++)
                            {
                                Destroy(ts[i].gameObject);
                            }
                        }
                    }
                }

                _container = new GameObject(typeof(UpdateManager).Name);

                DontDestroyOnLoad(_container);

                instance = _container.AddComponent<UpdateManager>();
            }

            return instance;
        }
    }

    private void Awake()
    {
        UpdateManager thisGameObject = this.gameObject.GetComponent<UpdateManager>();
        if (thisGameObject == null)
        {
            thisGameObject = this.gameObject.AddComponent<UpdateManager>();
        }

        if (instance == null)
        {
            GameObject.DontDestroyOnLoad(this.gameObject);
            instance = thisGameObject;
        }

        if (instance != thisGameObject)
        {
            MonoBehaviour[] allMono = this.gameObject.GetComponents<MonoBehaviour>();
            // allMono counts this component too, so more than one means other scripts share the
            // object and only this component is removed.
            if (allMono.Length > 1)
            {
                Destroy(thisGameObject);
            }
            else
            {
                Destroy(this.gameObject);
            }
        }
    }

    private void OnDestroy()
    {
        // Once any UpdateManager is destroyed, this flag stays true, so Instance returns the stale
        // reference (which Unity compares equal to null) instead of building a new one.
        _applicationIsQuit = true;
    }

    /// <summary>
    /// Subscribers are held by this persistent object, so they stay reachable and keep being called
    /// until they unsubscribe.
    /// </summary>
    public event System.Action OnUpdate;
    private void Update()
    {
        if (OnUpdate != null)
        {
            // Handlers run in subscription order; if one throws, the rest are skipped for that
            // frame, because the multicast delegate is invoked directly.
            OnUpdate();
        }
    }

    public event System.Action OnFixedUpdate;
    /// <summary>
    /// Fires on each physics step, which may run zero or several times per rendered frame.
    /// </summary>
    private void FixedUpdate()
    {
        if (OnFixedUpdate != null)
        {
            OnFixedUpdate();
        }
    }

    public event System.Action OnLateUpdate;
    /// <summary>
    /// Runs after every Update of the frame, so subscribers here see state changed during Update.
    /// </summary>
    private void LateUpdate()
    {
        if (OnLateUpdate != null)
        {
            OnLateUpdate();
        }
    }
}
