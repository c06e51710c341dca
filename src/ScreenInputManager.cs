/*
 * Turns mouse or touch drags into a virtual joystick. Pressing sets an anchor, and dragging steers
 * the CharacterMotor in the pointer's direction from that anchor. Releasing stops steering.
 */
using UnityEngine;

public class ScreenInputManager : MonoBehaviour
{
    public float ControlRad;
    public Vector3 AchorPoint;
    public bool EnterControll = false;
    public CharacterMotor _chmotor;
    public GameObject allpoint;
    public GameObject RctPoint;
    void Start()
    {
        // The radius is a fifth of the screen width, for example 200 pixels on a 1000-pixel
        // screen.
        ControlRad = Screen.width * 0.2f;
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0)) {
            AchorPoint = Input.mousePosition;
            allpoint.transform.position = AchorPoint;
            EnterControll = true;
        }
        else if (Input.GetMouseButtonUp(0)) {
            EnterControll = false;
        }
        else if (EnterControll) {
            Vector3 distance = Input.mousePosition - AchorPoint;

            if (distance.magnitude > ControlRad) {
                // Pulls the anchor along so it stays ControlRad from the pointer. Steering still
                // uses the offset measured before this move.
                AchorPoint = (AchorPoint-Input.mousePosition).normalized * ControlRad +Input.mousePosition;
                allpoint.transform.position = AchorPoint;
            }

            _chmotor.MoveRotation(distance.normalized.x, distance.normalized.y);
            RctPoint.transform.position = Input.mousePosition;
        }
    }
}
