/*
 * Turns the camera it sits on from touch input. Each LateUpdate clamps the Horizontal_Touch axis,
 * adds it to angleH scaled by horizontalAimingSpeed and frame time, and sets the camera's rotation
 * to a pure yaw of -angleH. It also eases the smoothed pivot and camera offsets toward their
 * defaults. Awake caches the starting camera-to-player distance, which the raycast helpers use as
 * ray length when testing sight lines to the player.
 */
using UnityEngine;

public class screenRotation : MonoBehaviour
{
    // Target this code is attached to
    public Transform player;
    public float angleH;
    public float angleV;

    // Default camera pivot & height
    public Vector3 pivotOffset = new Vector3(0f, 1f, 0f);
    public Vector3 camOffset = new Vector3(0f, 0.7f, -3f);
    // Lerping speed
    public float smooth = 10f;
    // Camera offset when aiming.
    public Vector3 aimPivotOffset = new Vector3(0f, 1.7f, -0.3f);
    public Vector3 aimCamOffset = new Vector3(0.8f, 0f, -1f);

    // Auto setting of camera during horizontal movement
    public float horizontalAimingSpeed = 40f;
    // Auto setting of camera during vertical movement
    public float verticalAimingSpeed = 40f;
    public float maxVerticalAngle = 30f;
    public float flyMaxVerticalAngle = 60f;
    public float minVerticalAngle = -60f;
    // Mouse influences vertical and horizontal camera angle.
    public float mouseSensitivity = 0.3f;

    // Camera field of view.
    public float sprintFOV = 100f;

    // References
    private Transform cam;
    private Vector3 relCameraPos;
    private float relCameraPosMag;
    private Vector3 smoothPivotOffset;
    private Vector3 smoothCamOffset;
    private Vector3 targetPivotOffset;
    private Vector3 targetCamOffset;

    private float defaultFOV;
    private float targetFOV;
    public float horizontalMovementValue;

    void Awake()
    {
        cam = transform;
        relCameraPos = transform.position - player.position;
        // Ray length for the sight checks is the starting distance less 0.5, for example 3.5 for a
        // camera 4 units from the player.
        relCameraPosMag = relCameraPos.magnitude - 0.5f;
        smoothPivotOffset = pivotOffset;
        smoothCamOffset = camOffset;
    }

    void LateUpdate()
    {

        // Update camera position based on target position from the player
        horizontalMovementValue = Mathf.Clamp(CnControls.CnInputManager.GetAxis("Horizontal_Touch"), -1, 1);
        // For example, full right input, speed 40 and a 0.02 s frame add 0.8 degrees; angleH is
        // not wrapped or clamped.
        angleH += horizontalMovementValue * horizontalAimingSpeed * Time.deltaTime;
        // Set camera orientation
        //setting axis for camrotation
        Quaternion ch = Quaternion.Euler(0, -angleH, 0);
        Quaternion cv = Quaternion.Euler(0, angleH, 0);
        cam.rotation = ch;
        //smooth camera off set
        targetPivotOffset = pivotOffset;
        targetCamOffset = camOffset;


        Vector3 relativeTargetPoint = player.position + cv * targetPivotOffset;
        
        Vector3 relativeCamPos = targetCamOffset;
        // Leaves z at the last value not above 0 on a 0.5 step: from -3 it steps -3, -2.5 ... 0
        // and ends at 0, while a positive start skips the loop.
        for (float i = targetCamOffset.z; i <= 0f; i += 0.5f)
        {
            relativeCamPos.z = i;
        }
        // Each frame closes smooth * deltaTime of the gap, for example 10 * 0.02 = 0.2, a fifth
        // per frame.
        smoothPivotOffset = Vector3.Lerp(smoothPivotOffset, targetPivotOffset, smooth * Time.deltaTime);
        smoothCamOffset = Vector3.Lerp(smoothCamOffset, targetCamOffset, smooth * Time.deltaTime);

      
    }

    bool DoubleViewingPosCheck(Vector3 checkPos)
    {
        // Aims at half the player's capsule height, so the player needs a CapsuleCollider.
        float playerFocusHeight = player.GetComponent<CapsuleCollider>().height * 0.5f;
        return ViewingPosCheck(checkPos, playerFocusHeight) && ReverseViewingPosCheck(checkPos, playerFocusHeight);
    }

    bool ViewingPosCheck(Vector3 checkPos, float deltaPlayerHeight)
    {
        RaycastHit hit;
        if (Physics.Raycast(checkPos, player.position + Vector3.up * deltaPlayerHeight - checkPos, out hit, relCameraPosMag))
        {
            // Only a solid collider that is not the player blocks the view; trigger colliders are
            // ignored.
            if (hit.transform != player && !hit.transform.GetComponent<Collider>().isTrigger)
            {
                return false;
            }
        }
        return true;
    }

    bool ReverseViewingPosCheck(Vector3 checkPos, float deltaPlayerHeight)
    {
        RaycastHit hit;
        if (Physics.Raycast(player.position + Vector3.up * deltaPlayerHeight, checkPos - player.position, out hit, relCameraPosMag))
        {
            if (hit.transform != player && hit.transform != transform && !hit.transform.GetComponent<Collider>().isTrigger)
            {
                return false;
            }
        }
        return true;
    }

    void OnGUI()
    {

    }
}
