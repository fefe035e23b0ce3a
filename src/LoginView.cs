/*
 * Drives the start screen. On Awake it starts the real-name feature, registers an A/B config
 * listener and initializes LGSDKCore, with every SDK callback only logging. Init looks up UI nodes
 * by name through GetNode, caches them in fields and fills the name and version labels. OnShow
 * then wires the click handlers and relies on those cached fields. Player choices stay local to
 * this view: a 10-point pool spread over three stats, a gender highlight shown by scale, and up to
 * three talent tags. The start button loads the MainView scene.
 */
using ByteDance.Union;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LoginView : BaseView
{
    /// <summary>
    /// Addresses of the policy pages opened in the system browser by the agreement buttons in
    /// OnClickEvents.
    /// </summary>
    const string PrivacyProtocolUrl = "https://lf26-cdn-tos.draftstatic.com/obj/ies-hotsoon-draft/88888888/529b5cda-af8b-4c21-ae49-948e49055765.html";
    const string UserProtocolUrl = "https://lf26-cdn-tos.draftstatic.com/obj/ies-hotsoon-draft/88888888/56e9dc55-cca4-4057-ae95-40b7b2e2ba5b.html";
    const string ThirdPartyUrl = "https://lf3-cdn-tos.draftstatic.com/obj/ies-hotsoon-draft/88888888/793732f3-6d36-4e94-9101-d4ee51e15634.html";
    const string PersonalUrl = "https://lf3-cdn-tos.draftstatic.com/obj/ies-hotsoon-draft/88888888/793732f3-6d36-4e94-9101-d4ee51e15634.html";
    const string SystemUrl = "https://lf3-cdn-tos.draftstatic.com/obj/ies-hotsoon-draft/88888888/793732f3-6d36-4e94-9101-d4ee51e15634.html";
    private Button btnMan;
    private Button btnWoman;
    /// <summary>
    /// Unspent stat points: set to 10 in Init and OnReset, lowered by one per stat click and never
    /// taken below 0.
    /// </summary>
    private int totalPoints;
    /// <summary>
    /// Points placed in each stat; they only rise through their buttons and only return to 0
    /// through OnReset.
    /// </summary>
    private int zhihui;
    private int tizhi;
    private int meili;
    private Text txtPoints;
    private Text txtZhihui;
    private Text txtTizhi;
    private Text txtMeili;
    private Text txtGameName;
    private Text txtVersion;
    private Text txt_realname;  // 实名认证label
    private Button btnZhihui;
    private Button btnTizhi;
    private Button btnMeili;
    private Button btnReset;
    private RectTransform block_4;
    private Button btn_bg4;
    private RectTransform block_5;
    private Button btn_bg5;
    private Button btn_check;
    private Button btn_privacy;
    private Button btn_user;
    private Button btn_thirdpart;
    private Button btn_system;
    private Button btn_personal;
    /// <summary>
    /// Count of selected talent tags, kept between 0 and 3 by OnTianfu; OnReset leaves it
    /// unchanged.
    /// </summary>
    private int tianfu;
    private Text txtTianfu;
    private Transform layout;
    protected override void Awake()
    {
        base.Awake();
        // The real-name script is started here with this view's GameObject, and Init later gives
        // it the label it writes to.
        Singeton<RealNameSystemFunctionScript>.Instance.StartUp(gameObject);
        //第一步、注册AbConfig监听器.在Android平台下，实验刷新的触发时机如下： 1、本地已经保存了abConfig，之前从来都没有初始化。此时直接返回已经保存的abConfig.(此时会触发一次abConfig改变的回调) 2、本地保存的abConfig和之前不一样。那么此时返回已经保存的 abConfig.(此时会触发一次AB改变的回调) 3、本地保存的abConfig 和之前一样。此时不会触发回调.会根据setFetchAbConfigEnable接口的设置，是否进行后台请求。注： 当把LGSDKInitConfig中的fetchAbConfig变量为true后，SDK内部会使用timer任务定时拉取一次AB.
        Singeton<LGAppLogService>.Instance.Android_registerAbConfigGetListener((autoCalled, abConfig) =>
        {
            // GetAbConfig is asked for "key" with "defaultValue" as the fallback; the result is
            // only logged, and nothing in this view uses it.
            Log.D("abConfig --- " + abConfig);
            Log.D(string.Format("AndroidAbTestFinishCallBack--- changed : {0} \n abConfig : {1}", autoCalled, abConfig));
            Debug.Log("AbConfig:" + LGSDKCore.AppLogService.GetAbConfig("key", "defaultValue"));
        });
        // The success callback logs the device, install, ss and user-unique IDs, and the failure
        // callback logs the code and message; no UI state depends on either.
        LGSDKCore.Init(lgInitSuccessInfo =>
        {
            Debug.Log("deviceID = " + lgInitSuccessInfo.DeviceID + "--installID =  " + lgInitSuccessInfo.InstallID +
                "--ssID = " + lgInitSuccessInfo.SsID + "--userUniqueID=" + lgInitSuccessInfo.UserUniqueID);
        }, (errorCode, errorMessage) =>
        {
            Debug.Log(string.Format("Init Fail errCode = {0}, errMessage = {1}", errorCode, errorMessage));
        });
    }
    protected override void Init()
    {
        // The pool starts full at 10 while the three stat fields stay at their default of 0.
        totalPoints = 10;
        // These lookups depend on the scene object names, for example btn_Circle1 to btn_Circle3
        // for the three stats.
        btnMan = GetNode("btn_man").GetComponent<Button>();
        btnWoman = GetNode("btn_woman").GetComponent<Button>();
        txtPoints = GetNode("txt_title2").GetComponent<Text>();
        btnReset = GetNode("btn_reset").GetComponent<Button>();
        txtMeili = GetNode("txt_meili").GetComponent<Text>();
        txtTizhi = GetNode("txt_tizhi").GetComponent<Text>();
        txtZhihui = GetNode("txt_zhihui").GetComponent<Text>();
        btnMeili = GetNode("btn_Circle3").GetComponent<Button>();
        btnTizhi = GetNode("btn_Circle2").GetComponent<Button>();
        btnZhihui = GetNode("btn_Circle1").GetComponent<Button>();
        block_4 = GetNode("Block_4").GetComponent<RectTransform>();
        btn_bg4 = GetNode("btn_bg4").GetComponent<Button>();
        block_5 = GetNode("Block_5").GetComponent<RectTransform>();
        btn_bg5 = GetNode("btn_bg5").GetComponent<Button>();
        btn_privacy = GetNode("btn_privacy").GetComponent<Button>();
        btn_user = GetNode("btn_user").GetComponent<Button>();
        btn_check = GetNode("btn_check").GetComponent<Button>();
        btn_thirdpart = GetNode("btn_thirdpart").GetComponent<Button>();
        btn_system = GetNode("btn_system").GetComponent<Button>();
        btn_personal = GetNode("btn_personal").GetComponent<Button>();
        txtTianfu = GetNode("txt_title3").GetComponent<Text>();
        layout = GetNode("layout_tags");
        txtGameName = GetNode("txt_gamename").GetComponent<Text>();
        txtVersion = GetNode("txt_version").GetComponent<Text>();
        // 绑定实名认证txt组件块到实名认证系统功能脚本实例
        txt_realname = GetNode("txt_realname").GetComponent<Text>();
        Singeton<RealNameSystemFunctionScript>.Instance.BindLabel(txt_realname);

        // These values come from the Unity player settings, not from the SDK.
        txtGameName.text = Application.productName;
        txtVersion.text = Application.version;
    }
    protected override void OnShow()
    {
        OnClickEvents();
    }
    private void OnClickEvents() {
        GetNode("btn_start").GetComponent<Button>().onClick.AddListener(() =>
        {
            // LoadScene in single mode swaps scenes on a later frame, so the click sound on the
            // next line is still started from this scene's AudioSource.
            SceneManager.LoadScene("MainView");
            GetNode("node_clickBgm").GetComponent<AudioSource>().Play();
        });
        btnMan.onClick.AddListener(OnMan);
        btnWoman.onClick.AddListener(OnWoman);
        btnZhihui.onClick.AddListener(OnZhihui);
        btnMeili.onClick.AddListener(OnMeili);
        btnTizhi.onClick.AddListener(OnTizhi);
        btnReset.onClick.AddListener(OnReset);
        btn_privacy.onClick.AddListener(()=>{
            Application.OpenURL(PrivacyProtocolUrl);
        });
        btn_user.onClick.AddListener(() =>
        {
            Application.OpenURL(UserProtocolUrl);
        });
        // Block_5 opens here and closes through btn_bg5 or btn_close5. Block_4 opens from
        // btn_setting and closes through btn_close4 or btn_bg4 via OnSettingClose.
        btn_check.onClick.AddListener(() =>
        {
            block_5.gameObject.SetActive(true);
        });
        btn_thirdpart.onClick.AddListener(() =>
        {
            Application.OpenURL(ThirdPartyUrl);
        });
        btn_system.onClick.AddListener(() =>
        {
            Application.OpenURL(SystemUrl);
        });
        btn_personal.onClick.AddListener(() =>
        {
            Application.OpenURL(PersonalUrl);
        });
        GetNode("btn_close4").GetComponent<Button>().onClick.AddListener(OnSettingClose);
        GetNode("btn_setting").GetComponent<Button>().onClick.AddListener(() =>
        {
            block_4.gameObject.SetActive(true);
        });
        btn_bg4.onClick.AddListener(OnSettingClose);
        btn_bg5.onClick.AddListener(() =>
        {
            block_5.gameObject.SetActive(false);
        });
        GetNode("btn_close5").GetComponent<Button>().onClick.AddListener(() =>
        {
            block_5.gameObject.SetActive(false);
        });
        OnTianfu();
    }
    private void OnSettingClose() {
        block_4.gameObject.SetActive(false);
    }
    private void OnMan() {
        // The chosen button grows to 1.6 and the other shrinks to 0.9; no gender value is stored,
        // only the scale shows the choice.
        btnMan.gameObject.transform.localScale = new Vector3(1.6f, 1.6f, 1);
        btnWoman.gameObject.transform.localScale = new Vector3(0.9f, 0.9f, 1);
    }
    private void OnWoman() {
        btnMan.gameObject.transform.localScale = new Vector3(0.9f, 0.9f, 1);
        btnWoman.gameObject.transform.localScale = new Vector3(1.6f, 1.6f, 1);
    }
    private void OnReset()
    {
        // Zeroes all three stats and refills the pool to 10, keeping zhihui + meili + tizhi +
        // totalPoints equal to 10.
        zhihui = 0; txtZhihui.text = zhihui + "";
        meili = 0;txtMeili.text = meili + "";
        tizhi = 0;txtTizhi.text = tizhi + "";
        totalPoints = 10;
        txtPoints.text = "潜力分配(" + totalPoints + ")";
    }
    private void OnZhihui()
    {
        // The guard stops at 0: after 4 zhihui, 3 meili and 3 tizhi clicks the label reads
        // 潜力分配(0), and further stat clicks do nothing until OnReset.
        if (totalPoints > 0) {
            zhihui++;totalPoints--;
            txtZhihui.text = zhihui + "";
            txtPoints.text = "潜力分配(" + totalPoints + ")"; 
        }
    }
    private void OnMeili()
    {
        if (totalPoints > 0)
        {
            meili++; totalPoints--;
            txtMeili.text = meili + "";
            txtPoints.text = "潜力分配(" + totalPoints + ")";
        }
    }
    private void OnTizhi()
    {
        if (totalPoints > 0)
        {
            tizhi++; totalPoints--;
            txtTizhi.text = tizhi + "";
            txtPoints.text = "潜力分配(" + totalPoints + ")";
        }
    }
    private void OnTianfu() {
        // Expects children btn_1 to btn_9 under layout_tags, each with a child named selected.
        for (int i = 1; i <= 9; i++) {
            // tags is declared inside the loop, so each listener captures its own button transform
            // rather than a shared variable.
            Transform tags = layout.Find("btn_" + i);
            tags.GetComponent<Button>().onClick.AddListener(() => {
                GameObject selected = tags.Find("selected").gameObject;
                // Selecting needs a free slot (tianfu < 3), but deselecting is always allowed.
                // With 3 tags on, clicking an unselected tag changes nothing, and clicking a
                // selected one drops the count to 2.
                if (selected.activeSelf == false && tianfu <3) {
                    tianfu++;
                    selected.SetActive(true);
                    txtTianfu.text = "天赋选择(" + tianfu + "/3)";
                }
                else if (selected.activeSelf == true)
                {
                    tianfu--;
                    selected.SetActive(false);
                    txtTianfu.text = "天赋选择(" + tianfu + "/3)";
                }
            });
        }
    }
}
