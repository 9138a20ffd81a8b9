/*
 * Holds one lazily made T in a static slot. DestroyInstance runs Dispose and empties the slot, so
 * the next GetInstance builds a new object and runs Init on it again.
 */
namespace Assets.Scripts.Common
{
    /// <summary>
    /// A plain class made once, on the first GetInstance(), and kept until DestroyInstance().
    /// </summary>
    public class Singleton<T> where T : Singleton<T>, new()
    {
        private static T s_instance;

        public static T instance
        {
            get { return GetInstance(); }
        }

        public static T GetInstance()
        {
            if (s_instance == null)
            {
                // Assigned before Init, so a GetInstance call made inside Init gets this object
                // and does not build a second one.
                s_instance = new T();
                s_instance.Init();
            }
            return s_instance;
        }

        public static bool HasInstance()
        {
            return s_instance != null;
        }

        public static void DestroyInstance()
        {
            if (s_instance != null)
            {
                s_instance.Dispose();
                s_instance = null;
            }
        }

        public virtual void Init()
        {
        }

        public virtual void Dispose()
        {
        }
    }
}
