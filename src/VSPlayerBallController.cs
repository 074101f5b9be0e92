/*
 * Moves one bowling ball per throw, either from the player's touch, keyboard or tilt input or from
 * a scripted AI, and ends the throw by despawning the ball when it passes the out-of-area
 * distance. InitBowl must run first, because FixedUpdate uses the rigidbody, shadow and camera
 * references it sets. On the player side, GetTouchInput runs each physics step until a drag sets
 * the shared static push flag. The AI side sidesteps a random number of times, pulls back, waits,
 * then rolls toward a standing pin. VSPlayerBowl marks each pin that tips and scores it, and
 * VSPlayerBowlManage stores pin start positions, hides or resets pins on events and reports which
 * pins stand.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// 控制球的移动,玩家或ai操作
/// </summary>
public class VSPlayerBallController : MonoBehaviour {

    public Transform ballTrans;

    [SerializeField]
    private float ballRadius;//Balls的半径
    Rigidbody ballRigidbody;

    private Vector3 ballPushOrigin;//Balls被推时的摄像机坐标
    private Vector3 ballPushDir;//力的方向
    private Vector3 startVector;//触摸开始位置
    /// <summary>
    /// Whether the finger was down at the last physics step that read the touch; a press and a
    /// lift are told from it, since Input's down and up last one rendered frame, and a frame can
    /// pass without a physics step.
    /// </summary>
    private bool wasTouching;

    float ballVelocity;//Ball水平移动速度
    Transform mainCamera;
    private bool isPlaySound;
    private Transform ballShadow;//圆球的影子
    private bool isController;//是否是玩家操作
    private bool isOutArea;//是否出界

    private int aiMoveTime;//ai左右移动次数
    private bool isAiShoot;//ai是否发射
    private int aiUnDownBottleCount;//ai还没被击中的瓶子数量
    private int unDownBottleNumber;//ai未倒下的瓶子的位置
    /// <summary>
    /// Starts at 4.5 and grows by acceleration every physics step after release, so a throw speeds
    /// up; only InitBowl puts it back.
    /// </summary>
    float speed = 4.5f;
    float acceleration = 0.5f;
    /// <summary>
    /// Rolling spin per step is this vector times deltaTime times speed times 2.8: at 0.02 s and
    /// speed 4.5 that is 100*0.02*4.5*2.8 = 25.2 degrees about x.
    /// </summary>
    Vector3 eulerAngleVelocity = new Vector3(100, 0, 0);

    //ai
    private static bool pushed = false;
    private float aiShootTime = 0.5f;
    private float aiBallRunTime = 0.05f;
    /// <summary>
    /// World x targets the AI picks from at random for each sidestep.
    /// </summary>
    private float[] aiPosition = { -0.2f, -0.1f, 0, 0.1f, 0.2f };
    private float moveTime = 2;
    float driftX=-0.1f;
    /// <summary>
    /// X offset of each pin by its index (0 to 9), used as the AI's aim point when some pins are
    /// down.
    /// </summary>
    float[] bottlePositionX = { 0,- 0.125f, 0.125f,- 0.25f,0 ,0.25f, - 0.375f, - 0.125f, 0.125f, 0.375f };

    private void Start()
    {


    }
    private void Update()
    {
    }

    /// <summary>
    /// 玩家控制的初始化，设置为true代表是玩家操作，false代表ai操作
    /// </summary>
    public void InitBowl(bool isController, VSPlayerBowlManage bottleManage)
    {
        // Resets all per-throw state so a pooled ball can be thrown again; calling FixedUpdate
        // before this would dereference unset references.
        this.isController = isController;

        //初始化
        ballTrans = this.transform;
        
        //影子、设置影子位置
        ballShadow = GlobalVariable.gamePool.Spawn("BallShadow", new Vector3(0, 0.1f, ballTrans.position.z), Quaternion.identity);
        // Cached because both branches of FixedUpdate move the main camera every step.
        mainCamera = Camera.main.transform;

        ballRigidbody = this.GetComponent<Rigidbody>();
        // Kinematic keeps physics from moving the ball while it is aimed or pulled back; launch
        // code turns it off.
        ballRigidbody.isKinematic = true;
        speed = 4.5f;

        // fixedDeltaTime is global, and the AI path drops it to 0.005 near the pins, so each new
        // throw restores 0.02.
        Time.fixedDeltaTime = 0.02f;

        isOutArea = false;

        // pushed is static, so every ball instance shares it; resetting here lets the next player
        // throw read input again.
        pushed = false;

        // Lets OnCollisionEnter play at most one pin sound per throw.
        isPlaySound = false;

        //ai操作时初始化数据
        if (!isController)
        {
            isAiShoot = false;
            // The integer Range excludes its upper bound, so the AI makes 0 to 3 sidesteps.
            aiMoveTime = Random.Range(0, 4);
            aiBallRunTime = 0.05f;
            aiShootTime = 0.5f;
            unDownBottleNumber = 0;
            aiUnDownBottleCount = bottleManage.GetUnDownBottleNumber();
            // With all 10 pins standing the AI keeps to a centre band instead of aiming at one
            // pin.
            if (aiUnDownBottleCount < 10)
            {
                // Returns the highest index still standing, so the AI aims at that pin's entry in
                // bottlePositionX.
                unDownBottleNumber = bottleManage.GetUnDownBottle();
            }
        }

    }
    /// <summary>
    /// 自动发射
    /// </summary>
    public void AutoShoot(bool isAi)
    {
        // Player branch repeats what an upward drag does in GetTouchInput, without the touch
        // tracking.
        if (!isAi)
        {
            pushed = true;
            ballRigidbody.isKinematic = false;
            SoundManage.Instance.RollBall();
            GameHelp.instance.StopHelpArmature();
            GameHelp.instance.PlayPhoneArmature();
            EventsManage.GetInstance().TriggerEvent(EventsKey.ShopAnim,"0");
            ballShadow.GetComponent<MeshRenderer>().enabled = true;
        }
        else
        {
            // Skips the AI pull-back and wait, going straight to the release countdown in
            // FixedUpdate.
            isAiShoot = true;
            aiBallRunTime = 0.05f;
            EventsManage.GetInstance().TriggerEvent(EventsKey.ShopAnim, "1");
        }
    }

    private void FixedUpdate()
    {
        //判断是玩家控制的球还是ai控制的球
        if (!isController)
        {
            if (!isOutArea)
            {
                //移动左右几次
                if (aiMoveTime > 0)
                {
                    // Inside FixedUpdate, Time.deltaTime returns the fixed step, so all timers
                    // here count physics time.
                    moveTime -= Time.deltaTime;
                    if (moveTime <= 0)
                    {

                        //随机值移动的位置
                        moveTime = Random.Range(0.5f, 1f);
                        // Random.Range(0, 5) picks index 0 to 4, matching the five entries of
                        // aiPosition.
                        Vector3 target = new Vector3(aiPosition[Random.Range(0, 5)], ballTrans.position.y, ballTrans.position.z);
                        //移动球和影子
                        ballTrans.DOMoveX(target.x, moveTime);
                        // The shadow tweens to the same x at a fixed height, 0.12 ahead in z, over
                        // the same duration.
                        ballShadow.DOMove(new Vector3(target.x, 0.0302f, ballTrans.position.z + 0.12f), moveTime);
                        // When this reaches zero the else branch starts the pull-back.
                        aiMoveTime--;

                    }
                }
                else
                {
                    //随机拉球发射
                    if (!isAiShoot)
                    {
                        //不能发射时把球向后拉
                        if (ballTrans.position.y <= 0.45f)
                        {
                            // Each step raises y and lowers z by 161 * 0.0001 = 0.0161 until y
                            // passes 0.45.
                            ballTrans.position = new Vector3(ballTrans.position.x,
                                ballTrans.position.y + Mathf.Abs(-161) * 0.0001f,
                                 ballTrans.position.z - Mathf.Abs(-161) * 0.0001f);
                        }
                        else
                        {
                            // Half a second of waiting after the pull-back before the AI shoots.
                            aiShootTime -= Time.deltaTime;
                            if (aiShootTime < 0)
                            {
                                isAiShoot = true;
                                EventsManage.GetInstance().TriggerEvent(EventsKey.ShopAnim, "1");
                            }
                        }
                    }
                    else
                    {
                        // At 0.02 s steps, 0.05 goes to 0.03, 0.01, then -0.01, so the ball is
                        // freed on the third step.
                        if (aiBallRunTime > 0)
                        {
                            aiBallRunTime -= Time.deltaTime;
                        }
                        else if (aiBallRunTime < 0)
                        {
                            SoundManage.Instance.RollBall();
                            ballRigidbody.isKinematic = false;
                            // Zero matches neither branch, so the sound and release happen once.
                            aiBallRunTime = 0;
                        }
                        // At 0.02 s steps, speed rises by 0.01 per step, from 4.5 to 5.0 after 50
                        // steps.
                        speed += acceleration * Time.deltaTime;
                        Quaternion deltaRotation = Quaternion.Euler(eulerAngleVelocity * Time.deltaTime * speed * 2.8f);
                        //移动逻辑
                        //为了让ai的球大体方向朝向打中直立的瓶子
                        //先获取球的位置和没打中的瓶子的位置，当球左边时右移，球右边时左移，差不多朝向时直走即可。
                        if (aiUnDownBottleCount < 10)
                        {
                            //让球朝向没有打中的瓶子的方向,不足10个瓶子时
                            if (ballTrans.position.x < bottlePositionX[unDownBottleNumber])
                            {
                                // Steers toward the target x: at speed 4.5 and 0.02 s the ball
                                // shifts 0.05*4.5*0.02 = 0.0045 sideways per step while moving
                                // 0.09 forward.
                                driftX = 0.05f;
                            }
                            else if (ballTrans.position.x > bottlePositionX[unDownBottleNumber])
                            {
                                driftX = -0.05f;
                            }
                            else
                            {
                                driftX = 0;
                            }
                            ballRigidbody.MovePosition(transform.position + new Vector3(driftX, 0, 1) * speed * Time.deltaTime);
                        }
                        else
                        {
                            //10个瓶子时
                            if (ballTrans.position.x < -0.1f)
                            {
                                // Keeps the ball within x in [-0.1, 0.1] with a stronger
                                // correction than in the aimed case.
                                driftX = 0.1f;
                            }
                            else if (ballTrans.position.x > 0.1f)
                            {
                                driftX = -0.1f;
                            }
                            else
                            {
                                driftX = 0;
                            }
                            ballRigidbody.MovePosition(transform.position + new Vector3(driftX, 0, 1) * speed * Time.deltaTime);
                        }

                        ballRigidbody.MoveRotation(ballRigidbody.rotation * deltaRotation);
                        ballShadow.position = new Vector3(ballTrans.position.x,
                       0.0302f,
                       transform.position.z + 0.12f);
                        // Past z 7 the camera jumps to the fixed battle view and physics steps
                        // four times as often.
                        if (ballTrans.position.z >= 7)
                        {
                            Time.fixedDeltaTime = 0.005f;
                            mainCamera.position = GlobalVariable.cameraBattlePosition;
                            mainCamera.rotation = Quaternion.Euler(GlobalVariable.cameraBattleRotation);

                        }
                        else
                        {
                            mainCamera.position = Vector3.Lerp(
                                   new Vector3(mainCamera.position.x,
                                   mainCamera.position.y,
                                    ballTrans.position.z - 1.3f),
                                   new Vector3(mainCamera.position.x,
                                   mainCamera.position.y,
                                   ballTrans.position.z - 1.3f),
                                   Time.deltaTime * 30
                               );
                        }

                        // Despawning waits for the next physics step, which takes the else branch.
                        if (ballTrans.position.z >= GlobalVariable.bowlOutAreaDistance)
                        {
                            isOutArea = true;
                        }
                    }
                }
            }
            else
            {
                // Returns ball and shadow to the pool and tells listeners the throw is over.
                GlobalVariable.gamePool.Despawn(this.transform);
                GlobalVariable.gamePool.Despawn(ballShadow);
                EventsManage.GetInstance().TriggerEvent(EventsKey.BowlOutArea, null);
                // Cleared so the pooled ball starts inside the area when reused.
                isOutArea = false;
            }
        }
        //玩家操作的代码
        else
        {
            // Game over also takes the despawn branch, even if the ball is still in play.
            if (!isOutArea && !GlobalVariable.isGameOver)
            {
                if (!pushed)
                {
                    // Touches in the bottom tenth of the screen are ignored, and the early return
                    // also skips the out-of-area check for that step.
                    if (Input.mousePosition.y < Screen.height / 10f)
                    {
                        return;
                    }

                    // Two or more fingers are ignored so only single-finger or mouse input aims.
                    if (Input.touchCount < 2)
                    {
                        GetTouchInput();
                    }
                }
                else
                {
                    float horizontal = Input.GetAxis("Horizontal");
                    float tilt = Input.acceleration.x;
                    // The keyboard axis wins; device tilt is used only when the axis reads zero.
                    if (horizontal == 0 && tilt != 0)
                    {
                        horizontal = tilt;
                    }

                    speed += acceleration * Time.deltaTime;
                    Quaternion deltaRotation = Quaternion.Euler(eulerAngleVelocity * Time.deltaTime * speed * 2.8f);
                    // Full input of 1 gives 0.12 units sideways per unit forward, about 0.0108 per
                    // step at speed 4.5.
                    ballRigidbody.MovePosition(transform.position + new Vector3(horizontal * 0.12f, 0, 1) * speed * Time.deltaTime);
                    ballRigidbody.MoveRotation(ballRigidbody.rotation * deltaRotation);
                    // The shadow takes the ball's x plus this step's sideways move, 0.12 ahead in
                    // z.
                    ballShadow.position = new Vector3(transform.position.x + (horizontal * 0.12f) * speed * Time.deltaTime,
                        0.0302f,
                        transform.position.z + 0.12f);
                    if (ballTrans.position.z >= 7)
                    {
                        GameHelp.instance.StopPhoneArmature();
                        mainCamera.position = GlobalVariable.cameraBattlePosition;
                        mainCamera.rotation = Quaternion.Euler(GlobalVariable.cameraBattleRotation);

                    }
                    else
                    {
                        // Below z 7 the camera follows the ball at a fixed offset.
                        mainCamera.position = ballTrans.position + GlobalVariable.cameraFollowPosition;
                    }

                }
                if (ballTrans.position.z >= GlobalVariable.bowlOutAreaDistance)
                {
                    isOutArea = true;
                }
            }
            else
            {
                GlobalVariable.gamePool.Despawn(this.transform);
                GlobalVariable.gamePool.Despawn(ballShadow);
                EventsManage.GetInstance().TriggerEvent(EventsKey.BowlOutArea, null);
                isOutArea = false;
            }
        }
    }

    /// <summary>
    /// 控制Balls移动
    /// </summary>
    void GetTouchInput()
    {
        // wasTouching turns the held-button state into a press edge, so the start point is taken
        // once per press.
        if (Input.GetMouseButton(0) && !wasTouching)
        {
            startVector = Input.mousePosition;
            VSPlayerManage.Instance.ShowAndHideScore(false);
        }

        if (Input.GetMouseButton(0))
        {
            // An upward drag longer than the scaled minimum launches the ball; later steps skip
            // this method because pushed is set.
            if (Input.mousePosition.y - startVector.y > GlobalVariable.minDragDistance * GlobalVariable.scaleX)
            {
                pushed = true;
                ballRigidbody.isKinematic = false;
                SoundManage.Instance.RollBall();
                GameHelp.instance.StopHelpArmature();
                GameHelp.instance.PlayPhoneArmature();
                EventsManage.GetInstance().TriggerEvent(EventsKey.ShopAnim, "0");
                ballShadow.GetComponent<MeshRenderer>().enabled = true;
                // Projects the finger's point plus the drag vector again, at depth 1.4, and takes
                // its world x.
                float ballMoveX = Camera.main.ScreenToWorldPoint(Input.mousePosition + (Input.mousePosition - startVector) + new Vector3(0, 0, 1.4f)).x;
                ballVelocity = ballMoveX;

                VSPlayerManage.Instance.ShowAndHideScore(false);
                // Snaps to three values: 0.5 gives 0.3, -0.4 gives -0.3, and 0.1 gives 0.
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
            //向下拉时隐藏影子并把球向后拉
            if (Input.mousePosition.y - startVector.y < 0)
            {
                // A downward drag hides the shadow.
                ballShadow.GetComponent<MeshRenderer>().enabled = false;
                if (ballTrans.position.y <= 0.45f)
                {
                    // The pull grows with drag length: a 200 pixel downward drag moves 0.02 up and
                    // back each step until y passes 0.45.
                    ballTrans.position = new Vector3(ballTrans.position.x,
                        ballTrans.position.y + Mathf.Abs(Input.mousePosition.y - startVector.y) * 0.0001f,
                         ballTrans.position.z - Mathf.Abs(Input.mousePosition.y - startVector.y) * 0.0001f);
                }
            }
            //控制球的x方向
            if (Input.mousePosition.y < 650 * GlobalVariable.scaleY)
            {
                // Only below the scaled 650 line does the ball's x follow the finger, at world
                // depth 1.4.
                ballTrans.position = new Vector3(Camera.main.ScreenToWorldPoint(Input.mousePosition + new Vector3(0, 0, 1.4f)).x, ballTrans.position.y, ballTrans.position.z);
            }
        }

        if (!Input.GetMouseButton(0) && wasTouching)
        {
            // On the release edge the start point is cleared so the next press records a new one.
            startVector = Vector3.zero;
        }
        // Stored after all checks so the next step can tell a new press from a held one.
        wasTouching = Input.GetMouseButton(0);
    }

    void RollBall()
    {
        SoundManage.Instance.RollBall();
    }



    private void OnCollisionEnter(Collision col)
    {
        if (col.gameObject.tag == "Bowl")
        {
            if (!isPlaySound)
            {
                int index = col.gameObject.GetComponent<VSPlayerBowl>().index;
                // Pin indices 0 to 5 play one hit sound variant and higher indices play the other.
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
/// <summary>
/// 保龄球脚本
/// </summary>
public class VSPlayerBowl : MonoBehaviour {

    public int index;
    public bool isScore;

    private void Start()
    {

    }

    private void Update()
    {
        
    }
    private void FixedUpdate()
    {
        // localRotation x and z are quaternion components, not degrees; 0.3 about x alone is a
        // tilt near 35 degrees.
        if (!isScore)
        {
            //判断是否倒下(x或z轴旋转分量超过0.3f)
            if (Mathf.Abs(transform.localRotation.x) > 0.3f || Mathf.Abs(transform.localRotation.z) > 0.3f)
            {
                // Latches so each pin scores and raises its event only once.
                isScore = true;
                // Credits the temporary score of whichever player VSPlayerBattleIndex marks as
                // throwing.
                if (GlobalVariable.VSPlayerBattleIndex == 1)
                {
                    VSPlayerManage.Instance.player1TempScore++;
                }
                else
                {
                    VSPlayerManage.Instance.player2TempScore++;
                }
                
                // Sends the pin's own index to BottleDown listeners.
                EventsManage.GetInstance().TriggerEvent(EventsKey.BottleDown,index);


            }
        }

    }


}
/// <summary>
/// 瓶子管理
/// </summary>
public class VSPlayerBowlManage : MonoBehaviour
{

    public GameObject[] bottles;
    /// <summary>
    /// Filled once in Init from each pin's local position, parallel to bottles.
    /// </summary>
    Vector3[] bottlesDefaultVector;//瓶子固定值
    Vector3 defaultRotation = Vector3.zero;//固定的位置

    private void Awake()
    {
        // Taken in Awake, before any pin moves, so resets return to the placed layout.
        Init();
    }
    private void OnEnable()
    {
        // Subscriptions pair with OnDisable so a disabled manager gets no clear or reset events.
        EventsManage.GetInstance().AttachEvent(EventsKey.BottleClear, ClearDownBottle);
        EventsManage.GetInstance().AttachEvent(EventsKey.BottleReset, ResetSurplus);

    }
    private void OnDisable()
    {
        EventsManage.GetInstance().DetachEvent(EventsKey.BottleClear, ClearDownBottle);
        EventsManage.GetInstance().DetachEvent(EventsKey.BottleReset, ResetSurplus);
    }

    private void Start()
    {


    }
    private void Update()
    {
        
    }
    /// <summary>
    /// 初始化
    /// </summary>
    private void Init()
    {
        bottlesDefaultVector = new Vector3[bottles.Length];
        for (int i = 0; i < bottles.Length; i++)
        {
            bottlesDefaultVector[i] = bottles[i].transform.localPosition;
        }
    }
    /// <summary>
    /// 清除倒下的瓶子效果
    /// </summary>
    private void ClearDownBottle(object data)
    {
        // Scored pins are hidden rather than destroyed.
        foreach (GameObject obj in bottles)
        {
            if (obj.GetComponent<VSPlayerBowl>().isScore)
            {
                obj.SetActive(false);
            }
        }
    }
    /// <summary>
    /// 重置剩余的瓶子到原点
    /// </summary>
    private void ResetSurplus(object data)
    {
        for (int i = 0; i < bottles.Length; i++)
        {
            // Only standing pins return to their saved positions with zero rotation; scored ones
            // keep their state.
            if (!bottles[i].GetComponent<VSPlayerBowl>().isScore)
            {
                bottles[i].transform.localPosition = bottlesDefaultVector[i];
                bottles[i].transform.localRotation = Quaternion.Euler(defaultRotation);
            }
        }
    }
    /// <summary>
    /// 获取未倒下的瓶子的位置
    /// </summary>
    /// <returns></returns>
    public int GetUnDownBottle()
    {
        // Stays 0 when every pin is scored, so the result is 0 both then and when pin 0 is the
        // only one standing.
        int bottleNumber = 0;
        // Scans down from index 9 and stops at the first standing pin, so the highest index wins.
        for (int i = 9; i > -1; i--)
        {
            if (!bottles[i].GetComponent<VSPlayerBowl>().isScore)
            {
                bottleNumber = i;
                break;
            }
        }
        return bottleNumber;
    }
    /// <summary>
    /// 获取未被击中的瓶子数量
    /// </summary>
    /// <returns></returns>
    public int GetUnDownBottleNumber()
    {
        int count = 0;
        for (int i = 0; i < bottles.Length; i++)
        {
            // Counts pins not yet scored; InitBowl compares this to 10 to choose AI aiming.
            if (!bottles[i].GetComponent<VSPlayerBowl>().isScore)
            {
                count++;
            }
        }
        return count;
    }

}
