/*
 * Adds a Text extension that animates a displayed integer toward a new value, with a colour flash
 * and a scale pulse.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using Sequence = DG.Tweening.Sequence;

public static class DOTweenExpanding
{
    public static void DONumberChange(this Text target, int endValue, float duration)
    {
        int value;
        // Does nothing unless the current text parses as an integer different from endValue.
        // Example: text "10", endValue 5, duration 1: red tint for 0.5s then back, scale to 2 and
        // back to 1, and the number counts down to 5 over 1s.
        if (int.TryParse(target.text, out value))
        {
            if (value != endValue)
            {
                float halfD = duration / 2;
                Color srcColor = target.color;
                if (value > endValue)
                    target.DOColor(new Color(1, 0.25f, 0.25f), halfD).OnComplete(() => {
                        target.DOColor(srcColor, halfD);
                    });
                else
                    target.DOColor(new Color(0.25f, 1, 0.25f), halfD).OnComplete(() => {
                        target.DOColor(srcColor, halfD);
                    });

                target.transform.DOScale(2, halfD).OnComplete(() =>
                {
                    target.transform.DOScale(1, halfD);
                });
                DOTween.To(() => value, x =>
                {
                    value = x;
                    target.text = value.ToString();
                }, endValue, duration).SetTarget(target);
            }
        }
    }
}
