/*
 * Receives results from the native LGSDK layer as JSON strings and turns them into typed calls on
 * the LGSDKAPI singleton. Instance() finds or creates the single listener object, and Awake marks
 * it to survive scene loads so later callbacks still have a receiver. Most callbacks parse the
 * payload with JsonExtension, read a fixed set of keys into locals and pass them, in order, to one
 * LGSDKAPI delegate method. The push-switch and account-system callbacks instead pack their keys
 * into an info object first. Key names must match what the native side writes, and they differ
 * between callbacks (errCode versus localErrCode).
 */
using System;
using ByteDance.Union.LGSDKCore;
using LitJson;
using UnityEngine;

/// <summary>
/// Monobehaviour scirpt for native callback of LGSDK</para>
/// You need to attach this script to a gameobject in the first Scene.
/// </summary>
namespace ByteDance.Union
{
    /// <summary>
    /// Holds no state besides the static instance; every public method takes a single string and
    /// returns nothing.
    /// </summary>
    public class LGSDKCallbackListener : MonoBehaviour
    {
        /// <summary>
        /// Private constructor</para>
        /// Only used for Android platform.
        /// </summary>
        private LGSDKCallbackListener() {}
        
        /// <summary>
        /// Singleton
        /// </summary>
        private static LGSDKCallbackListener _instance;

        /// <summary>
        /// 实现单例功能
        /// </summary>
        public static LGSDKCallbackListener Instance()
        {
            // The first call searches the loaded scenes for an existing listener and creates one
            // only if none is found; later calls return the cached reference. Unity's overloaded
            // == treats a destroyed component as null, so a destroyed listener is looked up or
            // recreated on the next call.
            if (_instance == null)
            {
                //寻找场景中的实例
                _instance = FindObjectOfType(typeof(LGSDKCallbackListener)) as LGSDKCallbackListener;
                if (_instance == null)
                {
                    //创建新的物体，并取名
                    GameObject managerObject = new GameObject();
                    // The object name is fixed; anything that addresses this listener by
                    // GameObject name depends on this exact string.
                    managerObject.name = "SDAD_GameObject";
                    //为物体添加新的组件
                    _instance = managerObject.AddComponent(typeof(LGSDKCallbackListener)) as LGSDKCallbackListener;
                }
            }
            return _instance;
        }
        
        void Awake()
        {
            // This keeps the shared instance alive, not necessarily this component: if another
            // listener was found first, that one is kept across scene loads. Passing a component
            // preserves its whole GameObject.
            DontDestroyOnLoad(Instance());
        }

        /// <summary>
        /// localErrCode localErrMsg logExtra request response
        /// </summary>
        public void AndroidCheckPhoneNumberAvailibilityCallback(string json)
        {
            // Reads the localErrCode and localErrMsg keys rather than errCode and errMsg, and
            // passes the five values in the same order as the delegate's parameters.
            JsonData jsonObj = JsonExtension.ToJsonObj(json);
            int localErrCode = jsonObj["localErrCode"].AsInt();
            string localErrMsg = jsonObj["localErrMsg"].AsString();
            string logExtra = jsonObj["logExtra"].AsString();
            string request = jsonObj["request"].AsString();
            string response = jsonObj["response"].AsString();
            LGSDKAPI.Instance().DelegateForCheckPhoneNumberAvailibility(localErrCode,localErrMsg,logExtra,request,response);
        }

