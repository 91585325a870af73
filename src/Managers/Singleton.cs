/*
 * Gives each type T a single shared instance. The instance is created with T's parameterless
 * constructor when the static field is initialised, and Instance returns it.
 */
namespace ChalkboardParkour.Managers
{
    public abstract class Singleton<T> where T : new()
    {
        private static T _instance = new T();

        protected Singleton()
        {
        }

        public static T Instance
        {
            get { return _instance; }
        }
    }
}
