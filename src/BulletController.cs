/*
 * Turns the cannon tower toward the player every frame and, on a repeating timer, fires one
 * gravity-free projectile at where the player is at that moment. It then destroys the projectile
 * and restarts the cycle.
 */
using UnityEngine;

public class BulletController : MonoBehaviour
{
    public GameObject bulletPrefab;
    private GameObject bullet;
    public GameObject cannonTower;
    private Vector3 direction;
    private Vector3 playerPos;
    private Vector3 spawnPos;
    private Quaternion towerRot;
    public Transform playerTarget;
    public Transform spawnPoint;
    public float pauseTime;
    public float speed = 0.8f;
    private float timer;
    private bool ballSpawned;
    private AudioSource bulletSound;

    void Start()
    {
        bullet = null;
        // Overrides any Inspector value, so each cycle waits 1.5 s before firing.
        pauseTime = 1.5f;
        timer = 0;
        ballSpawned = false;
        spawnPos = spawnPoint.position;
        bulletSound = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        playerPos = playerTarget.position;
        timer += Time.deltaTime;
        cannonTower.transform.LookAt(new Vector3(playerPos.x, 10000, playerPos.z));
        cannonTower.transform.Rotate(0,90,0);
        // With pauseTime 1.5 the shot fires once the timer passes 1.5 s, and ballSpawned limits it
        // to one shot until the reset at 4.5 s.
        if (timer >= pauseTime && timer <= pauseTime * 3 && ballSpawned == false)
        {
            bullet = Instantiate(bulletPrefab, transform.position, Quaternion.identity);
            ballSpawned = true;
            // The impulse grows with distance: a player 10 units from the spawn point with speed
            // 0.8 gets an impulse of magnitude 8.
            direction = playerPos-spawnPos;
            direction *= speed;
            Rigidbody rb = bullet.GetComponent<Rigidbody>();
            rb.useGravity = false;
            rb.AddForce(direction, ForceMode.Impulse);
            bulletSound.Play();
        }
        else if (timer >= pauseTime * 3)
        {
            // Removes the projectile whether or not it hit anything.
            Destroy(bullet);
            ballSpawned = false;
            timer = 0;
        }
    }
}
