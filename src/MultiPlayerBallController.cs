using UnityEngine;

public class MultiPlayerBallController : MonoBehaviour
{

    public Transform ballTrans;
    [SerializeField]
    private float ballRadius;
    private Rigidbody ballRigidbody;
    private Vector3 ballPushOrigin;
    private Vector3 ballPushDir;
    private Vector3 startVector;
    /// <summary>
    /// Whether the finger was down at the last physics step that read the touch; a press and a
    /// lift are told from it, since Input's down and up last one rendered frame, and a frame can
    /// pass without a physics step.
    /// </summary>
    private bool wasTouching;
    private float ballVelocity;
    private Transform mainCamera;
    private bool isPlaySound;
    /// <summary>
    /// 球的阴影
    /// </summary>
    private Transform ballShadow;

    private Vector3 eulerAngleVelocity = new Vector3(100, 0, 0);

    private bool isController;
    private bool isOutArea;

    /// <summary>
    /// 临时玩家左右滑动的距离
    /// </summary>
    private float tempAxeH;

    /// <summary>
    /// 计算球向上的速度
    /// </summary>
    private float speed = 4.5F;
    private float acceleration = 0.5F;

    private static bool pushed = false;

    // Use this for initialization
    void Start()
    {

    }

    public void InitBowl(bool isController)
    {
        this.isController = isController;

        ballTrans = transform;
        ballShadow = GlobalVariable.gamePool.Spawn("BallShadow", new Vector3(0, 0.1f, ballTrans.position.z), Quaternion.identity);
        mainCamera = Camera.main.transform;
        ballRigidbody = GetComponent<Rigidbody>();
        ballRigidbody.isKinematic = true;
        speed = 4.5f;

        Time.fixedDeltaTime = 0.02F;
        isOutArea = false;
        pushed = false;

		isPlaySound = false;
    }

    void FixedUpdate()
    {
        if (isController == false)
        {
            if (ballTrans.position.z >= 9)
            {
                GlobalVariable.gamePool.Despawn(transform);
                GlobalVariable.gamePool.Despawn(ballShadow);
            }
            return;
        }

        if (!isOutArea && !GlobalVariable.isGameOver)
        {
            if (!pushed)
            {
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
                //使球自动往前走

                float axeH = Input.GetAxis("Horizontal");
                float accelerometer = 0;
                #if UNITY_ANDROID || UNITY_IPHONE

                accelerometer = Input.acceleration.x;
                #endif
                if (axeH == 0 && accelerometer != 0)
                {
                    axeH = accelerometer;
                }
                tempAxeH = axeH;
                speed += acceleration * Time.deltaTime;
                Quaternion deltaRotation = Quaternion.Euler(eulerAngleVelocity * Time.deltaTime * speed * 2.8f);

                ballRigidbody.MovePosition(transform.position + new Vector3(axeH * 0.12f, 0, 1) * speed * Time.deltaTime);
                ballRigidbody.MoveRotation(ballRigidbody.rotation * deltaRotation);
                ballShadow.position = new Vector3(transform.position.x + axeH * 0.12F * speed * Time.deltaTime, 0.05F, transform.position.z);

                if (ballTrans.position.z >= 7)
                {
                    GameHelp.instance.StopPhoneArmature();

                    mainCamera.position = GlobalVariable.cameraBattlePosition;
                    mainCamera.rotation = Quaternion.Euler(GlobalVariable.cameraBattleRotation);
                }
                else
                {
                    mainCamera.position = ballTrans.position + GlobalVariable.cameraFollowPosition;
                }

                if (ballTrans.position.z >= 6.5)
                {
                    if (IsInvoking("SendBallPostionX"))
                    {
                        CancelInvoke("SendBallPostionX");
                    }
					//如果球已经到了前方就不再发送震动信号

					//当球超过护栏时球自动加速
					speed = 10f;
                }
            }

            if (ballTrans.position.z >= GlobalVariable.bowlOutAreaDistance)
            {
                isOutArea = true;
            }
        }
        else
        {
            GlobalVariable.gamePool.Despawn(transform);
            GlobalVariable.gamePool.Despawn(ballShadow);
            EventsManage.GetInstance().TriggerEvent(EventsKey.BowlOutArea, null);
            isOutArea = false;
        }
    }

    void GetTouchInput()
    {
        if (Input.GetMouseButton(0) && !wasTouching)
        {
            startVector = Input.mousePosition;
			MultiPlayerManage.Instance.ShowAndHideScore(false);
        }

        if (Input.GetMouseButton(0))
        {
            if (Input.mousePosition.y - startVector.y > GlobalVariable.minDragDistance * GlobalVariable.scaleX)
            {
				Singleton<GameMgr>.instance.SendShootInfo();

                pushed = true;
                InvokeRepeating("SendBallPostionX", 0.5f, 0.2f);
                ballRigidbody.isKinematic = false;
                SoundManage.Instance.RollBall();
                GameHelp.instance.StopHelpArmature();
                GameHelp.instance.PlayPhoneArmature();
                ballShadow.GetComponent<MeshRenderer>().enabled = true;
                float x = Camera.main.ScreenToWorldPoint(Input.mousePosition + (Input.mousePosition - startVector) + new Vector3(0, 0, 1.4f)).x;
                ballVelocity = x;
                if (x > 0.3f)
                {
                    ballVelocity = 0.3f;
                }
                else if (x < -0.3f)
                {
                    ballVelocity = -0.3f;
                }
                else
                {
                    ballVelocity = 0;
                }
            }
            if (Input.mousePosition.y - startVector.y < 0)
            {
                ballShadow.GetComponent<MeshRenderer>().enabled = false;
                if (ballTrans.position.y <= 0.45f)
                {
                    ballTrans.position = new Vector3(ballTrans.position.x, ballTrans.position.y + Mathf.Abs(Input.mousePosition.y - startVector.y) * 0.0001F, ballTrans.position.z - Mathf.Abs(Input.mousePosition.y - startVector.y) * 0.0001f);
                }
            }
            if (Input.mousePosition.y < 650 * GlobalVariable.scaleY)
            {
                ballTrans.position = new Vector3(Camera.main.ScreenToWorldPoint(Input.mousePosition + new Vector3(0, 0, 1.4f)).x, ballTrans.position.y, ballTrans.position.z);
            }
        }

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

    void SendBallPostionX()
    {
        Singleton<GameMgr>.instance.SendBallAcex(tempAxeH / 10);
    }

    void OnCollisionEnter(Collision col)
    {
        if (col.gameObject.tag == "Bowl" && !isPlaySound)
        {
            int index = col.gameObject.GetComponent<MultiPlayerBowl>().index;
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
