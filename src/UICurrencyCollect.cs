/*
 * Bursts currency icons around this object and flies each one to a target, removing it on arrival.
 */
using DG.Tweening;
using UnityEngine;

public class UICurrencyCollect : MonoBehaviour
{
    /// <summary>
    /// 货币图标模板
    /// </summary>
    public GameObject currencyTemplate;

    /// <summary>
    /// 爆出count个货币图标并飞向目标位置
    /// </summary>
    public void BoombToCollectCurrency(int count, Vector3 targetPos)
    {
        for (int i = 0; i < count; i++)
        {
            GameObject icon = Instantiate(currencyTemplate, transform);
            icon.SetActive(true);
            icon.transform.localPosition = Vector3.zero;
            Sequence sequence = DOTween.Sequence();
            sequence.Append(icon.transform.DOLocalMove(new Vector3(Random.Range(-120f, 120f), Random.Range(-120f, 120f), 0), 0.3f));
            sequence.Append(icon.transform.DOMove(targetPos, Random.Range(0.4f, 0.7f)));
            sequence.OnComplete(() => Destroy(icon));
        }
    }
}
