using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Circles this object around the pivot's vertical axis at 20 degrees per second.
/// </summary>
public class CopterController : MonoBehaviour
{
    public GameObject pivot;
    public float speed;
    // Start is called before the first frame update
    void Start()
    {
        speed = 20.0f;
    }
    void Update()
    {
        transform.RotateAround(pivot.transform.position, -Vector3.up, speed * Time.deltaTime);
    }
}
