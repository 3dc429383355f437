/*
 * Bobs the object 30 local units up and back every 0.8 s with an elastic ease, forever, from
 * Start.
 */
using UnityEngine;
using DG.Tweening;
public class RewardsJump : MonoBehaviour
{
    void Start()
    {
        Jump();
    }
    void Jump()
    {
        gameObject.transform.DOBlendableLocalMoveBy(new Vector3(0, 30, 0), 0.8f).SetEase(Ease.OutElastic).SetLoops(-1, LoopType.Yoyo);
    }
}
