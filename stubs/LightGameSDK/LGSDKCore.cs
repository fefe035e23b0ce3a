// Stand-in for the LightGame sign-in/analytics SDK's core (ByteDance.Union and the global
// LGSDKCore; the SDK and its native side are not served here): Init always reports failure, the
// AB-config listener is only stored (no native side ever calls it), GetAbConfig gives back the
// default it is handed, and Log.D writes through Debug.Log.
using System;
using ByteDance.Union;

namespace ByteDance.Union
{
    /// <summary>One T per program, made on the first use of Instance.</summary>
    public abstract class Singeton<T> where T : new()
    {
        private static T s_Instance;

        public static T Instance
        {
            get
            {
                if (s_Instance == null) s_Instance = new T();
                return s_Instance;
            }
        }
    }

    public static class Log
    {
        public static void D(string message)
        {
            UnityEngine.Debug.Log(message);
        }
    }

    public class LGAppLogService
    {
        private Action<bool, string> m_AbConfigListener;

        /// <summary>Stores the listener; with no native SDK nothing ever calls it.</summary>
        public void Android_registerAbConfigGetListener(Action<bool, string> listener)
        {
            m_AbConfigListener = listener;
        }

        /// <summary>No AB config is ever fetched here: gives back the default.</summary>
        public string GetAbConfig(string key, string defaultValue)
        {
            return defaultValue;
        }
    }

    public class LGInitSuccessInfo
    {
        public string DeviceID { get; set; }
        public string InstallID { get; set; }
        public string SsID { get; set; }
        public string UserUniqueID { get; set; }
    }
}

/// <summary>
/// The SDK entry point. Global namespace because ByteDance.Union.LGSDKCore is a namespace.
/// </summary>
public static class LGSDKCore
{
    private const string NoNativeSdkMessage = "LightGameSDK stand-in: there is no native SDK here";

    public static LGAppLogService AppLogService => Singeton<LGAppLogService>.Instance;

    /// <summary>Always fails at once through fail(-1, message): there is no native SDK here.</summary>
    public static void Init(Action<LGInitSuccessInfo> success, Action<int, string> fail)
    {
        fail?.Invoke(-1, NoNativeSdkMessage);
    }
}
