/*
 * Fires one cannonball along world x, in the direction set by shootLeft, after a random delay of
 * 0.3 to 0.6 s. It destroys the ball later and then draws a new delay for the next cycle.
 */
using System;
using UnityEngine;

public class CannonController : MonoBehaviour
{
    public GameObject cannonBallPrefab;
    private GameObject cannonBall;
    public Vector3 speed;
    public float pauseTime;
    private float timer;
    private float clearTimer;
    private bool ballSpawned;
    public bool shootLeft;
    private AudioSource cannonSound;
    // Start is called before the first frame update
    void Start()
    {
        cannonBall = null;
        // This overrides any Inspector value for speed.
        speed = new Vector3(50f, 0, 0);
        pauseTime = UnityEngine.Random.Range(0.3f, 0.6f);
        timer = 0;
        ballSpawned = false;
        cannonSound = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        timer += Time.deltaTime;
        // With a delay of 0.5 the shot fires between 0.5 and 1.5 s, and the cycle resets at 5 s.
        if (timer >= pauseTime && timer <= pauseTime * 3 && ballSpawned == false)
        {
            cannonBall = Instantiate(cannonBallPrefab, transform.position, Quaternion.identity);
            ballSpawned = true;
            Rigidbody rb = cannonBall.GetComponent<Rigidbody>();
            if (shootLeft == false)
            {
                rb.AddForce(speed, ForceMode.Impulse);
            }
            else
            {
                rb.AddForce(-speed, ForceMode.Impulse);
            }
            cannonSound.Play();
        }
        else if (timer >= pauseTime*10)
        {
            ballSpawned = false;
            timer = 0;
            pauseTime = UnityEngine.Random.Range(0.3f, 0.6f);
            // The new delay is picked before this runs, but the ball destroyed here is the one
            // from the ending cycle.
            Destroy(cannonBall); 
        }
    }
}
