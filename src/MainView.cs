/*
 * Runs the main game screen. Init loads the data models and prefabs once and seeds the player's
 * five-element property array; OnShow wires button listeners and subscribes to global tips and
 * game-over events. From then on the widgets follow PlayerController's state: Update polls about
 * once a second to tween property text and reconcile heart icons. The dice button forwards a
 * ClickDice event to MainFSM. Card buttons raise properties while a Spine clip plays. The dice
 * display runs as a timed chain from PlayDiceAnim to StopDiceAnim and ends with Continue(-1).
 */
using DG.Tweening;
using Spine.Unity;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Video;

public class MainView : BaseView
{
    private GameObject pfbSelect;
    private GameObject pfbPathSelect;
    private GameObject pfbTips;
    private GameObject pfbCard;
    private GameObject pfbDialog;
    private GameObject pfbScene;
    private GameObject pfbHeart;
    private GameObject pfbEvent;
    private Transform contentCard;
    private Transform contentHeart;
    private Transform contentEvent;
    private PlayerController gameData;
    /// <summary>
    /// Six face sprites loaded in Init from "Sprites/UI/1" through "Sprites/UI/6", so a roll of n
    /// is shown with element n - 1.
    /// </summary>
    private List<Sprite> diceArr = new List<Sprite>();
    private int diceNum;
    /// <summary>
    /// Countdown to the next UI refresh in Update; starting at 0.1 makes the first refresh come
    /// about a tenth of a second after start, and later refreshes come every second after it is
    /// reset to 1.
    /// </summary>
    private float time = 0.1f;
    private float time_2 = 5f;
    private bool playerFlag = false;
    protected override void Init()
    {
        EventsModel.Instance.LoadData();
        CardsModel.Instance.LoadData();
        GridsModel.Instance.LoadData();
        TextsModel.Instance.LoadData();
        // Five entries: UpdateInfo shows indices 1 to 3 as text, UpdateHeart treats index 4 as the
        // heart count (3 here), and the dice button checks index 4 for a value below zero.
        PlayerController.Instance.PlayerProperty = new int[5] { 0, 5, 5, 100, 3 };
        this.pfbSelect = Resources.Load<GameObject>("Prefabs/pfb_select");
        this.pfbPathSelect = Resources.Load<GameObject>("Prefabs/pfb_path_select");
        this.pfbTips = Resources.Load<GameObject>("Prefabs/pfb_tips");
        this.pfbCard = Resources.Load<GameObject>("Prefabs/pfb_card");
        this.pfbDialog = Resources.Load<GameObject>("Prefabs/pfb_dialog");
        this.pfbScene = Resources.Load<GameObject>("Prefabs/pfb_scene");
        this.pfbHeart = Resources.Load<GameObject>("Prefabs/pfb_heart");
        this.pfbEvent = Resources.Load<GameObject>("Prefabs/pfb_event");
        // Cards and event log entries are parented under each scroll view's Viewport/Content, so
        // they scroll inside the view.
        contentCard = GetNode("scrollview_card").Find("Viewport").Find("Content");
        contentHeart = GetNode("node_heart");
        contentEvent = GetNode("scrollview_event").Find("Viewport").Find("Content");
        // A normalized position of (0,0) scrolls to the bottom-left, keeping the newest log
        // entries in view; SetDialog and Update reapply it.
        GetNode("scrollview_event").GetComponent<ScrollRect>().normalizedPosition = new Vector2(0, 0);
        for (int i = 1; i <= 6; i++)
        {
            diceArr.Add(Resources.Load<Sprite>(string.Format("Sprites/UI/{0}", i)));
        }

    }

