// Stand-in for the LightGame SDK's callback side (namespace ByteDance.Union.LGSDKCore; the SDK is
// not served here): LGSDKAPI's DelegateFor... methods only log what LGSDKCallbackListener hands
// them; JsonExtension parses the native payloads through LitJson; the two info classes hold the
// fields the listener fills in.
using System.Globalization;
using System.Text;
using LitJson;

namespace ByteDance.Union.LGSDKCore
{
    public class LGSDKAPI
    {
        private static LGSDKAPI s_Instance;

        private LGSDKAPI() { }

        public static LGSDKAPI Instance()
        {
            if (s_Instance == null) s_Instance = new LGSDKAPI();
            return s_Instance;
        }

        public void DelegateForCheckPhoneNumberAvailibility(int localErrCode, string localErrMsg, string logExtra, string request, string response)
        {
            Report("DelegateForCheckPhoneNumberAvailibility", "localErrCode", localErrCode, "localErrMsg", localErrMsg,
                "logExtra", logExtra, "request", request, "response", response);
        }

        public void DelegateForLogin(int errCode, string errMsg, string logExtra, string request, string response, string data)
        {
            Report("DelegateForLogin", "errCode", errCode, "errMsg", errMsg, "logExtra", logExtra,
                "request", request, "response", response, "data", data);
        }

        public void DelegateForLogout(int errCode, string errMsg)
        {
            Report("DelegateForLogout", "errCode", errCode, "errMsg", errMsg);
        }

        public void DelegateForBatchSendSms(int errCode, string errMsg, string logExtra, string request, string response, string data)
        {
            Report("DelegateForBatchSendSms", "errCode", errCode, "errMsg", errMsg, "logExtra", logExtra,
                "request", request, "response", response, "data", data);
        }

        public void DelegateForLogCallback(int errCode, string errMsg, string logExtra, string request, string response)
        {
            Report("DelegateForLogCallback", "errCode", errCode, "errMsg", errMsg, "logExtra", logExtra,
                "request", request, "response", response);
        }

        public void DelegateForPushSwitchStatus(PushSwitchStatusInfo pushSwitchStatusInfo)
        {
            Report("DelegateForPushSwitchStatus", "pushSwitchStatusInfo", pushSwitchStatusInfo);
        }

        public void DelegateForGetPhoneNumberLogin(int errCode, string errMsg, string logExtra, string request, string response, string data)
        {
            Report("DelegateForGetPhoneNumberLogin", "errCode", errCode, "errMsg", errMsg, "logExtra", logExtra,
                "request", request, "response", response, "data", data);
        }

        public void DelegateForTouristLogin(int errCode, string errMsg, string logExtra, string request, string response, string data)
        {
            Report("DelegateForTouristLogin", "errCode", errCode, "errMsg", errMsg, "logExtra", logExtra,
                "request", request, "response", response, "data", data);
        }

        public void DelegateForPasswordLogin(int errCode, string errMsg, string logExtra, string request, string response, string data)
        {
            Report("DelegateForPasswordLogin", "errCode", errCode, "errMsg", errMsg, "logExtra", logExtra,
                "request", request, "response", response, "data", data);
        }

        public void DelegateForInstantLoginFail()
        {
            Report("DelegateForInstantLoginFail");
        }

        public void DelegateForAccountSystemStatus(AccountSystemStatusInfo accountSystemStatusInfo)
        {
            Report("DelegateForAccountSystemStatus", "accountSystemStatusInfo", accountSystemStatusInfo);
        }

        public void DelegateForVerificationCodeLogin(int errCode, string errMsg, string logExtra, string request, string response, string data)
        {
            Report("DelegateForVerificationCodeLogin", "errCode", errCode, "errMsg", errMsg, "logExtra", logExtra,
                "request", request, "response", response, "data", data);
        }

        public void DelegateForOneKeyLogin(int errCode, string errMsg, string logExtra, string request, string response, string data)
        {
            Report("DelegateForOneKeyLogin", "errCode", errCode, "errMsg", errMsg, "logExtra", logExtra,
                "request", request, "response", response, "data", data);
        }

