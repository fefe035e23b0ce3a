/*
 * Floating damage number taken from HpPool. InitHp parents and places it, shows the crit label if
 * needed, prints "-" and the damage, then moves it up 350 units over 1.5 s and hands it back to
 * the pool. The pool's Put calls ResetHp, which deactivates and clears it so IsIdle reports it
 * free again.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 伤害值动画组件
/// </summary>
public class Hp : MonoBehaviour
{
    public Text txtHurt;        //伤害值
    public Text txtCrit;        //暴击文字

    public void ResetHp()       //重设HP组件
    {
        gameObject.SetActive(false);
        txtCrit.gameObject.SetActive(false);
        transform.localPosition = new Vector3(205, -310, 0);
        txtHurt.text = "";
    }

    public bool IsIdle()    //判断是否可用
    {
        if (!gameObject.activeSelf)
            return true;
        else
            return false;
    }

    private void SetParentAndPosition(Transform parent, Vector3 pos)  //设置HP组件的父节点和位置
    {
        transform.SetParent(parent);
        transform.localPosition = pos;
    }

    private void CheckCrit(bool isCrit) //如果时暴击 暴击文字的动画设置
    {
        if (isCrit)
        {
            // Crit label starts at scale 10 and shrinks to 1 in 0.5 s.
            txtCrit.transform.localScale = new Vector3(10, 10, 0);
            txtCrit.gameObject.SetActive(true);
            txtCrit.transform.DOScale(new Vector3(1, 1, 0), 0.5f);
        }
    }

    public void InitHp(int hurt, Transform parent, Vector3 pos, bool isCrit = false)  //初始化HP组件和移动动画，激活组件
    {
        SetParentAndPosition(parent, pos);
        CheckCrit(isCrit);
        // e.g. hurt 25 prints "-25".
        txtHurt.text = "-"+hurt;

        Vector3 target = new Vector3(transform.localPosition.x, transform.localPosition.y + 350, transform.localPosition.z);
        transform.DOLocalMove(target, 1.5f).SetEase(Ease.Linear).OnComplete(() =>
        {
            HpPool.Instance.Put(this);
        });
        // Activated only after its parent, position and tween are set.
        gameObject.SetActive(true);
    }
}