        /// <summary>
        /// errCode 	int 	LocalErrorCode
        /// errMsg 	String 	Error Message
        /// logExtra 	String 	LogExtra
        /// request 	String 	Request URL + original request body
        /// response 	String 	Response status line + original response body
        /// data 	String 	Response result Json
        /// </summary>
        public void AndroidLoginCallBack(string json)
        {
            // The data field carries the response result JSON as a string; it is forwarded
            // unparsed to the login delegate.
            JsonData jsonObj = JsonExtension.ToJsonObj(json);
            
            int errCode = jsonObj["errCode"].AsInt();
            string errMsg = jsonObj["errMsg"].AsString();
            string logExtra = jsonObj["logExtra"].AsString();
            string request = jsonObj["request"].AsString();
            string response = jsonObj["response"].AsString();
            string data = jsonObj["data"].AsString();
            
            LGSDKAPI.Instance().DelegateForLogin(errCode,errMsg,logExtra,request,response,data);
        }
        
        
        /// <summary>
        /// 退出登录回调
        /// </summary>
        public void AndroidLogOutCallBack(string json)
        {
            // Only the error code and message are read; any other keys in the payload are ignored.
            JsonData jsonObj = JsonExtension.ToJsonObj(json);
            int errCode = jsonObj["errCode"].AsInt();
            string errMsg = jsonObj["errMsg"].AsString();
            LGSDKAPI.Instance().DelegateForLogout(errCode,errMsg);
        }


        /// <summary>
        /// errCode errMsg logExtra request response data
        /// </summary>
        public void AndriodBatchSendSmsCallback(string json)
        {
            // Uses the same keys and delegate as AndriodBatchSendSmsCallBack below, so a native
            // call under either spelling of the name reaches the same delegate.
            JsonData jsonObj = JsonExtension.ToJsonObj(json);
            int errCode = jsonObj["errCode"].AsInt();
            string errMsg = jsonObj["errMsg"].AsString();
            string logExtra = jsonObj["logExtra"].AsString();
            string request = jsonObj["request"].AsString();
            string response = jsonObj["response"].AsString();
            string data = jsonObj["data"].AsString();
            LGSDKAPI.Instance().DelegateForBatchSendSms(errCode,errMsg,logExtra,request,response,data);
        }

        /// <summary>
        /// errCode errMsg logExtra request response data
        /// </summary>
        public void IOSSendVerificationCodeCallback(string json)
        {
            // Results go to the batch-SMS delegate, so subscribers there also receive these
            // verification-code results, with the same six fields.
            JsonData jsonObj = JsonExtension.ToJsonObj(json);
            int errCode = jsonObj["errCode"].AsInt();
            string errMsg = jsonObj["errMsg"].AsString();
            string logExtra = jsonObj["logExtra"].AsString();
            string request = jsonObj["request"].AsString();
            string response = jsonObj["response"].AsString();
            string data = jsonObj["data"].AsString();
            LGSDKAPI.Instance().DelegateForBatchSendSms(errCode,errMsg,logExtra,request,response,data);
        }

        /// <summary>
        /// Log callback</para>
        /// localErrCode localErrMsg logExtra request response
        /// </summary>
        /// <param name="json"></param>
        public void AndroidLogCallBack(string json)
        {
            // The native localErrCode and localErrMsg are passed in the errCode and errMsg
            // positions; there is no data field, so the delegate gets five values.
            JsonData jsonObj = JsonExtension.ToJsonObj(json);
            int errCode = jsonObj["localErrCode"].AsInt();
            string errMsg = jsonObj["localErrMsg"].AsString();
            string logExtra = jsonObj["logExtra"].AsString();
            string request = jsonObj["request"].AsString();
            string response = jsonObj["response"].AsString();
            LGSDKAPI.Instance().DelegateForLogCallback(errCode,errMsg,logExtra,request,response);
        }

        /// <summary>
        /// 批量发送验证码回调 errCode errMsg logExtra request response data
        /// </summary>
        public void AndriodBatchSendSmsCallBack(string json)
        {
            JsonData jsonObj = JsonExtension.ToJsonObj(json);
            int errCode = jsonObj["errCode"].AsInt();
            string errMsg = jsonObj["errMsg"].AsString();
            string logExtra = jsonObj["logExtra"].AsString();
            string request = jsonObj["request"].AsString();
            string response = jsonObj["response"].AsString();
            string data = jsonObj["data"].AsString();
            LGSDKAPI.Instance().DelegateForBatchSendSms(errCode,errMsg,logExtra,request,response,data);
        }