        /// <summary>Logs "LGSDKAPI.Method(name=value, ...)"; nameValues alternate name and value.</summary>
        private static void Report(string method, params object[] nameValues)
        {
            var sb = new StringBuilder("LGSDKAPI.").Append(method).Append('(');
            for (int i = 0; i + 1 < nameValues.Length; i += 2)
            {
                if (i > 0) sb.Append(", ");
                sb.Append(nameValues[i]).Append('=').Append(nameValues[i + 1] ?? "null");
            }
            UnityEngine.Debug.Log(sb.Append(')').ToString());
        }
    }

    public static class JsonExtension
    {
        public static JsonData ToJsonObj(string json)
        {
            return JsonMapper.ToObject(json);
        }

        /// <summary>A JSON number or numeric string as an int; JSON null (or anything else) gives 0.</summary>
        public static int AsInt(this JsonData data)
        {
            if (data == null) return 0;
            if (data.IsInt) return (int)data;
            if (data.IsLong) return (int)(long)data;
            if (data.IsDouble) return (int)(double)data;
            if (data.IsString)
            {
                string s = ((string)data).Trim();
                if (int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i)) return i;
                if (double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out double d)) return (int)d;
            }
            return 0;
        }

        /// <summary>A JSON string as is, anything else as its JSON text; JSON null gives null.</summary>
        public static string AsString(this JsonData data)
        {
            if (data == null) return null;
            if (data.IsString) return (string)data;
            return data.ToJson();
        }
    }

    public class PushSwitchStatusInfo
    {
        private string rootGlobalPushSwitch;
        private string androidAppNotificationSwitch;
        private string androidAppVibratorSwitch;
        private string name;
        private string describe;
        private string status;
        private string userModifed;
        private string localSettingEnable;
        private string iosScreenOn;
        private string systemSwitchModifyTime;
        private string userSwitchModifyTime;
        private string iosPushAuthorizationStatus;

        public void SetRootGlobalPushSwitch(string value) { rootGlobalPushSwitch = value; }
        public void SetAndroidAppNotificationSwitch(string value) { androidAppNotificationSwitch = value; }
        public void SetAndroidAppVibratorSwitch(string value) { androidAppVibratorSwitch = value; }
        public void SetName(string value) { name = value; }
        public void SetDescribe(string value) { describe = value; }
        public void SetStatus(string value) { status = value; }
        public void SetUserModifed(string value) { userModifed = value; }
        public void SetLocalSettingEnable(string value) { localSettingEnable = value; }
        public void SetIosScreenOn(string value) { iosScreenOn = value; }
        public void SetSystemSwitchModifyTime(string value) { systemSwitchModifyTime = value; }
        public void SetUserSwitchModifyTime(string value) { userSwitchModifyTime = value; }
        public void SetIosPushAuthorizationStatus(string value) { iosPushAuthorizationStatus = value; }

        public override string ToString()
        {
            return "PushSwitchStatusInfo{rootGlobalPushSwitch=" + rootGlobalPushSwitch
                + ", androidAppNotificationSwitch=" + androidAppNotificationSwitch
                + ", androidAppVibratorSwitch=" + androidAppVibratorSwitch
                + ", name=" + name
                + ", describe=" + describe
                + ", status=" + status
                + ", userModifed=" + userModifed
                + ", localSettingEnable=" + localSettingEnable
                + ", iosScreenOn=" + iosScreenOn
                + ", systemSwitchModifyTime=" + systemSwitchModifyTime
                + ", userSwitchModifyTime=" + userSwitchModifyTime
                + ", iosPushAuthorizationStatus=" + iosPushAuthorizationStatus + "}";
        }
    }

    public class AccountSystemStatusInfo
    {
        public string UserID { get; set; }
        public string UserPrivacyStatus { get; set; }
        public string UserPrivacyMessage { get; set; }

        public override string ToString()
        {
            return "AccountSystemStatusInfo{UserID=" + UserID + ", UserPrivacyStatus=" + UserPrivacyStatus
                + ", UserPrivacyMessage=" + UserPrivacyMessage + "}";
        }
    }
}
