using UnityEngine;

namespace TORVILOR
{
    /// <summary>
    /// The game's application object, which the game subclasses; AppInstance is the running one
    /// </summary>
    public class WJApplication : MonoBehaviour
    {
        public enum MoreGameEvent
        {
            Show,
            Close,
            Selected
        }

        public static WJApplication AppInstance;

        protected virtual void Awake()
        {
            AppInstance = this;
        }

        public virtual void OnMoreGameEvent(MoreGameEvent moreGameEvent)
        {
        }
    }
}
