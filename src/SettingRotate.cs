/*
 * Spins the object one degree about the negative z axis every frame, so its speed follows the
 * frame rate.
 */
using UnityEngine;

public class SettingRotate : MonoBehaviour
{
    void Update()
    {
        transform.Rotate(new Vector3(0, 0, -10), 1f);
    }
}
