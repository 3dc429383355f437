/*
 * Provides two reusable DOTween UI animations through a persistent singleton: a horizontal slide
 * and a scale-up. Each can hide an object and reset the moved one when its tween completes.
 */
using DG.Tweening;
using UnityEngine;

public class AnimManager : SingletonWithObj<AnimManager>
{
    /// <summary>
    /// 从左到右的动画
    /// </summary>
    /// <param name="obj"> 控制的是什么物体 </param>
    /// <param name="targetX"> 动到多少 </param>
    /// <param name="moveTime"> 运动用的时间 </param>
    /// <param name="isHiddenAndBackPlace"> 运动完之后隐藏并回到原来的位置吗 </param>
    /// <param name="currentPos"> 原本的位置 </param>
    /// <param name="hiddenObj"> 需要隐藏的物体 </param>
    public void FromLeftToRight(GameObject obj, float targetX,float moveTime,bool isHiddenAndBackPlace,Vector3 currentPos,GameObject hiddenObj = null)
    {
        // The reset runs in OnComplete, so the object is hidden and moved back only after the
        // slide ends; currentPos should be the local position captured before the call.
        obj.GetComponent<RectTransform>().DOLocalMoveX(targetX, moveTime).OnComplete(() => {
            if (isHiddenAndBackPlace)
            {
                hiddenObj.SetActive(false);
                obj.transform.localPosition = currentPos;
            }
        });
    }

    /// <summary>
    /// 从小到大的动画
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="scale"></param>
    /// <param name="moveTime"></param>
    /// <param name="isHiddenAndBackPlace"></param>
    public void FromSmallToBig(GameObject obj, float scale, float moveTime, bool isHiddenAndBackPlace)
    {
        // Scale returns to 1 before the object is deactivated, so its next showing starts at
        // normal size.
        obj.GetComponent<RectTransform>().DOScale(scale, moveTime).OnComplete(() => {
            if (isHiddenAndBackPlace)
            {
                obj.transform.localScale = new Vector3(1, 1, 1);
                obj.SetActive(false);
            }
        });
    }
}