    protected override void OnShow()
    {
        // Puts the card strip back at its origin each time the view is shown.
        contentCard.GetComponent<RectTransform>().localPosition = new Vector3(0, 0, 0);
        gameData = PlayerController.Instance;
        OnClickEvents();
        BindEvents();
    }
    private void BindEvents()
    {
        TypeEventSystem.Global.Register<EventType.TipsEvent>(ShowTips);
        TypeEventSystem.Global.Register<EventType.GameOver>(ShowMask);
    }
    public void ShowMask(EventType.GameOver e)
    {
        GetNode("mask").gameObject.SetActive(true);
        GetNode("txt_end_describe").GetComponent<Text>().text = e.describe;
    }
    /// <summary>
    /// Adds a card widget named card_{id} unless one with that name already exists, so a repeated
    /// id shows a single card; removal finds and destroys the widget by the same name.
    /// </summary>
    public void UpdateCard(int id, bool IsAdd)
    {
        if (IsAdd)
        {
            if (contentCard.Find($"card_{id}") == null)
            {
                GameObject card = GameObject.Instantiate(pfbCard);
                GameObject img_card = card.transform.Find("img_card").gameObject;
                card.name = $"card_{id}";
                string icon = CardsModel.Instance.GetDataById(id).Icon;
                img_card.GetComponent<Image>().sprite = Resources.Load("Sprites/Cards/" + icon, typeof(Sprite)) as Sprite;
                card.transform.SetParent(contentCard);

                // The first five cards need no extra width; beyond that the width is (n - 6) * 10
                // + (n - 5) * 180, e.g. 7 cards give 10 + 360 = 370.
                if (contentCard.childCount > 5)
                {
                    contentCard.GetComponent<RectTransform>().sizeDelta = new Vector2((contentCard.childCount - 6) * 10 + (contentCard.childCount - 5) * 180, contentCard.GetComponent<RectTransform>().sizeDelta.y);
                }
            }
        }
        else
        {
            if (contentCard.Find($"card_{id}") != null)
                GameObject.Destroy(contentCard.Find($"card_{id}").gameObject);
        }
    }
    /// <summary>
    /// Reconciles the number of heart icons with PlayerProperty[4], adding the difference or
    /// destroying the first surplus children.
    /// </summary>
    public void UpdateHeart()
    {
        int hearts = PlayerController.Instance.PlayerProperty[4];
        int cur = contentHeart.childCount;
        int cha = hearts - cur;
        
        if (cha > 0)
        {
            for (int i = 0; i < cha; i++)
            {
                GameObject heart = GameObject.Instantiate(pfbHeart);
                heart.name = "heart";
                heart.transform.SetParent(contentHeart);
            }
        }
        else if (cha < 0)
        {
            // Destroy is deferred to the end of the frame, so childCount does not shrink inside
            // this loop; e.g. 3 icons with hearts = -1 gives cha = -4, and the guard stops after
            // destroying children 0 to 2.
            for (int i = 0; i < -cha; i++)
            {
                if (i < contentHeart.childCount)
                {
                    GameObject.Destroy(contentHeart.GetChild(i).gameObject);
                }
            }
        }
    }
    public void ShowDice()
    {
        GetNode("btn_dice").gameObject.SetActive(true);
    }
    public void HideDice()
    {
        GetNode("btn_dice").gameObject.SetActive(false);
    }
    /// <summary>
    /// Event-driven entry for TipsEvent; it does the same work as the overload below, spawning a
    /// fresh tips prefab centred on Canvas.
    /// </summary>
    public void ShowTips(EventType.TipsEvent e)
    {
        GameObject tips = GameObject.Instantiate(pfbTips);
        tips.transform.SetParent(GetNode("Canvas"));
        tips.transform.localPosition = new Vector3(0, 0, 0);
        tips.GetComponent<Tips>().ShowTips(e.txt, e.selectType);
    }
    public void ShowTips(string txt, int tipsType)
    {
        GameObject tips = GameObject.Instantiate(pfbTips);
        tips.transform.SetParent(GetNode("Canvas"));
        tips.transform.localPosition = new Vector3(0, 0, 0);
        tips.GetComponent<Tips>().ShowTips(txt, tipsType);
    }
    public void CreateSelect(EventData eventData)
    {
        // Spawned at a fixed world position before parenting; path selections use the same node
        // name, node_select.
        GameObject select = GameObject.Instantiate(pfbSelect, new Vector3(540f, 1400f, 0f), new Quaternion());
        select.transform.SetParent(GetNode("GameObject"));
        select.name = "node_select";
        select.GetComponent<Select>().InitSelect(eventData);
    }
    public void CreatePathSelect(EventType.PopSelect e)
    {
        GameObject select = GameObject.Instantiate(pfbPathSelect, new Vector3(540f, 1260f, -10), new Quaternion());
        select.transform.SetParent(GetNode("GameObject"));
        select.name = "node_select";
        select.GetComponent<PathSelect>().Init(e);
    }
    public void CreateDialog(int eventId)
    {
        GameObject dialog = GameObject.Instantiate(pfbDialog, new Vector3(540f, 1340f, -10f), new Quaternion());
        dialog.transform.SetParent(GetNode("GameObject"));
        // After parenting only x is forced to 0, keeping the spawn y and z.
        Vector3 pos = dialog.transform.position;
        pos.x = 0;
        dialog.transform.position = pos;
        dialog.name = "node_dialog";
        dialog.GetComponent<Dialog>().InitDialog(eventId);
    }

