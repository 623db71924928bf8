using UnityEngine;

namespace Ez.Ads
{
    /// <summary>
    /// Base for a component that stands once in the scene. Instance is the T found there, first
    /// placed first; the subclass itself destroys later copies.
    /// </summary>
    public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        public static T Instance
        {
            get
            {
                return FindObjectOfType<T>();
            }
        }
    }
}
