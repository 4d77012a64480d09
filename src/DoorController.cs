/*
 * Swings a door about the world z axis once RotateDoor has been called. The swing stops when the
 * rotation quaternion's z component no longer exceeds a limit derived from the starting pose.
 */
using UnityEngine;

public class DoorController : MonoBehaviour
{
    private float doorStop;
    private float previousRotation;
    private float speed;
    private bool rotationEnabled;
    private AudioSource doorSound;
    // Start is called before the first frame update
    void Start()
    {
        // This is the quaternion component, not an Euler angle.
        previousRotation = this.transform.rotation.z;
        rotationEnabled = false;
        // A starting z of 0.5 gives a stop value of -0.12.
        doorStop = previousRotation * -0.24f;
        speed = 20f;
        doorSound = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        if(rotationEnabled == true && transform.rotation.z > doorStop)
        {
            transform.Rotate(0, 0, speed * Time.deltaTime, Space.World);
        }
        else
        {
            // Clearing the flag ends the swing, and another RotateDoor call is needed to move the
            // door again.
            rotationEnabled = false;
        }
    }
    public void RotateDoor()
    {
        doorSound.Play();
        rotationEnabled = true;
    }
}