        public void AndroidCountryListCallBack(string json)
        {
        }
        
        public void AndroidPushSwitchStatusBack(string json)
        {
            // Every key is read as a string, including ones that look like flags or times, so any
            // conversion is left to consumers of PushSwitchStatusInfo.
            JsonData jsonObj = JsonExtension.ToJsonObj(json);
            string rootGlobalPushSwitch = jsonObj["rootGlobalPushSwitch"].AsString();
            string androidAppNotificationSwitch = jsonObj["androidAppNotificationSwitch"].AsString();
            string androidAppVibratorSwitch = jsonObj["androidAppVibratorSwitch"].AsString();
            string name = jsonObj["name"].AsString();
            string describe = jsonObj["describe"].AsString();
            string status = jsonObj["status"].AsString();
            string userModifed = jsonObj["userModifed"].AsString();
            string localSettingEnable = jsonObj["localSettingEnable"].AsString();
            string iosScreenOn = jsonObj["iosScreenOn"].AsString();
            string systemSwitchModifyTime = jsonObj["systemSwitchModifyTime"].AsString();
            string userSwitchModifyTime = jsonObj["userSwitchModifyTime"].AsString();
            string iosPushAuthorizationStatus = jsonObj["iosPushAuthorizationStatus"].AsString();
            // A new info object is built for each callback and filled through its setters before
            // the single delegate call.
            PushSwitchStatusInfo pushSwitchStatusInfo = new PushSwitchStatusInfo();
            pushSwitchStatusInfo.SetRootGlobalPushSwitch(rootGlobalPushSwitch);
            pushSwitchStatusInfo.SetAndroidAppNotificationSwitch(androidAppNotificationSwitch);
            pushSwitchStatusInfo.SetAndroidAppVibratorSwitch(androidAppVibratorSwitch);
            pushSwitchStatusInfo.SetName(name);
            pushSwitchStatusInfo.SetDescribe(describe);
            pushSwitchStatusInfo.SetStatus(status);
            pushSwitchStatusInfo.SetUserModifed(userModifed);
            pushSwitchStatusInfo.SetLocalSettingEnable(localSettingEnable);
            pushSwitchStatusInfo.SetIosScreenOn(iosScreenOn);
            pushSwitchStatusInfo.SetSystemSwitchModifyTime(systemSwitchModifyTime);
            pushSwitchStatusInfo.SetUserSwitchModifyTime(userSwitchModifyTime);
            pushSwitchStatusInfo.SetIosPushAuthorizationStatus(iosPushAuthorizationStatus);
            LGSDKAPI.Instance().DelegateForPushSwitchStatus(pushSwitchStatusInfo);
        }
        
        public void AndroidGuestLoginCallBack(string json)
        {
            
        }
        
        public void AndroidGetPhoneNumberLoginCallBack(string json)
        {
            JsonData jsonObj = JsonExtension.ToJsonObj(json);
            // As in the log callback, localErrCode and localErrMsg are read and passed on as the
            // error code and message, followed here by a data field.
            int errCode = jsonObj["localErrCode"].AsInt();
            string errMsg = jsonObj["localErrMsg"].AsString();
            string logExtra = jsonObj["logExtra"].AsString();
            string request = jsonObj["request"].AsString();
            string response = jsonObj["response"].AsString();
            string data = jsonObj["data"].AsString();
            LGSDKAPI.Instance().DelegateForGetPhoneNumberLogin(errCode,errMsg,logExtra,request,response,data);
        }
        
        /// <summary>
        /// errCode  errMsg  logExtra request response data
        /// </summary>
        /// <param name="json"></param>
        public void AndroidTouristLoginCallBack(string json)
        {
            // Uses the errCode and errMsg keys and passes six values to the tourist login
            // delegate.
            JsonData jsonObj = JsonExtension.ToJsonObj(json);
            int errCode = jsonObj["errCode"].AsInt();
            string errMsg = jsonObj["errMsg"].AsString();
            string logExtra = jsonObj["logExtra"].AsString();
            string request = jsonObj["request"].AsString();
            string response = jsonObj["response"].AsString();
            string data = jsonObj["data"].AsString();
            LGSDKAPI.Instance().DelegateForTouristLogin(errCode,errMsg,logExtra,request,response,data);
        }
        
