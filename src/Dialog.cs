/*
 * Sets up and plays a reward dialog for one event. InitDialog loads the event row, builds a tip
 * prefix, applies the reward and either starts the dialog-over flow at once (event with text) or
 * sends a tip and destroys the object after 0.25 s (no text). PopDialog then shows the event's
 * text in the opponent bubble, types it out and closes the dialog. Anim plays four alternating
 * bubbles through a QSequence. PopDialog and Anim read the fields InitDialog fills, so InitDialog
 * must run first.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Dialog : MonoBehaviour
{
    MainView view;
    public Transform mineDialog, oppoDialog;
    public Text mineText, oppoText;

    /// <summary>
    /// Event row loaded by InitDialog; only index 0 of its RewardType, Reward and StartDescribe
    /// arrays is ever read.
    /// </summary>
    EventData e;
    /// <summary>
    /// Tip prefix: the type symbol plus a separator, with the reward value or card name appended
    /// when a tip is sent.
    /// </summary>
    string rewardTypeStr;
    /// <summary>
    /// Text typed by PopDialog; set only when the event has a start description, otherwise it stays
    /// null.
    /// </summary>
    string desc;

    public void InitDialog(int id)
    {
        e = EventsModel.Instance.GetDataById(id);

        // Separator choice, e.g. type 2 with reward 5 gives "✦ +5", and with reward -3 gives "✦
        // -3", because the minus comes from the number itself.
        rewardTypeStr = GetStr(e.RewardType[0]);
        if (e.RewardType[0] == (int)PropertyType.card) rewardTypeStr += "-";
        else if (e.Reward[0] < 0) rewardTypeStr += " ";
        else rewardTypeStr += " +";

        // A nonzero StartDescribe id means the event has text, whose CN string becomes desc.
        if (e.StartDescribe[0] != 0)
        {
            Debug.Log("有对话");
            desc = TextsModel.Instance.GetDataById(e.StartDescribe[0]).CN;
            MainFSM.Instance.Excute<EventType.DialogOver>(new EventType.DialogOver(e.Reward[0]));
            TypeEventSystem.Global.Send(new EventType.TipsEvent(rewardTypeStr + e.Reward[0], e.RewardType[0]));
        }         
        else
        {
            Debug.Log("无对话");
            // For a card reward the tip shows the card's Name, looked up by using Reward[0] as the
            // card id.
            if (e.RewardType[0] == (int)PropertyType.card)
                TypeEventSystem.Global.Send(new EventType.TipsEvent(rewardTypeStr + CardsModel.Instance.GetDataById(e.Reward[0]).Name, e.RewardType[0]));
            else
                TypeEventSystem.Global.Send(new EventType.TipsEvent(rewardTypeStr + e.Reward[0], e.RewardType[0]));
            this.Invoke(()=> {
                MainFSM.Instance.Excute<EventType.DialogOver>(new EventType.DialogOver(e.Reward[0]));
                Destroy(gameObject);
            },0.25f);
        }

        // The reward is applied straight away in both branches: a card id raises that card's
        // count, any other type adds Reward[0] to the player property indexed by RewardType[0].
        if (e.RewardType[0] == (int)PropertyType.card)
            CardsModel.Instance.AddCount(e.Reward[0]);
        else
            PlayerController.Instance.PlayerProperty[e.RewardType[0]] += e.Reward[0];
    }

    /// <summary>
    /// Maps types 1–4 to a symbol and 5 to an empty string; any other value gives a single space.
    /// </summary>
    internal string GetStr(int i)
    {
        string str = " ";
        switch (i)
        {
            case 1:
                str = "■";
                break;
            case 2:
                str = "✦";
                break;
            case 3:
                str = "✧";
                break;
            case 4:
                str = "●";
                break;
            case 5:
                str = "";
                break;
            default:
                break;
        }

        return str;
    }

    public void PopDialog()
    {
        Vector3 scale = new Vector3(1, 1, 1);
        Vector3 scale2 = new Vector3(0.01f, 0.01f, 0.01f);
        // Typing lasts 0.06 s per character, e.g. 20 characters take 1.2 s, and the close starts
        // at 1.2 + 1.7 = 2.9 s.
        float time = desc.Length * 0.06f;

        oppoText.text = "";

        // The bubble is placed in world space, then scales to 1 in 0.4 s while rising to local Y
        // 150 in 0.5 s; typing starts only once the rise ends.
        oppoDialog.transform.position = new Vector3(540, 1010, 1);
        oppoDialog.gameObject.SetActive(true);
        oppoDialog.DOScale(scale, 0.4f);
        oppoDialog.DOLocalMoveY(150, 0.5f).OnComplete(() =>
        {
            oppoText.DOText(desc, time).SetEase(Ease.Linear);
        });

        // Shrinks to 0.01 and drops to local Y 50, then hides, executes DialogOver, sends the tip
        // and destroys this dialog.
        this.Invoke(()=> {
            oppoDialog.transform.DOScale(scale2, 0.2f);
            oppoDialog.transform.DOLocalMoveY(50, 0.3f).OnComplete(() =>
            {
                oppoDialog.gameObject.SetActive(false);
                MainFSM.Instance.Excute<EventType.DialogOver>(new EventType.DialogOver(e.Reward[0]));
                TypeEventSystem.Global.Send(new EventType.TipsEvent(rewardTypeStr + e.Reward[0], e.RewardType[0]));
                Destroy(gameObject);
            });
        }, time+1.7f);

    }

    public void Anim()
    {
        Vector3 scale = new Vector3(1, 1, 1);
        Vector3 scale2 = new Vector3(0.01f, 0.01f, 0.01f);

        oppoDialog.transform.position = new Vector3(270, 0, 1);
        mineDialog.transform.position = new Vector3(810, 0, 1);

        // Sequence is tied to this MonoBehaviour's lifetime through MonoExtension.Sequence.
        var s = this.Sequence();
        for (int i = 0; i < 4; i++)
        {
            float time = 0;
            // Even steps use the opponent bubble with 9 characters (0.54 s of typing, close at
            // 2.44 s), odd steps use the player bubble with 12 (0.72 s, close at 2.62 s).
            if (i % 2 == 0)
            {
                string text = "aaaaaaaaa";
                time = text.Length * 0.06f;
                s.Wait(() =>
                {
                    oppoText.text = "";
                    oppoDialog.gameObject.SetActive(true);
                    oppoDialog.DOScale(scale, 0.4f);
                    oppoDialog.DOLocalMoveY(150, 0.5f).OnComplete(() =>
                    {
                        oppoText.DOText(text, time).SetEase(Ease.Linear);
                    });
                    this.Invoke(()=> {
                        oppoDialog.transform.DOScale(scale2, 0.2f);
                        oppoDialog.transform.DOLocalMoveY(0, 0.3f).OnComplete(() =>
                        {
                            oppoDialog.gameObject.SetActive(false);
                            // Continue hands the default ID -1 to Director.ContinueSequence once
                            // this bubble is hidden.
                            this.Continue();
                        });
                    }, time+1.9f);
                }, 0);
            }
            else
            {
                string text = "kkkkkkkkkkkk";
                time = text.Length * 0.06f;
                s.Wait(() =>
                {
                    mineText.text = "";
                    mineDialog.gameObject.SetActive(true);
                    mineDialog.DOScale(scale, 0.4f);
                    mineDialog.DOLocalMoveY(275, 0.5f).OnComplete(() =>
                    {
                        mineText.DOText(text, time).SetEase(Ease.Linear);
                    });
                    this.Invoke(() => {
                        mineDialog.transform.DOScale(scale2, 0.2f);
                        mineDialog.transform.DOLocalMoveY(100, 0.3f).OnComplete(() =>
                        {
                            mineDialog.gameObject.SetActive(false);
                            this.Continue();
                        });
                    }, time+1.9f);
                }, 0);
            }
        }
        // Added after the four bubble steps, so DialogOver is executed last.
        s.Then(() =>
        {
            MainFSM.Instance.Excute<EventType.DialogOver>(new EventType.DialogOver(e.Reward[0]));
        }, 0);
        this.Play(s);

    }
}
