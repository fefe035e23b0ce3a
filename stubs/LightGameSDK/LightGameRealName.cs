// Stand-in for the LightGame SDK's real-name (identity check) component (namespace
// LightGameSDK.Service; the SDK is not served here): the five events exist so the game can listen
// to them, but nothing ever fires them, since no identity is verified here.
using UnityEngine;
using UnityEngine.Events;

namespace LightGameSDK.Service
{
    public class LightGameRealName : MonoBehaviour
    {
        public UnityEvent onAntiAddictionCallback = new UnityEvent();
        public UnityEvent<bool, LGRealNameRewardInfo> onRealNameSuccess = new UnityEvent<bool, LGRealNameRewardInfo>();
        public UnityEvent<int, string> onRealNameFail = new UnityEvent<int, string>();
        public UnityEvent<bool, bool> onCheckDeviceRealNameSuccess = new UnityEvent<bool, bool>();
        public UnityEvent<int, string> onCheckDeviceRealNameFail = new UnityEvent<int, string>();
    }

    /// <summary>The reward handed with a real-name success (never made here).</summary>
    public class LGRealNameRewardInfo
    {
    }
}
