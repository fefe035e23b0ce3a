/*
 * Fills an HP bar, also in edit mode, by shifting the bar image left behind a mask sized to match
 * it.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 游戏对象HP长条
/// </summary>
[ExecuteInEditMode]
public class HpCom : MonoBehaviour
{
    public Image hpBar;
    public GameObject mask;
    [Range(0,1)]
    public float size;

    private void Update()
    {
        float wid = hpBar.transform.GetComponent<RectTransform>().rect.width;
        float hei = hpBar.transform.GetComponent<RectTransform>().rect.height;

        //设置遮罩的大小为HP长条的大小
        mask.transform.GetComponent<RectTransform>().sizeDelta = new Vector3(wid, hei);
        // Offset is wid·(size−1): with width 200, size 1 gives 0, 0.25 gives −150 and 0 gives
        // −200, moving the bar fully out of the mask.
        hpBar.transform.localPosition = new Vector3(wid * size - wid, 0, 0);
    }
}
