// Stand-in for Unity's UI, events and scene management (UnityEngine.UI, UnityEngine.Events,
// UnityEngine.SceneManagement): not the engine, only what LBNative, the demo scene and its example use.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> m_calls = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            m_calls.Add(call);
        }

        public void Invoke()
        {
            foreach (UnityAction call in m_calls.ToArray())
            {
                call();
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Button : MonoBehaviour
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Text : MonoBehaviour
    {
        public string text;
    }
}

namespace UnityEngine.SceneManagement
{
    // LBNative_Editor, _H5 and _IOS import this namespace and use none of it.
    public static class SceneManager
    {
    }
}
