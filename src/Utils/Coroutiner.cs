using System.Collections;
using UnityEngine;

namespace Utils
{
    /// <summary>
    /// Runs coroutines for code that is not a MonoBehaviour, on an object that lives across scenes. The object is
    /// made again when it has been destroyed.
    /// </summary>
    public static class Coroutiner
    {
        private sealed class Host : MonoBehaviour
        {
        }

        private static Host host;

        public static Coroutine StartGlobalCoroutine(IEnumerator routine)
        {
            if (host == null)
            {
                var hostObject = new GameObject("Coroutiner");
                Object.DontDestroyOnLoad(hostObject);
                host = hostObject.AddComponent<Host>();
            }

            return host.StartCoroutine(routine);
        }
    }
}
