/*
 * Marks one panda slot and reports the level of the panda inside it.
 */
using UnityEngine;

public class Content : MonoBehaviour
{
    /// <summary>
    /// 判断当前格子是否有熊猫
    /// </summary>
    public bool hasPanda;


    void Start()
    {
        // Every 0.3 seconds the collider is enabled only while the slot is empty, so occupied
        // slots stop receiving collisions.
        InvokeRepeating("BoxColliderCheck", 0, 0.3f);
    }

    /// <summary>
    /// 当前位置的熊猫等级
    /// </summary>
    public int ReturnChildLevel()
    {
        // An empty slot returns 0, the same value that is saved for an empty slot.
        if (transform.childCount>0)
        {
            return transform.GetChild(0).GetComponent<ManyPanda>().Level;
        }
        return 0;
    }

    private void BoxColliderCheck()
    {
        if (hasPanda)
        {
            GetComponent<BoxCollider2D>().enabled = false;
        }
        else
        {
            GetComponent<BoxCollider2D>().enabled = true;
        }
    }

}