    /// <summary>
    /// Appends one log row with the entry's CN text and head icon, then scrolls back to the newest
    /// row.
    /// </summary>
    public void SetDialog(TextData desc)
    {

        GameObject item = GameObject.Instantiate(pfbEvent);
        item.transform.SetParent(contentEvent);
        item.transform.Find("txt_text").GetComponent<Text>().text = desc.CN;
        item.transform.Find("sp_head").GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/UI/" + desc.Icon);
        GetNode("scrollview_event").GetComponent<ScrollRect>().normalizedPosition = new Vector2(0, 0);
    }
    /// <summary>
    /// The caller receives the new scene node and configures it.
    /// </summary>
    public GameObject CreateScene()
    {
        GameObject scene = GameObject.Instantiate(pfbScene);
        scene.transform.SetParent(GetNode("Canvas_2"));
        scene.name = "node_scene";
        return scene;
    }
    private void OnClickEvents()
    {
        GetNode("btn_dice").GetComponent<Button>().onClick.AddListener(() =>
        {
            // The sound plays before the check; zero hearts still rolls, and only a value below
            // zero shows the game-over mask instead of sending ClickDice to MainFSM.
            GetNode("node_diceBgm").transform.GetComponent<AudioSource>().Play();

            if (PlayerController.Instance.PlayerProperty[4] < 0)
            {
                ShowMask(new EventType.GameOver("生命过低，锤锤死亡"));
                return;
            }
            MainFSM.Instance.Excute(new EventType.ClickDice());
        });
        GetNode("mask").GetComponent<Button>().onClick.AddListener(() =>
        {
            // Clears every global event registration and disposes the PlayerController and
            // CardsModel singletons before reloading LoginView, so the next session starts from
            // fresh instances.
            TypeEventSystem.Global.UnRegisterAll();
            QSingleton<PlayerController>.Dispose();
            QSingleton<CardsModel>.Dispose();
            SceneManager.LoadScene("LoginView");
        });
        GetNode("GM_btn").GetComponent<Button>().onClick.AddListener(() =>
        {
            // Reads the typed text into PlayerController.GMDice; if the text does not parse,
            // TryParse writes 0.
            int.TryParse(GetNode("GM_input").Find("Text").GetComponent<Text>().text, out PlayerController.Instance.GMDice);
        });
        GetNode("btn_riji").GetComponent<Button>().onClick.AddListener(() =>
        {
            GetNode("pfb_riji").gameObject.SetActive(true);
        });
        GetNode("node_card_0").GetComponent<Button>().onClick.AddListener(() =>
        {
            OnClickCards(0);
        });
        GetNode("node_card_1").GetComponent<Button>().onClick.AddListener(() =>
        {
            OnClickCards(1);
        });
        GetNode("node_card_2").GetComponent<Button>().onClick.AddListener(() =>
        {
            OnClickCards(2);
        });
    }

