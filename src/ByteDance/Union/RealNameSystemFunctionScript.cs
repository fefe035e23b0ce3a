/*
 * Connects a real-name verification component to the game. StartUp finds LightGameRealName on the
 * given object and subscribes five handlers. Only the success handler changes state: it sets
 * isValid, which makes the bound label read as verified. BindLabel and the success callback can
 * arrive in either order, because both end in UpdateState, and that writes the label only once one
 * is bound. The other handlers only log.
 */
using LightGameSDK.Service;
using UnityEngine;
using UnityEngine.Scripting;
using UnityEngine.UI;

namespace ByteDance.Union
{
    [Preserve]
    public class RealNameSystemFunctionScript : Singeton<RealNameSystemFunctionScript>
    {
        LightGameRealName _realName;

        /// <summary>
        /// Starts false and nothing here resets it, so a later failure callback leaves a verified
        /// state in place.
        /// </summary>
        bool isValid = false;
        Text txt_realname;
        /// <summary>
        /// Must run before any verification result is expected. If the object lacks the component,
        /// GetComponent returns null and the first AddListener throws.
        /// </summary>
        public void StartUp(GameObject gameObject)
        {
            //获取RealName Component
            _realName = gameObject.GetComponent<LightGameRealName>();
            _realName.onAntiAddictionCallback.AddListener(OnAntiAddictionResult);

            //实名认证成功回调
            _realName.onRealNameSuccess.AddListener(OnRealNameSuccess);

            //实名认证失败回调
            _realName.onRealNameFail.AddListener(OnRealNameFail);

            //设备认证成功回调
            _realName.onCheckDeviceRealNameSuccess.AddListener(OnCheckDeviceRealNameSuccess);

            //设备认证失败回调
            _realName.onCheckDeviceRealNameFail.AddListener(OnCheckDeviceRealNameFail);
        }

        void OnCheckDeviceRealNameFail(int errorCode, string errorMessage)
        {
            Debug.Log("get device Verified info OnFail:" + errorCode + ",errMsg:" + errorMessage);
        }

        void OnCheckDeviceRealNameSuccess(bool isAdult, bool isRealNameVerified)
        {
            Debug.Log("get device Verified onSuc isRealNameVerified:" + isRealNameVerified + "---isAdult:" + isAdult);
        }

        void OnRealNameFail(int errorCode, string errorMessage)
        {
            Debug.Log("RealNameVerified OnFail:" + errorCode + ",errMsg:" + errorMessage);
        }

        void OnRealNameSuccess(bool isAdult, LGRealNameRewardInfo rewardInfo)
        {
            isValid = true;
            UpdateState();
            Debug.Log("RealNameVerified onSuc isAdult:" + isAdult + "--rewardInfo:" + (rewardInfo == null ? string.Empty : rewardInfo.ToString()));
        }

        void OnAntiAddictionResult()
        {
            Debug.Log("防沉迷弹窗已自动弹出，游戏可关闭应用");
        }



        public void FunctionDispatch(string itemNameId)
        {
           



        }

        public void BindLabel(Text txt_realname)
        {
            this.txt_realname = txt_realname;
            UpdateState();
        }

        void UpdateState()
        {
            // A label not yet bound is not an error: the state stays in isValid and is written
            // when BindLabel runs.
            if (txt_realname == null) {
                return;
            }

            txt_realname.text = isValid ? "已实名" : "未实名";
        }
    }




}
