using UnityEngine;

namespace Utils
{
    /// <summary>
    /// Singleton of one scene: Instance is the live component of type T, set on Awake or found on first use.
    /// </summary>
    public abstract class SingletonMonoBehaviour<T> : MonoBehaviour where T : SingletonMonoBehaviour<T>
    {
        private static T instance;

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

        protected virtual void Awake()
        {
            instance = (T)this;
        }
    }
}
