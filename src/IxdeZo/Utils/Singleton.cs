// The game's IxdeZo.Utils singleton base (StageShell, RoleManager, VisualSceneMgr, ...); it shares each type's one instance with the global Singleton<T>.
namespace IxdeZo.Utils
{
    public class Singleton<T> : global::Singleton<T> where T : class
    {
        /// <summary>
        /// The same object as global::Singleton&lt;T&gt;.Instance, so code that names either base
        /// reaches one manager. Declared here too because LocalDataManager looks it up on the
        /// direct base type.
        /// </summary>
        public new static T Instance
        {
            get { return global::Singleton<T>.Instance; }
        }
    }
}
