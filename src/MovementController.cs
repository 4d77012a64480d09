/*
 * Rolls the player ball with forces along the camera target's right and forward axes. It handles
 * jumping and tagged triggers, reporting lives, crystals, level finishes and platform buttons to
 * GameManager. After the ball leaves tar it stays sticky for 1.5 s, with reduced force and no
 * jumping. While camLock reads nonzero, movement and jump input are ignored.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.InputSystem;

public class MovementController : MonoBehaviour
{

    public GameManager gameManager;

    public InputAction move;
    public InputAction jump;
    public InputAction camLock;
    private float timer;
    /// <summary>
    /// Scaled by deltaTime, so full input at 60 fps adds about 12.5 per frame.
    /// </summary>
    private float force = 750;
    private float jumpForce = 7f;
    private Rigidbody rb;
    private Vector3 camPos;
    private Vector3 direction;
    /// <summary>
    /// This is false during the sticky countdown after leaving tar.
    /// </summary>
    private bool dry = true;
    public Transform cameraTarget;
    private Material playerMaterial;

    public AudioSource jumpSound;
    public AudioSource crystalSound;
    public AudioSource powerUpSound;

    void OnEnable()
    {
        move.Enable();
        jump.Enable();
        camLock.Enable();
    }

    void OnDisable()
    {
        move.Disable();
        jump.Disable();
        camLock.Disable();
    }

    //Prüft Ball auf Kontakt
    private bool onGround;
    /// <summary>
    /// onGround is set by Environment or Finish triggers and cleared on jumping or entering tar.
    /// </summary>
    private bool onTar;
    private bool power;

    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody>();
        onTar = false;
        camPos = cameraTarget.position;
        playerMaterial = GetComponent<Renderer>().material;
        playerMaterial.color = Color.white;
    }

    // Update is called once per frame
    void Update()
    {
        if(dry == false)
        { 
            startTimer();
        }
        float camLockVal = camLock.ReadValue<float>();
        Vector2 moveVal = move.ReadValue<Vector2>();

        direction = force * moveVal.x * Time.deltaTime * cameraTarget.transform.right;
        direction += force * moveVal.y * Time.deltaTime * cameraTarget.transform.forward;

        if (camLockVal == 0)
        {
            // Full force applies only when the ball is dry and off tar. Otherwise the force is a
            // quarter, about 3.1 per frame at 60 fps.
            if (onTar == false && dry == true)
            {
                rb.AddForce(direction);
            }
            else 
            {
                rb.AddForce(direction / 4);
            }

            //Test Jump

            if (jump.triggered && onGround && dry == true)
            {
                rb.AddForce(0, jumpForce, 0, ForceMode.Impulse);
                onGround = false;
                jumpSound.Play();
            }
        }

        // Retry runs every frame below this height, and GameManager counts the lost life once.
        if(transform.position.y <= -40)
        {
            gameManager.Retry();
        } 

    }

    //Trigger-Ereignisse
    void OnTriggerEnter(Collider otherCollider)
    {
        if(otherCollider.gameObject.CompareTag("Tar"))
        {
            onTar = true;
            onGround = false;
            // Back in tar, the sticky time left from leaving it before stops; leaving restarts it.
            dry = true;
            playerMaterial.color = Color.black;
        } 
        else if (otherCollider.gameObject.CompareTag("Environment"))
        {
            onGround = true;
            onTar = false;
        }
        else if (otherCollider.gameObject.CompareTag("Finish"))
        {
            onGround = true;
            gameManager.Next();
        }
        else if (otherCollider.gameObject.CompareTag("Enemy"))
        {
            // Each entry into an Enemy trigger costs one life.
            gameManager.CountLifes();
        }
        else if (otherCollider.gameObject.CompareTag("Collectible"))
        {
            gameManager.CountCrystals(otherCollider.gameObject);
            gameManager.DestroyCrystals(otherCollider.gameObject);
            crystalSound.Play();
        }
        // This is a separate if, so the powerUp tag is checked even after an earlier branch
        // matched.
        if (otherCollider.gameObject.CompareTag("powerUp"))
        {
            // Jump force rises from 7 to 10 for the rest of this scene instance.
            jumpForce = 10;
            gameManager.DestroyCrystals(otherCollider.gameObject);
            powerUpSound.Play();
            playerMaterial.color = Color.yellow;
            power = true;
        }
    }

    /// <summary>
    /// Leaving tar starts the sticky countdown of 1.5 s.
    /// </summary>
    void OnTriggerExit(Collider otherCollider)
    {
        if (otherCollider.gameObject.CompareTag("Tar"))
        {
            dry = false;
            timer = 1.5f;
        }
    }

    /// <summary>
    /// Runs each physics step while the ball stays inside a button trigger, so the platform keeps
    /// moving.
    /// </summary>
    void OnTriggerStay(Collider otherCollider)
    {
        if (otherCollider.gameObject.CompareTag("MoveForward"))
        {
            gameManager.ActivateForwardButton();
        }
        else if (otherCollider.gameObject.CompareTag("MoveBack"))
        {
            gameManager.ActivateBackButton();
        }
        else if (otherCollider.gameObject.CompareTag("MoveLeft"))
        {
            gameManager.ActivateLeftButton();
        }
        else if (otherCollider.gameObject.CompareTag("MoveRight"))
        {
            gameManager.ActivateRightButton();
        }
    }

    /// <summary>
    /// Counts down the sticky time, which is about 90 frames at 60 fps. At zero it restores normal
    /// movement and the colour: yellow if a power-up was taken, white otherwise.
    /// </summary>
    private void startTimer()
    {
        timer -= Time.deltaTime;
        if(timer <= 0)
        {
            dry = true;
            if (power)
            {
                playerMaterial.color = Color.yellow;
            }
            else
            {
                playerMaterial.color = Color.white;
            }
                
        }
    }
}
