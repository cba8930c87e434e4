using UnityEngine;

namespace TORVILOR
{
    /// <summary>
    /// The _LBLibraryUnity_ object's receiver: the native side's UnitySendMessage reaches Native_Callback here
    /// </summary>
    public class LBNativeCallUnityMessageHandler : MonoBehaviour
    {
        public void Native_Callback(string param)
        {
            LBNative.Instance.Native_Callback(param);
        }
    }
}
