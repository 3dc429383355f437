/*
 * Floats a Text upward while fading it in, holds it, then floats it higher while fading it out,
 * all in one DOTween sequence.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class TextMove : MonoBehaviour
{
    private Text text;
    private Vector3 originalPos;

    private void TextMoved(Text text)
    {
        RectTransform rect = text.rectTransform;
        originalPos = rect.localPosition;
        Color c = text.color;
        text.color = new Color(c.r, c.g, c.b, 0);
        Sequence sequence = DOTween.Sequence();
        Tweener t1 = rect.DOLocalMoveY(rect.localPosition.y + 70, 0.5f, false);
        Tweener t2 = rect.DOLocalMoveY(rect.localPosition.y + 140, 0.5f, false);
        Tweener c1 = text.DOColor(new Color(c.r, c.g, c.b, 1f), 0.5f);
        Tweener c2 = text.DOColor(new Color(c.r, c.g, c.b, 0f), 0.5f);
        // Join runs each colour tween alongside the move appended just before it, so the steps are
        // a 0.5 s rise and fade in, a 1 s pause, then a 0.5 s rise and fade out.
        sequence.Append(t1);
        sequence.Join(c1);
        sequence.AppendInterval(1f);
        sequence.Append(t2);
        sequence.Join(c2);
        sequence.OnComplete(() => text.rectTransform.localPosition = originalPos);
    }
}
