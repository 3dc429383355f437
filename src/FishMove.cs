/*
 * Swims the object toward a random target at a random whole speed of 20 to 49 per second, turning
 * its right side toward the target, and picks a new target and speed once within 5 units.
 */
using UnityEngine;

public class FishMove : MonoBehaviour
{
    float speed;
    Vector3 pos;      //目标位置
    public Transform a;

    void Start()
    {
        Ran();
    }
    void Update()
    {
        Move();
    }
    void Ran()  //随机位置
    {
        Vector3 ranpos = new Vector3(Random.Range(-360, 360), Random.Range(-100, 100), Random.Range(-100, 100)); //随机产生一个位置的随机值
        // The random point is offset by the current world position and then used as a local
        // position.
        pos = ranpos - transform.position;
        speed = Random.Range(20, 50);
    }
    void Move()
    {
        transform.localPosition = Vector3.MoveTowards(transform.localPosition, pos, speed * Time.deltaTime);  //物体的自身位置趋向于目标位置
        Vector2 a = pos - transform.localPosition;  //差值
        transform.right = a;                        //使得物体的子物体面向方向为右
        //当差值小于一定范围时，切换过程
        if (Vector3.Distance(transform.localPosition, pos) <= 5)
        {
            Ran();
        }
    }
}
