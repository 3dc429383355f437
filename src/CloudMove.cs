/*
 * After delay seconds, slides the object to local x X over moveTime, restarting from its start
 * position on each loop, forever.
 */
using UnityEngine;
using DG.Tweening;
public class CloudMove : MonoBehaviour
{
    public float X;
    public float moveTime;
    public float delay;
    
    void Start()
    {
        Invoke("Move", delay);
    }
    
    void Move()
    {
        gameObject.transform.DOLocalMoveX(X, moveTime).SetLoops(-1);
    }
}
