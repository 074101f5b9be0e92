/*
 * Drives one bowling ball from aim to exit. After InitBowl resets it, FixedUpdate reads a drag
 * through GetTouchInput until an upward swipe sets pushed. From then on, each physics step moves
 * and spins the ball, steers it by axis or tilt input, and carries the camera and a pooled shadow
 * with it. Past the out-area distance, or at game over, the ball despawns itself and raises
 * BowlOutArea.
 */
using UnityEngine;

/// <summary>
/// 滚球控制脚本
/// </summary>
public class BallController : MonoBehaviour
{
    float speed = 4.5f;                                      
    float acceleration = 0.5f;                            
    Vector3 eulerAngleVelocity = new Vector3(100, 0, 0);     
    private RaycastHit hit;
    LayerMask mask;
    public Transform ballTrans;
    [SerializeField]
    float ballRadius;
    Rigidbody ballRigidbody;
    Vector3 ballPushOrigin;
    Vector3 ballPushDir;
    Vector3 startVector;
    /// <summary>
    /// Whether the finger was down at the last physics step that read the touch; a press and a
    /// lift are told from it, since Input's down and up last one rendered frame, and a frame can
    /// pass without a physics step.
    /// </summary>
    bool wasTouching;
    float ballVelocity;
    /// <summary>
    /// Static, so every ball instance shares this flag; InitBowl clears it for each new ball.
    /// </summary>
    static bool pushed = false;
    Transform mainCamera;
    bool isPlaySound;
    private Transform ballShadow;
    private bool isOutArea;

    void Start()
    {
    }

    public void InitBowl()
    {
        ballTrans = transform;
        ballShadow = GlobalVariable.gamePool.Spawn("BallShadow", new Vector3(0, 0.1f, ballTrans.position.z), Quaternion.identity);
        mainCamera = Camera.main.transform;
        ballRigidbody = GetComponent<Rigidbody>();
        // The body stays kinematic while the ball is aimed; the push in GetTouchInput turns this
        // off.
        ballRigidbody.isKinematic = true;
        speed = 4.5f;
        // Fixes the physics step at 0.02 s, which sets the per-step speed gain and the move
        // distances in FixedUpdate.
        Time.fixedDeltaTime = 0.02f;
        isOutArea = false;
        pushed = false;
        isPlaySound = false;
    }

