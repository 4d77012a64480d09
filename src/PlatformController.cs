/*
 * Moves the platform 3 units/s along its local axes by one step per call: forward is -x, back is
 * +x, left is -z and right is +z.
 */
using UnityEngine;

public class PlatformController : MonoBehaviour
{

    float speed = 3f;
    public void MovePlatform_Forward()
    {
        transform.Translate( -speed * Time.deltaTime, 0, 0);
    }

    public void MovePlatform_Back()
    {
        transform.Translate(speed * Time.deltaTime, 0, 0);
    }

    public void MovePlatform_Left()
    {
        transform.Translate(0, 0, -speed * Time.deltaTime);
    }

    public void MovePlatform_Right()
    {
        transform.Translate(0, 0, speed * Time.deltaTime);
    }
}
