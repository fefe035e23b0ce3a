/*
 * Shows a floating tip with an optional icon and a text. It then rises 200 units over 2.3 s and
 * destroys itself.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Tips : MonoBehaviour
{
    public Text txt;
    public Image img;

    public void ShowTips(string value,int tipsType)
    {
        // Types 1 to 4 each pick an icon sprite. Any other type leaves img as the prefab set it.
        if (tipsType == 2)
        {
            img.gameObject.SetActive(true);
            img.sprite = Resources.Load<Sprite>("Sprites/UI/zhi");
        }
        else if (tipsType == 1)
        {
            img.gameObject.SetActive(true);
            img.sprite = Resources.Load<Sprite>("Sprites/UI/zhan");
        }
        else if (tipsType == 4)
        {
            img.gameObject.SetActive(true);
            img.sprite = Resources.Load<Sprite>("Sprites/UI/ming");
        }
        else if (tipsType == 3)
        {
            img.gameObject.SetActive(true);
            img.sprite = Resources.Load<Sprite>("Sprites/UI/jinqian");
        }

        txt.text = value ?? "";
        // The two-argument Vector3 sets z to 0, so the rise also moves the tip to z 0. A null
        // value shows as empty text.
        transform.DOMove(new Vector3(transform.position.x, transform.position.y + 200), 2.3f).SetEase(Ease.Linear).OnComplete(() =>
        {
            Destroy(gameObject);
        });
    }
}