    void FixedUpdate()
    {
        if (!isOutArea && !GlobalVariable.isGameOver)
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

            if (!pushed)
            {
                // Presses in the bottom tenth of the screen are ignored, and the early return also
                // skips the out-area check below.
                if (Input.mousePosition.y < Screen.height / 10f)
                {
                    return;
                }
                if (Input.touchCount < 2)
                {
                    GetTouchInput();
                }
            }
            else
            {

                float inputHorizontal = Input.GetAxis("Horizontal");
                float inputPositionX = Input.acceleration.x;
                if (inputHorizontal == 0 && inputPositionX != 0)
                {
                    inputHorizontal = inputPositionX;
                }

                // Inside FixedUpdate, Time.deltaTime equals the fixed step, so at 0.02 s speed
                // grows by 0.01 each step: from 4.5 to 5 after 50 steps.
                speed += acceleration * Time.deltaTime;

               
                // At speed 4.5 the spin is 100 × 0.02 × 4.5 × 2.8 = 25.2 degrees about x per step.
                Quaternion deltaRotation = Quaternion.Euler(eulerAngleVelocity * Time.deltaTime * speed * 2.8f);
                // Sideways input is scaled by 0.12, so at speed 4.5 the ball moves 0.09 forward
                // and at most 0.0108 sideways per step.
                ballRigidbody.MovePosition(transform.position + new Vector3(inputHorizontal * 0.12f, 0, 1) * speed * Time.deltaTime);
                ballRigidbody.MoveRotation(ballRigidbody.rotation * deltaRotation);
                ballShadow.position = new Vector3(transform.position.x + inputHorizontal * 0.12f * speed * Time.deltaTime, 0.0302f, transform.position.z+0.12f);

                // Past z 7 the camera snaps to the fixed battle view; before that it trails the
                // ball by cameraFollowPosition.
                if (ballTrans.position.z >= 7)
                {
                    GameHelp.instance.StopPhoneArmature();
                    mainCamera.position = GlobalVariable.cameraBattlePosition;
                    mainCamera.rotation = Quaternion.Euler(GlobalVariable.cameraBattleRotation);
                }
                else {
                    mainCamera.position = ballTrans.position + GlobalVariable.cameraFollowPosition;
                }
            }


            // Marking the ball out sends the next FixedUpdate into the else branch, which despawns
            // the ball and raises BowlOutArea.
            if (ballTrans.position.z >= GlobalVariable.bowlOutAreaDistance)
            {
                isOutArea = true;
                GlobalVariable.gamePool.Despawn(ballShadow);
            }
        }
        else
        {
            GlobalVariable.gamePool.Despawn(transform);
            
            EventsManage.GetInstance().TriggerEvent(EventsKey.BowlOutArea);
        }
    }

    void GetTouchInput()
    {
        // A press is a button that is down now but was not down at the last read; its position
        // becomes the drag origin.
        if (Input.GetMouseButton(0) && !wasTouching)
        {
            startVector = Input.mousePosition;
        }
        if (Input.GetMouseButton(0))
        {
            // The push happens once the finger is more than minDragDistance × scaleX above the
            // origin.
            if (Input.mousePosition.y - startVector.y > GlobalVariable.minDragDistance * GlobalVariable.scaleX)
            {
                pushed = true;
                ballRigidbody.isKinematic = false;
				SoundManage.Instance.RollBall();
                GameHelp.instance.StopHelpArmature();
                GameHelp.instance.PlayPhoneArmature();
                ballShadow.GetComponent<MeshRenderer>().enabled = true;
                float ballMoveX = Camera.main.ScreenToWorldPoint(Input.mousePosition + (Input.mousePosition - startVector) + new Vector3(0, 0, 1.4f)).x;
                ballVelocity = ballMoveX;
                if (ballMoveX > 0.3f)
                {
                    ballVelocity = 0.3f;
                }
                else if (ballMoveX < -0.3f)
                {
                    ballVelocity = -0.3f;
                }
                else
                {
                    ballVelocity = 0;
                }

            }
            // Dragging below the origin hides the shadow and, while the ball's y is at most 0.45,
            // lifts it and pulls it back 0.0001 per pixel each step. A 200-pixel pull moves it
            // 0.02 up and 0.02 back.
            if (Input.mousePosition.y - startVector.y < 0)
            {
                ballShadow.GetComponent<MeshRenderer>().enabled = false;
                if (ballTrans.position.y <= 0.45f)
                {
                    ballTrans.position = new Vector3(ballTrans.position.x, ballTrans.position.y + Mathf.Abs(Input.mousePosition.y - startVector.y) * 0.0001f,
                        ballTrans.position.z - Mathf.Abs(Input.mousePosition.y - startVector.y) * 0.0001f);
                }
            }
            // Below 650 scaled pixels, the ball's x follows the finger projected at depth 1.4.
            if (Input.mousePosition.y < 650 * GlobalVariable.scaleY)
            {
                ballTrans.position = new Vector3(Camera.main.ScreenToWorldPoint(Input.mousePosition + new Vector3(0, 0, 1.4f)).x, ballTrans.position.y, ballTrans.position.z);
            }
        }
        // On release the origin is cleared, so the next press starts a fresh drag.
        if (!Input.GetMouseButton(0) && wasTouching)
        {
            startVector = Vector3.zero;
        }
        wasTouching = Input.GetMouseButton(0);
    }

    void RollBall()
    {
		SoundManage.Instance.RollBall();
    }

    private void OnCollisionEnter(Collision col)
    {
        if (col.gameObject.tag == "Bowl" )
        {
            // Only the first pin contact of this ball plays a sound; pins with index up to 5 pass
            // true, the others false.
            if (!isPlaySound)
            {
                int index = col.gameObject.GetComponent<Bowl>().index;
                if (index <= 5)
                {
                    SoundManage.Instance.BowlHit(true);
                }
                else
                {
                    SoundManage.Instance.BowlHit(false);
                }
                isPlaySound = true;
            }
        }
    }
}