    /// <summary>
    /// Pulses the card button to scale 2 and back, one second in all, then picks a Spine clip and
    /// adjusts properties. Index 0 adds 1 to [1] and 100 to [3]; index 1 adds 1 to [2] and 100 to
    /// [3]; index 2 adds 1 to [4] and 500 to [3].
    /// </summary>
    public void OnClickCards(int i)
    {
        Transform target = GetNode("node_card_" + i);
        target.transform.DOScale(2, 0.5f).OnComplete(() =>
        {
            target.transform.DOScale(1, 0.5f);
        });

        string path = "";
        if (i == 0)
        {
            path = "C_Spines/pizhuan/220316_ccps_SkeletonData";
            gameData.PlayerProperty[1] += 1;
            gameData.PlayerProperty[3] += 100;
        }
        else if (i == 1)
        {
            path = "C_Spines/kanshu/220316_chuiks_SkeletonData";
            gameData.PlayerProperty[2] += 1;
            gameData.PlayerProperty[3] += 100;
        }
        else if (i == 2)
        {
            path = "C_Spines/juzhong/220316_chuijz_SkeletonData";
            gameData.PlayerProperty[4] += 1;
            gameData.PlayerProperty[3] += 500;
        }
        // node_video stays visible while the clip plays and is hidden by the Complete handler
        // below.
        GetNode("node_video").gameObject.SetActive(true);
        SkeletonDataAsset skeletonData = Resources.Load<SkeletonDataAsset>(path);
        GetNode("node_spine").GetComponent<SkeletonGraphic>().skeletonDataAsset = skeletonData;
        // Clear resets the skeleton to the new data asset before track 0 plays "animation" once
        // without looping.
        GetNode("node_spine").GetComponent<SkeletonGraphic>().Clear();
        GetNode("node_spine").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "animation", false);
        GetNode("node_spine").GetComponent<SkeletonGraphic>().AnimationState.Complete += a =>
        {
            GetNode("node_video").gameObject.SetActive(false);
        };

    }
    public void OnVideoLoopOrPlayFinished(VideoPlayer vp)
    {
    }
    public void SetMP()
    {
        playerFlag = true;
    }
    /// <summary>
    /// When PlayerController.isTrigger is set, the animation is skipped and Continue(-1) is called
    /// after 0.05 seconds. Otherwise the roll is stored, the rolling animation shows for one second
    /// and StopDiceAnim follows.
    /// </summary>
    public void PlayDiceAnim(int diceNum)
    {
        if (PlayerController.Instance.isTrigger == true)
        {
            this.Invoke(() =>
            {
                this.Continue(-1);
            }, 0.05f);
            return;
        }
        this.diceNum = diceNum;
        GetNode("dice_anim").gameObject.SetActive(true);
        this.Invoke(() => { StopDiceAnim(); }, 1f);
    }
    private void StopDiceAnim()
    {
        GetNode("dice_anim").gameObject.SetActive(false);
        // Expects diceNum in 1..6; a roll of 4 shows diceArr[3], the "Sprites/UI/4" face, for one
        // second before Continue(-1).
        GetNode("sp_dice").GetComponent<Image>().sprite = diceArr[diceNum - 1];
        GetNode("sp_dice").gameObject.SetActive(true);
        this.Invoke(() => {
            GetNode("sp_dice").gameObject.SetActive(false);
            this.Continue(-1);
        }, 1f);
    }
    /// <summary>
    /// Tweens the camera to the player's position at z = -10 and zooms in to orthographic size 1.5;
    /// FocusOff makes the same move back to 2.5, the size LoadPlayer sets at start.
    /// </summary>
    public void FocusOn(float x, float y)
    {
        Vector3 player = gameData.Player.position;
        Camera cam = Camera.main;
        cam.transform.DOMove(new Vector3(player.x, player.y, -10), 0.85f).SetEase(Ease.InOutCirc);
        cam.DOOrthoSize(1.5f, 0.8f).SetEase(Ease.OutCirc);

    }
    public void FocusOff()
    {
        Vector3 player = gameData.Player.position;
        Camera cam = Camera.main;
        cam.transform.DOMove(new Vector3(player.x, player.y, -10), 0.85f).SetEase(Ease.InOutCirc);
        cam.DOOrthoSize(2.5f, 0.8f).SetEase(Ease.OutCirc);
    }
    /// <summary>
    /// With five properties, the condition passes only i = 1, 2 and 3; the heart count at index 4
    /// is handled by UpdateHeart.
    /// </summary>
    private void UpdateInfo()
    {
        for (int i = 1; i <= gameData.PlayerProperty.Length; i++)
        {
            if (i < 5 && i != 4)
            {
                // Runs before the number tween so UpdateExpression can still read the old
                // displayed value.
                UpdateExpression(gameData.PlayerProperty[i], i);
                DOTweenExpanding.DONumberChange(GetNode("txt_property_value_" + i).GetComponent<Text>(), gameData.PlayerProperty[i], 1f);
            }

        }
    }
    /// <summary>
    /// Compares the displayed value with the new one to pick a head expression: "kx" on a rise,
    /// "kq" on a drop. For i = 3 startValue stays 0, so no expression plays.
    /// </summary>
    private void UpdateExpression(int endValue, int i)
    {
        int startValue = 0;
        if (i < 3)
        {
            int.TryParse(GetNode("txt_property_value_" + i).GetComponent<Text>().text, out startValue);
        }
        else if (i == 4)
        {
            startValue = contentHeart.childCount;
        }
        // A start of 0 or 99 is ignored, so the first refresh from blank or zero text does not
        // change the face.
        if (startValue != 99 && startValue != 0)
        {
            if (startValue < endValue)
            {
                GetNode("sk_head").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "kx", true);
            }
            else if (startValue > endValue)
            {
                GetNode("sk_head").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "kq", true);
            }
            // Removing before adding keeps a single OnExpressionComplete subscription however
            // often values change.
            GetNode("sk_head").GetComponent<SkeletonGraphic>().AnimationState.Complete -= OnExpressionComplete;
            GetNode("sk_head").GetComponent<SkeletonGraphic>().AnimationState.Complete += OnExpressionComplete;
        }
    }
    /// <summary>
    /// Spine raises Complete at the end of each loop, so the face returns to "default" after one
    /// pass of the looping expression.
    /// </summary>
    private void OnExpressionComplete(Spine.TrackEntry a)
    {
        GetNode("sk_head").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "default", true);
    }
    public void ShowRiJiBtn()
    {
    }
    private void Update()
    {
        // time_2 is decremented here but nothing reads it.
        time -= Time.deltaTime;
        time_2 -= Time.deltaTime;
        // On reaching zero, the timer resets to one second and the properties, hearts and log
        // scroll position are refreshed.
        if (time <= 0)
        {
            time = 1;
            UpdateInfo();
            UpdateHeart();
            GetNode("scrollview_event").GetComponent<ScrollRect>().normalizedPosition = new Vector2(0, 0);
        }
    }
}