        /// <summary>
        /// errCode  errMsg  logExtra request response data
        /// </summary>
        /// <param name="json"></param>
        public void AndroidPasswordLoginCallBack(string json)
        {
            JsonData jsonObj = JsonExtension.ToJsonObj(json);
            int errCode = jsonObj["errCode"].AsInt();
            string errMsg = jsonObj["errMsg"].AsString();
            string logExtra = jsonObj["logExtra"].AsString();
            string request = jsonObj["request"].AsString();
            string response = jsonObj["response"].AsString();
            string data = jsonObj["data"].AsString();
            LGSDKAPI.Instance().DelegateForPasswordLogin(errCode,errMsg,logExtra,request,response,data);
        }
        
        /// <summary>
        /// 静默验证失败回调
        /// </summary>
        /// <param name="json"></param>
        public void AndroidInstantLoginFailCallBack(string json)
        {
            // The json argument is not read; the delegate takes no arguments, so any detail in the
            // payload is dropped.
            LGSDKAPI.Instance().DelegateForInstantLoginFail();
        }

        public void AndroidRegisterCallBack(string json)
        {
        }
        
        /// <summary>
        /// 获取本机号码回调
        /// </summary>
        /// <param name="json"></param>
        public void AndroidGetPhoneNumberCallBack(string json)
        {
           
        }


        public void AndroidAccountSystemCallBack(string json)
        {
            JsonData jsonObj = JsonExtension.ToJsonObj(json);
            // The keys carry the long userAccountsCurrentLoginUser prefix in the payload but are
            // stored as UserID, UserPrivacyStatus and UserPrivacyMessage on the info object.
            string userAccountsCurrentLoginUserID = jsonObj["userAccountsCurrentLoginUserID"].AsString();
            string userAccountsCurrentLoginUserPrivacyStatus =
                jsonObj["userAccountsCurrentLoginUserPrivacyStatus"].AsString();
            string userAccountsCurrentLoginUserPrivacyMessage =
                jsonObj["userAccountsCurrentLoginUserPrivacyMessage"].AsString();
            LGSDKAPI.Instance().DelegateForAccountSystemStatus(new AccountSystemStatusInfo()
            {
                UserID = userAccountsCurrentLoginUserID,
                UserPrivacyStatus = userAccountsCurrentLoginUserPrivacyStatus,
                UserPrivacyMessage = userAccountsCurrentLoginUserPrivacyMessage
            });
        }

        public void AdrdoidVerificationCodeLoginCallBack(string json)
        {
            // Same six-field layout as the password and tourist logins; only the LGSDKAPI delegate
            // differs.
            JsonData jsonObj = JsonExtension.ToJsonObj(json);
            int errCode = jsonObj["errCode"].AsInt();
            string errMsg = jsonObj["errMsg"].AsString();
            string logExtra = jsonObj["logExtra"].AsString();
            string request = jsonObj["request"].AsString();
            string response = jsonObj["response"].AsString();
            string data = jsonObj["data"].AsString();
            LGSDKAPI.Instance().DelegateForVerificationCodeLogin(errCode,errMsg,logExtra,request,response,data);
        }
        
        public void AdrdoidOneKeyLoginCallBack(string json)
        {
            JsonData jsonObj = JsonExtension.ToJsonObj(json);
            int errCode = jsonObj["errCode"].AsInt();
            string errMsg = jsonObj["errMsg"].AsString();
            string logExtra = jsonObj["logExtra"].AsString();
            string request = jsonObj["request"].AsString();
            string response = jsonObj["response"].AsString();
            string data = jsonObj["data"].AsString();
            LGSDKAPI.Instance().DelegateForOneKeyLogin(errCode,errMsg,logExtra,request,response,data);
        }
    }
}
