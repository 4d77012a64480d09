/*
 * Moves the camera toward the target with smoothing in one of two modes, and camMode toggles
 * between them. One mode follows at a zoomable fixed offset. The other orbits a point above the
 * target, and the orbit angles change while enableMovement is held. In both modes the camera looks
 * at the target every physics step.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class CameraController : MonoBehaviour
{
    public Transform target;
    
    public float smoothSpeed = 0.125f;

    public InputAction camMode;
    public InputAction camMovement;
    public InputAction enableMovement;

    /// <summary>
    /// This is the follow-mode offset that the scroll wheel changes. Zoom limits let offset.y move
    /// in 1.5 steps between 0.5 and 11 from its start of 5.
    /// </summary>
    private Vector3 offset = new Vector3(0f, 5f, -7f);
    private Vector3 offsetRotate = new Vector3(0, 5, 0);

    /// <summary>
    /// These are orbit angles in radians. movX and movZ start equal and always change together, so
    /// x and z trace a circle while movY swings the height.
    /// </summary>
    private float movX = -1.6f;
    private float movZ = -1.6f;
    private float movY = -1.6f;
    private float fac = 4f;

    private bool changeMode = false;

    void OnEnable()
    {
        camMode.Enable();
        camMovement.Enable();
        enableMovement.Enable();
        camMode.performed += switchMode;
    }

    void OnDisable()
    {
        camMode.performed -= switchMode;
        camMode.Disable();
        camMovement.Disable();
        enableMovement.Disable();
    }

    private void FixedUpdate()
    {
        Vector2 camMoveVal = camMovement.ReadValue<Vector2>();
        float enableMoveVal = enableMovement.ReadValue<float>();

        if (!changeMode)
        {
            Vector3 desiredPosition = target.position + offset;
            // A factor of 0.125 covers one eighth of the remaining distance each physics step,
            // which gives the easing.
            Vector3 smoothedPosition = Vector3.Lerp(transform.position, desiredPosition, smoothSpeed);
            transform.position = smoothedPosition;
        }
        else
        {
            Vector3 desiredPosition = target.position + offsetRotate;
            Vector3 smoothedPosition = Vector3.Lerp(transform.position, desiredPosition, smoothSpeed);


            // Orbit input counts only while enableMovement reads exactly 1.
            if(enableMoveVal == 1 && camMoveVal.x != 0)
            {
                movX += (fac * camMoveVal.x) * Time.deltaTime;
                movZ += (fac * camMoveVal.x) * Time.deltaTime;
            }
            if(enableMoveVal == 1 && camMoveVal.y != 0)
            {
                movY += (fac * camMoveVal.y) * Time.deltaTime;
            }

            // Adding smoothSpeed times the circle's point lerps towards that point, so the offset
            // does not build up from step to step.
            smoothedPosition.x += smoothSpeed * Mathf.Cos(movX);
            smoothedPosition.z += smoothSpeed * Mathf.Sin(movZ);
            smoothedPosition.y += smoothSpeed * Mathf.Cos(movY);

            transform.position = smoothedPosition;
        }

        // Zoom reads the legacy scroll axis and changes only the follow-mode offset. The orbit
        // mode ignores it.
        if(Input.GetAxis("Mouse ScrollWheel") > 0f && offset.y > 1f)
        {
            ZoomIn();
        }
        if(Input.GetAxis("Mouse ScrollWheel") < 0f && offset.y < 10f)
        {
            ZoomOut();
        }

        transform.LookAt(target);

    }

    /// <summary>
    /// Bound to camMode.performed in OnEnable, so each press flips the mode.
    /// </summary>
    private void switchMode(InputAction.CallbackContext context)
    {
        if(changeMode == true)
        {
            changeMode = false;
        }
        else
        {
            changeMode = true;
        }      
    }

    private void ZoomIn()
    {
        // Each step lowers the camera by 1.5 and moves it 3 closer along z. ZoomOut exactly undoes
        // one step.
        offset += new Vector3(0, -1.5f, 3);
    }

    private void ZoomOut()
    {
        offset += new Vector3(0, 1.5f, -3);
    }

}
