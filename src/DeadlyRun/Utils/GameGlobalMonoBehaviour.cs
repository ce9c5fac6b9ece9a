using UnityEngine;

namespace DeadlyRun.Utils
{
    /// <summary>
    /// Singleton that lives across scenes. The first live instance keeps the place; a later copy destroys its own
    /// object. A destroyed instance counts as absent.
    /// </summary>
    public abstract class GameGlobalMonoBehaviour<T> : MonoBehaviour, ISingleton where T : GameGlobalMonoBehaviour<T>
    {
        private static T instance;

        /// <summary>
        /// The live instance; before its Awake has run, the one found in the scene (null when there is none).
        /// </summary>
        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = FindObjectOfType<T>();
                }

                return instance;
            }
        }

        protected void Awake()
        {
            if (instance != null && instance != this)
            {
                Destroy(gameObject);
                return;
            }

            instance = (T)this;
            DontDestroyOnLoad(gameObject);
            AppController.RegisterSingleton(this);

            Init();
        }

        /// <summary>
        /// Runs once, when this instance takes the place.
        /// </summary>
        protected virtual void Init()
        {
        }

        public void RemoveInstanceReference()
        {
            instance = null;
        }
    }
}
