/*
 * Shows an event's choice panel. InitSelect must be called before Start runs, because Start reads
 * the event record to fill each option's text, icon and click handler and then calls Anim. Anim
 * types the opening lines into desc, and after the last one ShowSelect slides the options out.
 * Clicks reach MainFSM as ClickSelect with the option index. After that, TextScroll, ShowOwner and
 * KillSelf run the closing animations, each ending in this.Continue.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Select : MonoBehaviour
{
    EventData eventData;
    public GameObject btnUp;
    public GameObject btnDown;
    public GameObject btnLeft;
    public GameObject btnRight;
    /// <summary>
    /// txts and icons run in parallel: option i uses txts[i] and icons[i], and its button is
    /// txts[i]'s parent. Both arrays need at least Select.Count entries.
    /// </summary>
    public Text[] txts;
    public Image[] icons;
    public Text desc;
    public Text owner;
    public void InitSelect(EventData eventData)
    {
        this.eventData = eventData;
    }

    void Start()
    {
        //动态添加按钮
        for (int i = 0; i < eventData.Select.Count; i++)
        {
            // SelectDescribe and SelectIcon must hold an entry at each index that Select has.
            Text txt = txts[i];
            Image icon = icons[i];
            txt.text = TextsModel.Instance.GetDataById(eventData.SelectDescribe[i]).CN;
            icon.sprite = Resources.Load<Sprite>("Sprites/UI/" + eventData.SelectIcon[i]);
            icon.SetNativeSize();
            Transform father = txt.gameObject.transform.parent;
            int index = i;
            father.GetComponent<Button>().onClick.AddListener(() => {
                MainFSM.Instance.Excute(new EventType.ClickSelect(index)); });
        }
        Anim();
    }

    /// <summary>
    /// Converts the player's world position to screen space with the main camera and places the
    /// owner bubble there, taking z from the owner text. The bubble then scales to 0.85 and rises
    /// 550 units, and Continue runs when the 0.4 s rise ends.
    /// </summary>
    public void ShowOwner()
    {
        Vector3 position = Camera.main.WorldToScreenPoint(PlayerController.Instance.Player.position);
        owner.transform.parent.position = new Vector3(position.x, position.y, owner.transform.position.z);
        owner.transform.parent.gameObject.SetActive(true);
        owner.transform.parent.DOScale(new Vector3(0.85f, 0.85f, 1), 0.3f);
        owner.transform.parent.DOMoveY(owner.transform.parent.position.y + 550, 0.4f).OnComplete(() => { this.Continue(); });
    }

    /// <summary>
    /// Index 0 reads EndDescribe1, index 1 reads EndDescribe2, and any other index reads
    /// EndDescribe3. A zero id anywhere returns null and drops the lines already gathered. An empty
    /// list gives an empty result.
    /// </summary>
    List<string> GetEndDes(int index)
    {
        List<string> endDes = new List<string>();
        if (index == 0)
        {
            for (int i = 0; i < eventData.EndDescribe1.Count; i++)
            {
                if (eventData.EndDescribe1[i] == 0)
                {
                    return null;
                }
                endDes.Add(TextsModel.Instance.GetDataById(eventData.EndDescribe1[i]).CN);
            }
        }
        else if (index == 1)
        {
            for (int i = 0; i < eventData.EndDescribe2.Count; i++)
            {
                if (eventData.EndDescribe2[i] == 0)
                {
                    return null;
                }
                endDes.Add(TextsModel.Instance.GetDataById(eventData.EndDescribe2[i]).CN);
            }
        }
        else
        {
            for (int i = 0; i < eventData.EndDescribe3.Count; i++)
            {
                if (eventData.EndDescribe3[i] == 0)
                {
                    return null;
                }
                endDes.Add(TextsModel.Instance.GetDataById(eventData.EndDescribe3[i]).CN);
            }
        }
        
        return endDes;
    }

    /// <summary>
    /// Even lines type into owner and odd lines into desc, 0.06 s per character with one-second
    /// gaps. A null or empty result still calls Continue, after 0.1 s.
    /// </summary>
    public void TextScroll(int index)
    {
        List<string> endDescribe = GetEndDes(index);
        if ( endDescribe != null && endDescribe.Count > 0)
        {
            float delayTime = 0.5f;
            for (int i = 0; i < endDescribe.Count; i++)
            {
                //动态修改文本
                int tempIdx = i;
                float playTime = endDescribe[i].Length * 0.06f;
                if (i % 2 == 0)
                {
                    this.Invoke(() =>
                    {
                        owner.text = "";
                        owner.DOText(endDescribe[tempIdx], playTime).SetEase(Ease.Linear).OnComplete(() =>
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
                        desc.text = "";
                        desc.DOText(endDescribe[tempIdx], playTime).SetEase(Ease.Linear).OnComplete(() =>
                        {
                            if (tempIdx == endDescribe.Count - 1)
                            {
                                this.Continue();
                            }

                        });
                    }, delayTime);
                }

                delayTime += playTime + 1;
            }
        }
        else
        {
            this.Invoke(() =>
            {
                this.Continue();
            }, 0.1f);
        }
        
    }

    /// <summary>
    /// Hides the parent of every option text, which is the option's button, whether or not that
    /// option was used.
    /// </summary>
    public void RefreshDelayDelete()
    {
        for (int i = 0; i < txts.Length; i++)
        {
            txts[i].transform.parent.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Shrinks btnUp to 0.01 over 0.2 s while moving it to world y 950 over 0.3 s. When the move
    /// ends, Continue is called and then the whole panel is destroyed.
    /// </summary>
    public void KillSelf()
    {
        Vector3 targetScale = new Vector3(0.01f, 0.01f, 0.01f);
        btnUp.transform.DOScale(targetScale, 0.2f);
        btnUp.transform.DOMoveY(950, 0.3f).OnComplete(() =>
        {
            this.Continue();
            Destroy(gameObject);
        });

    }

    /// <summary>
    /// Scales the desc panel to 1 and moves it to local y 187, then types the opening lines on the
    /// same timeline as TextScroll. The last line's completion calls ShowSelect instead of
    /// Continue.
    /// </summary>
    public void Anim()
    {
        desc.transform.parent.gameObject.SetActive(true);
        desc.transform.parent.transform.DOScale(new Vector3(1, 1, 1), 0.3f);

        desc.transform.parent.transform.DOLocalMoveY(187, 0.4f);
        float DelayTime = 0.5f;
        for (int i = 0; i < eventData.StartDescribe.Count; i++)
        {
            int tempIdx = i;
            string des = TextsModel.Instance.GetDataById(eventData.StartDescribe[i]).CN;
            float playTime = des.Length * 0.06f;
            this.Invoke(() =>
            {
                desc.text = "";
                desc.DOText(des, playTime).SetEase(Ease.Linear).OnComplete(() => {
                    if (tempIdx == eventData.StartDescribe.Count - 1)
                    {
                        //显示其他选项
                        ShowSelect();
                    }

                });
            }, DelayTime);
            DelayTime += playTime + 1f;
           
        }
    }

    /// <summary>
    /// After one second, activates each option and scales it to 0.7. Option 0 moves to local x
    /// -203, option 1 to 203 and option 2 to local y -206. Any option past index 2 only scales.
    /// </summary>
    void ShowSelect()
    {
        Vector3 scale = new Vector3(0.7f, 0.7f, 1f);
        this.Invoke(() =>
        {
            for (int i = 0; i < eventData.Select.Count; i++)
            {
                int index = i;
                Transform father = txts[i].gameObject.transform.parent;
                father.gameObject.SetActive(true);
                if (index == 0) { father.DOLocalMoveX(-203, 0.5f); };
                if (index == 1) { father.DOLocalMoveX(203, 0.5f); };
                if (index == 2) { father.DOLocalMoveY(-206f, 0.5f); };
                father.DOScale(scale, 0.4f);
            }
            return;
        }, 1);
    }
}
