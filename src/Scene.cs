/*
 * Runs one event scene's presentation. InitScene must run before any other method, because it
 * fills in the child lookups, prefabs and event record that the others use. It loads the event
 * data for the player's current grid index, walks the player in and then types out the NPC's
 * opening lines. Outside code calls the public methods to show choice cards, run the battle
 * countdown and update health, combo, round and score labels. Card and attack clicks are sent to
 * MainFSM as events. Several animation methods call this.Continue when their last tween or delay
 * finishes.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;

public class Scene : MonoBehaviour
{
    public Transform npc;
    public Transform player;
    public Transform nodeCard;
    public Text txtNpc;
    public Text txtPlayer;
    Text txtCombo;
    Transform clickRange;
    Transform finger;
    Transform txtBattleCountdown;
    Transform nodeHp;
    Transform enemyHp;
    Transform playerHp;
    Transform handCards;
    GameObject pfbTips;
    GameObject pfbCard;
    Transform playerIntegral;
    Transform enemyIntegral;
    Transform roundNum;
    Transform roundValue;
    /// <summary>
    /// Child index of the last choice card clicked. The listeners in OnClickEvents set it, and
    /// ShowFinger reads it to index eventData.Select.
    /// </summary>
    public int selectIdx;
    /// <summary>
    /// Event record for the grid index the player held when InitScene ran. The opening lines and
    /// the choice ids read from it.
    /// </summary>
    EventData eventData;

    public void InitScene()
    {
        pfbTips = Resources.Load<GameObject>("Prefabs/pfb_tips");
        pfbCard = Resources.Load<GameObject>("Prefabs/pfb_card");

        clickRange = transform.Find("click_range");
        finger = transform.Find("sk_finger");
        txtBattleCountdown = transform.Find("txt_battle_countdown");
        nodeHp = transform.Find("node_hp");
        enemyHp = transform.Find("enemy_hp");
        playerHp = transform.Find("player_hp");
        roundNum = transform.Find("txt_roundNum");
        roundValue = transform.Find("txt_roundValue");
        // The hand-card container is the Content node inside the scroll view. CreateHandCards and
        // DestroyHandCards work on that node's children.
        handCards = transform.Find("scrollview_card").Find("Viewport").Find("Content");
        playerIntegral = transform.Find("txt_playerIntegral");
        enemyIntegral = transform.Find("txt_enemyIntegral");
        txtCombo = transform.Find("txt_combo").GetComponent<Text>();

        int curIdx = PlayerController.Instance.GridIndex;
        eventData = GameUtils.GetEventDataByIndex(curIdx);
        // Both tween targets use player.position.x read before the player starts moving, so the
        // shadow and the player land at the same x after one linear second.
        transform.Find("img_player_yy").DOMoveX(player.position.x + 700, 1).SetEase(Ease.Linear);
        SetPlayerSk();
        // The dialog, the idle loop and the opening lines wait for the walk-in to finish. InitNpc
        // and the click wiring below run at once.
        player.DOMoveX(player.position.x + 700, 1).SetEase(Ease.Linear).OnComplete(() =>
        {
            txtNpc.transform.parent.gameObject.SetActive(true);
            player.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "skin01_idle", true);
            PlayStartDescribe();
        });
        InitNpc();
        OnClickEvents();
    }
    /// <summary>
    /// Chooses the player's Spine skin from CurSkId. Zero keeps the current skin and skips
    /// reinitialising. An id not listed still reinitialises, using whatever initialSkinName already
    /// holds.
    /// </summary>
    void SetPlayerSk()
    {
        //皮肤改变或者穿搭改变时动态修改
        if (PlayerController.Instance.CurSkId != 0)
        {
            if (PlayerController.Instance.CurSkId == 10010)
            {
                player.GetComponent<SkeletonGraphic>().initialSkinName = "01_yisheng";
            }
            else if (PlayerController.Instance.CurSkId == 10011)
            {
                player.GetComponent<SkeletonGraphic>().initialSkinName = "01_bailing";
            }
            else if (PlayerController.Instance.CurSkId == 10012)
            {
                player.GetComponent<SkeletonGraphic>().initialSkinName = "01_waimai";
            }
            else if (PlayerController.Instance.CurSkId == 10013)
            {
                player.GetComponent<SkeletonGraphic>().initialSkinName = "01_gongren";
            }
            // Initialize(true) forces the skeleton to rebuild so the newly set initialSkinName is
            // applied. The walk animation is set after it, on the rebuilt state.
            player.GetComponent<SkeletonGraphic>().Initialize(true);
        }
        player.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "skin01_walk", true);
    }
    /// <summary>
    /// The tip is parented to this scene's parent, not to the scene, so DestroyScene leaves it
    /// alone. The Tips component then picks its icon, rises and destroys itself.
    /// </summary>
    public void ShowTips(string txt,int tipsType) //提示预制体
    {
        GameObject tips = Instantiate(pfbTips);
        tips.transform.SetParent(transform.parent);
        tips.transform.localPosition = new Vector3(0, 0, 0);
        tips.GetComponent<Tips>().ShowTips(txt,tipsType);
    }
    /// <summary>
    /// Loads the skeleton asset at the path GameUtils.GetSk returns for eventData.PlayerId. Clear
    /// makes the graphic rebuild from the new data. The new skeleton must contain a clip named
    /// "animation".
    /// </summary>
    void InitNpc()
    {
        var SKData = Resources.Load<SkeletonDataAsset>(GameUtils.GetSk(eventData.PlayerId));
        npc.GetComponent<SkeletonGraphic>().skeletonDataAsset = SKData;
        npc.GetComponent<SkeletonGraphic>().Clear();
        npc.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "animation", true);
    }
    public void PlayAtkAnim()
    {
    }
    /// <summary>
    /// Types each opening line into txtNpc on one shared timeline, at 0.06 s per character,
    /// starting each line one second after the previous one finishes. Example: lines of 10 and 20
    /// characters start at 0.5 s and 0.5 + 0.6 + 1 = 2.1 s. Only the last line's completion calls
    /// Continue, so with an empty StartDescribe nothing continues from here.
    /// </summary>
    void PlayStartDescribe()
    {
        float delayTime = 0.5f;
        for (int i = 0; i < eventData.StartDescribe.Count; i++)
        {
            //动态修改文本
            int tempIdx = i;
            string des = TextsModel.Instance.GetDataById(eventData.StartDescribe[i]).CN;
            float playTime = des.Length * 0.06f;
            this.Invoke(() =>
            {
                txtNpc.text = "";
                txtNpc.DOText(des, playTime).SetEase(Ease.Linear).OnComplete(() => {
                    if (tempIdx == eventData.StartDescribe.Count - 1)
                    {
                        Debug.Log("idx" + tempIdx + "startCount" + eventData.StartDescribe.Count);
                        this.Continue();
                    }
                });
            }, delayTime);
            delayTime += playTime + 1;
        }
    }
    /// <summary>
    /// The move is relative to the current position, so two calls raise the node by 600 units.
    /// </summary>
    public void PlayCardAnim()
    {
        nodeCard.DOMoveY(nodeCard.position.y + 300, 1f);
    }
    /// <summary>
    /// index is a child index of nodeCard. The icon name is loaded from Sprites/UI.
    /// </summary>
    public void ShowCard(int index, string selectDes, string icon)
    {
        Transform card = nodeCard.GetChild(index);
        card.gameObject.SetActive(true);
        card.Find("Text").GetComponent<Text>().text = selectDes;
        //给卡片添加图片
        card.Find("Image").GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/UI/" + icon);
    }
    /// <summary>
    /// Shows 3, 2, 1 in turn, each shrinking to scale 3 over 0.72 s. The first digit starts from
    /// the node's current scale, and the next two reset to 20 first. About 2.16 s later the label
    /// hides and Continue is called.
    /// </summary>
    public void PlayBattleBeginAnim()
    {
        txtBattleCountdown.gameObject.SetActive(true);
        Text txt = txtBattleCountdown.GetComponent<Text>();
        txt.text = 3.ToString();
        txtBattleCountdown.DOScale(new Vector3(3, 3, 0), 0.72f).OnComplete(() => {
            txt.text = 2.ToString();
            txtBattleCountdown.localScale = new Vector3(20, 20, 0);
            txtBattleCountdown.DOScale(new Vector3(3, 3, 0), 0.72f).OnComplete(() => {
                txt.text = 1.ToString();
                txtBattleCountdown.localScale = new Vector3(20, 20, 0);
                txtBattleCountdown.DOScale(new Vector3(3, 3, 0), 0.72f).OnComplete(() => {
                    txtBattleCountdown.gameObject.SetActive(false);
                    this.Continue();
                });
            });
        });
    }
    /// <summary>
    /// Restarts the NPC's looping clip and calls Continue after three seconds.
    /// </summary>
    public void PlayWinAnim()
    {
        npc.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "animation", true);

        this.Invoke(() => {
            this.Continue();
        }, 3);
    }
    /// <summary>
    /// Does the same as PlayWinAnim: restarts the NPC loop and continues after three seconds.
    /// </summary>
    public void PlayLoseAnim()
    {
        npc.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "animation", true);

        this.Invoke(() => {
            this.Continue();
        }, 3);
    }
    //更新血条
    public void UpdateHp(int atk, float size)
    {
        // An atk of 1 writes the player's bar and any other value writes the enemy's. size is
        // passed to HpCom unchanged.
        if (atk == 1)
        {
            playerHp.GetComponent<HpCom>().size = size;
        }
        else
        {
            enemyHp.GetComponent<HpCom>().size = size;
        }
        
    }
    /// <summary>
    /// Takes a damage number from HpPool and places it under nodeHp at a fixed local offset: (-230,
    /// -60) when atk is 1, (260, -60) for any other value.
    /// </summary>
    public void ShowHurt(int hurt,int atk,bool isCrit = false) //创建掉血对象
    {
        if (atk == 1)
        {
            Vector3 pos = new Vector3(-230, -60, 0);
            HpPool.Instance.Get().InitHp(hurt, nodeHp, pos,isCrit);
        }
        else
        {
            Vector3 pos = new Vector3(260, -60, 0);
            HpPool.Instance.Get().InitHp(hurt, nodeHp, pos,isCrit);
        }
        
    }

    public void UpdateCombo(int combo)
    {
        txtCombo.text = combo.ToString();
    }

    /// <summary>
    /// Only deactivates the cards. Their click listeners from OnClickEvents stay attached for the
    /// next time they are shown.
    /// </summary>
    public void HideCard()
    {
        for (int i = 0;i < nodeCard.childCount; i++)
        {
            nodeCard.GetChild(i).gameObject.SetActive(false);
        }
    }

    public void HideClickRange()
    {
        clickRange.gameObject.SetActive(false);
    }

    /// <summary>
    /// Turns on the finger hint, the attack area and both health bars, then picks the player's
    /// skeleton from the option id at eventData.Select[selectIdx]. Only ids 10001 and 10003 have
    /// assets here. The player is hidden during the swap and shown again after Clear.
    /// </summary>
    public void ShowFinger()
    {
        finger.gameObject.SetActive(true);
        clickRange.gameObject.SetActive(true);
        enemyHp.gameObject.SetActive(true);
        playerHp.gameObject.SetActive(true);
        player.gameObject.SetActive(false);
        SkeletonDataAsset data = null;
        if (eventData.Select[selectIdx] == 10001)
        {
            data = Resources.Load<SkeletonDataAsset>("C_Spines/damadaren/220316_dama_SkeletonData");
        }else if(eventData.Select[selectIdx] == 10003)
        {
            data = Resources.Load<SkeletonDataAsset>("C_Spines/chuichuiaoteman/220316_chuichui_SkeletonData");
        }
        player.GetComponent<SkeletonGraphic>().skeletonDataAsset = data;
        player.GetComponent<SkeletonGraphic>().Clear();
        player.gameObject.SetActive(true);
    }

    public void HideDialog()
    {
        txtNpc.transform.parent.gameObject.SetActive(false);
    }

    /// <summary>
    /// Destroys this object. Tips made by ShowTips live under the parent and stay.
    /// </summary>
    public void DestroyScene()
    {
        Destroy(gameObject);
    }

    /// <summary>
    /// Each choice card writes its index to selectIdx before ClickCard is sent, so selectIdx is
    /// already set when MainFSM receives the event. The click range sends ClickAtk with no data.
    /// </summary>
    void OnClickEvents()
    {
        //添加点击手牌事件
        for (int i = 0; i < nodeCard.childCount; i++)
        {
            int idx = i;
            nodeCard.GetChild(i).GetComponent<Button>().onClick.AddListener(() =>
            {
                selectIdx = idx;
                MainFSM.Instance.Excute(new EventType.ClickCard(idx));
            });
        }
        clickRange.GetComponent<Button>().onClick.AddListener(() =>
        {
            MainFSM.Instance.Excute(new EventType.ClickAtk());
        });
    }
    /// <summary>
    /// Types the end dialogue with alternating speakers: even indexes go to txtPlayer and odd ones
    /// to txtNpc, with 0.5 s gaps. Example: lines of 5 and 10 characters start at 0.5 s and 0.5 +
    /// 0.3 + 0.5 = 1.3 s. Only the last line's completion calls Continue.
    /// </summary>
    public void TextScroll(List<string> endDescribe)
    {
        txtPlayer.transform.parent.gameObject.SetActive(true);
        float delayTime = 0.5f;
        for (int i = 0; i < endDescribe.Count; i++)
        {
            //动态修改文本
            int tempIdx = i;
            float playTime = endDescribe[i].Length * 0.06f;
            if(i % 2 == 0)
            {
                this.Invoke(() =>
                {
                    txtPlayer.text = "";
                    txtPlayer.DOText(endDescribe[tempIdx], playTime).SetEase(Ease.Linear).OnComplete(() =>
                    {
                        if (tempIdx == endDescribe.Count - 1)
                        {
                            this.Continue();
                        }

                    });
                }, delayTime);
            }
            else
            {
                this.Invoke(() =>
                {
                    txtNpc.text = "";
                    txtNpc.DOText(endDescribe[tempIdx], playTime).SetEase(Ease.Linear).OnComplete(() =>
                    {
                        if (tempIdx == endDescribe.Count - 1)
                        {
                            this.Continue();
                        }

                    });
                }, delayTime);
            }
            delayTime += playTime + 0.5f;
        }
    }

    /// <summary>
    /// The parameter hides the field, so the caller's record is read here. The panel shows only
    /// when Select[0] and SelectType[0] are both non-zero. Types 1 to 4 choose the zhan, zhi,
    /// jinqian or ming sprite, and Select[0] is shown as the amount.
    /// </summary>
    public void ShowCost(EventData eventData)
    {
        if (eventData.Select[0] != 0 && eventData.SelectType[0] != 0)
        {
            transform.Find("node_cost").gameObject.SetActive(true);
            var img = transform.Find("node_cost").Find("img_cost");
            var txt = transform.Find("node_cost").Find("txt_cost");
            if (eventData.SelectType[0] == 2)
            {
                img.GetComponent<Image>().sprite = Resources.Load("Sprites/UI/zhi", typeof(Sprite)) as Sprite;
            }
            else if (eventData.SelectType[0] == 1)
            {
                img.GetComponent<Image>().sprite = Resources.Load("Sprites/UI/zhan", typeof(Sprite)) as Sprite;
            }
            else if (eventData.SelectType[0] == 4)
            {
                img.GetComponent<Image>().sprite = Resources.Load("Sprites/UI/ming", typeof(Sprite)) as Sprite;
            }
            else if (eventData.SelectType[0] == 3)
            {
                img.GetComponent<Image>().sprite = Resources.Load("Sprites/UI/jinqian", typeof(Sprite)) as Sprite;

            }
            txt.GetComponent<Text>().text = $"{eventData.Select[0]}";
        }
    }

    /// <summary>
    /// Unity defers Destroy to the end of the frame, so childCount and indexes stay fixed through
    /// the loop. The children still count until the frame ends.
    /// </summary>
    public void DestroyHandCards()
    {
        for (int i = 0; i < handCards.childCount; i++)
        {
            Destroy(handCards.GetChild(i).gameObject);
        }
    }

    /// <summary>
    /// round goes to roundNum and allRound to roundValue. Both labels are shown on every call.
    /// </summary>
    public void UpdateRound(int round, int allRound)
    {
        roundNum.gameObject.SetActive(true);
        roundValue.gameObject.SetActive(true);
        roundNum.GetComponent<Text>().text = $"{round}";
        roundValue.GetComponent<Text>().text = $"{allRound}";

    }

    /// <summary>
    /// A type of 1 writes the player's label and any other value the enemy's. Both labels are shown
    /// on every call.
    /// </summary>
    public void UpdateIntegral(int num, int type)
    {
        playerIntegral.gameObject.SetActive(true);
        enemyIntegral.gameObject.SetActive(true);
        if (type == 1)
        {
            playerIntegral.GetComponent<Text>().text = $"{num}";
        }
        else
        {
            enemyIntegral.GetComponent<Text>().text = $"{num}";
        }
    }

    /// <summary>
    /// Creates one card per id under handCards. Each card is named node_card followed by its id, so
    /// duplicate ids give duplicate names, and its art loads from Sprites/Cards using the Icon from
    /// CardsModel.
    /// </summary>
    public void CreateHandCards(int[] cardArray)
    {

        for (int i = 0; i < cardArray.Length; i++)
        {
            int cardId = cardArray[i];
            GameObject newCard = Instantiate(pfbCard);
            newCard.transform.SetParent(handCards);
            newCard.name = $"node_card{cardId}";
            GameObject bg = newCard.transform.Find("img_card").gameObject;

            string bgName = CardsModel.Instance.GetDataById(cardArray[i]).Icon;
            bg.GetComponent<Image>().sprite = Resources.Load("Sprites/Cards/"+bgName, typeof(Sprite)) as Sprite;
        }
        // Only the cards made by this call get a listener; cards from an earlier call keep their one.
        for (int i = handCards.childCount - cardArray.Length; i < handCards.childCount; i++)
        {
            // Each card is captured per iteration, and its Transform, not an index, is sent with
            // ClickHandCards.
            Transform card = handCards.GetChild(i);
            card.GetComponent<Button>().onClick.AddListener(() =>
            {
                MainFSM.Instance.Excute(new EventType.ClickHandCards(card));
            });
        }
    }
}
