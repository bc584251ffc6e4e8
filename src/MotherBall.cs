/*
 * Moves one word ball through an arc in local UI coordinates, one step per physics tick.
 * ResetAllSetting loads a GameModeData, places the ball at y 0 and picks a random peak height.
 * From that height it derives a deceleration, a flight length in ticks and a sideways step per
 * tick. FixedUpdate then raises the ball until its speed reaches zero, may pause it at the top,
 * and lets it fall. Once the ball drops below y -50 it goes back to CutWordController.Instance.
 * The ballStopping flag keeps the ball still before the first reset and after teardown.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using BallObjectPool;
using System;

public class MotherBall : MonoBehaviour
{

    private float ballSize;

    private const float BALL_FLOAT_SECOND = 3;

    private float screenTopBoundary;
    private float screenMiddleBoundry;
    private float screenWidth;

    private float screenLeftBoundry;
    private float screenRightBoundry;

    private float parabolicDistancePerS;

    private float ballFloatTime;

    private const int SCREEN_DOWN_BOUNDARY = -50;

    public Text ballWord;

    public GameObject ball;
    public GameObject ballArea;

    /// <summary>
    /// Shared by all balls and seeded from a new Guid's hash; it picks the start column and the
    /// sideways direction.
    /// </summary>
    private static readonly System.Random random = new System.Random(Guid.NewGuid().GetHashCode());

    private float _endPositionY;
    /// <summary>
    /// Computes a peak the first time it is read after a reset, but ResetAllSetting already
    /// computes one, so reads normally return that value.
    /// </summary>
    public float endPositionY
    {
        get
        {
            if (!isCalEndPositionY)
            {
                CalEndPositionY();
            }
            return _endPositionY;
        }
    }
    private float heighDistance;

    private bool isCalEndPositionY;

    /// <summary>
    /// Latches: once the speed first reaches zero the ball keeps falling for the rest of the
    /// flight.
    /// </summary>
    public bool IsBallShoudGoDown()
    {

        if (!hasTouchTop)
        {
            hasTouchTop |= IsBallTouchTop();
        }
        return hasTouchTop;
    }

    private bool hasTouchTop = false;
    private bool hasStoped = false;
    public bool cutInBall = false;
    private float stoppingTimeMax;
    private float stoppingTimeMin;

    private float moveSpeed;

    private float ballParabolic;
    private float ballParabolicRange;
    [SerializeField]
    private float moveAcc;

    private Vector3 movePos;
    public int startPointMode;
    public int stopAtTopMode;

    public int ballType;
    public int ballPoint;

    private Boolean ballStopping = true;

    /// <summary>
    /// Fixed start x positions used by start mode 0.
    /// </summary>
    private int[] positionXList = new int[] { -250, -150 ,0, 150, 250 };

    /// <summary>
    /// Mode 1 freezes the ball once at the peak for a random time, and CancelBallStopping then lets
    /// it fall. FixedUpdate checks this before IsBallShoudGoDown, where hasTouchTop is latched, so
    /// the pause starts one tick after the peak is found. Other modes return the flag unchanged.
    /// </summary>
    public bool IsBallShoudPause()
    {
        switch (stopAtTopMode)
        {
            case 1:
                if (hasTouchTop && !hasStoped)
                {
                    hasStoped = true;
                    ballStopping = true;
                    double stopTime = UnityEngine.Random.Range(stoppingTimeMax, stoppingTimeMin);
                    // Invoke finds the method by its name string, so renaming CancelBallStopping
                    // breaks the resume without a compile error.
                    Invoke("CancelBallStopping", (float)stopTime);
                }
                return ballStopping;
            case 0:
            default:
                return ballStopping;
        }
    }

    private void GetBallTransformValue()
    {
        RectTransform rt = (RectTransform)ball.transform;
        ballSize = rt.rect.width;
    }

    private void CancelBallStopping()
    {
        ballStopping = false;
    }

    void Awake()
    {
        GetBallTransformValue();
    }

    private void CallBallFloatTime()
    {
        // Ticks spent rising plus ticks spent falling: speed 20 with acceleration 1 gives 40.
        ballFloatTime = moveSpeed / moveAcc * 2;
    }

    void FixedUpdate()
    {
        // A pause takes priority over movement, but the bounds check below still runs while
        // paused.
        if (IsBallShoudPause())
        {
        }
        else if(IsBallShoudGoDown())
        {
            ballGoDown();
        }
        else
        {
            ballGoUp();
        }

        if(IsOutOfBound())
        {
            TearDownSetting();
            CutWordController.Instance.ReturnBall(this.ball);
        }

    }

    public void ballGoUp()
    {
        // Adds the current speed to y, then slows it; x moves by the signed sideways step.
        movePos = new Vector3(parabolicDistancePerS, moveSpeed, 0);
        this.ball.transform.localPosition += movePos;
        moveSpeed -= moveAcc;
    }

    public void ballGoDown()
    {
        // Both parts are negated and then subtracted, so x keeps the same direction as on the way
        // up while y falls by a speed that grows each tick.
        movePos = new Vector3(parabolicDistancePerS * -1, moveSpeed, 0);
        this.ball.transform.localPosition -= movePos;
        moveSpeed += moveAcc;
    }

    private void InitBallPosiction()
    {
        switch (startPointMode)
        {
            case 0:
                this.ball.transform.localScale = Vector3.one;
                this.ball.transform.localPosition = new Vector3(positionXList[random.Next(0, positionXList.Length)], 0, 0);
                break;
            case 1:
                this.ball.transform.localPosition = new Vector3(UnityEngine.Random.Range(screenLeftBoundry, screenRightBoundry), 0, 0);
                this.ball.transform.localScale = Vector3.one;
                break;
        }
    }

    private void CalBallACC()
    {
        // Uses v squared = 2ah. Speed 20 and height 200 give 400 / 400 = 1 per tick. With
        // whole-tick steps the ball climbs 20 + 19 + ... + 1 = 210, a little past the target.
        this.moveAcc = Mathf.Pow(moveSpeed, 2) / (2 * heighDistance);
    }

    private float CalBallParabolicDistance()
    {
        // A fraction of the area width: width 800 with ballParabolic 0.2 and range 0.1 gives a
        // distance from 160 to 240.
        return screenWidth * UnityEngine.Random.Range(ballParabolic, ballParabolic + ballParabolicRange);
    }

    private void CalBallWidthBoundary()
    {
        // Keeps the whole ball inside an area centred on x 0: width 800 and ball size 100 give
        // -350 to 350.
        screenLeftBoundry = (screenWidth / 2) * -1 + ballSize / 2;
        screenRightBoundry = screenWidth / 2 - ballSize / 2;
    }

    private void CalBallParabolicDistancePerSecond()
    {
        float parabolicDistance = CalBallParabolicDistance();
        // The distance is spread over the flight's tick count, so the total sideways travel equals
        // it.
        parabolicDistancePerS = parabolicDistance / ballFloatTime;
        // Coin flip. Case 0 goes left when the full distance still clears the left edge, otherwise
        // right. Case 1 goes right unless that would cross the right edge.
        switch (random.Next(2))
        {
            case 0:
                if (this.ball.transform.localPosition.x - parabolicDistance > screenLeftBoundry)
                {
                    parabolicDistancePerS = parabolicDistancePerS * -1;
                }
                break;
            case 1:
                if (this.ball.transform.localPosition.x + parabolicDistance > screenRightBoundry)
                {
                    parabolicDistancePerS = parabolicDistancePerS * -1;
                }
                break;
        }
    }

    private bool IsBallTouchTop()
    {
        // Speed drops each tick on the way up, so zero or below marks the peak.
        return moveSpeed <= 0;
    }

    private void CalEndPositionY()
    {
        // The peak is drawn between the middle and top boundaries, and the climb is measured from
        // the current y.
        _endPositionY = UnityEngine.Random.Range(screenMiddleBoundry, screenTopBoundary);
        heighDistance = _endPositionY - this.ball.transform.localPosition.y;
        // ResetAllSetting clears the flag just before this call, so the toggle leaves it set.
        isCalEndPositionY = !isCalEndPositionY;
    }

    public bool IsOutOfBound()
    {
        return this.ball.transform.localPosition.y < SCREEN_DOWN_BOUNDARY;
    }

    public void ResetAllSetting(GameModeData data)
    {
        isCalEndPositionY = false;
        this.moveSpeed = data.ballSpeed;

        this.hasTouchTop = false;
        this.hasStoped = false;
        this.cutInBall = false;
        this.startPointMode = data.startPointMode;
        this.stopAtTopMode = data.stopAtTopMode;
        this.stoppingTimeMax = data.stopTimeMax;
        this.stoppingTimeMin = data.stopTimeMin;
        this.screenTopBoundary = data.ballAreaTopBoundary;
        this.screenMiddleBoundry = data.ballAreaMiddleBoundary;
        this.screenWidth = data.ballAreaWidth;
        this.ballParabolic = data.ballParabolic;
        this.ballParabolicRange = data.ballParabolicRange;
        this.ballWord.text = RandomGetCorrectWord(data.correctWordList);

        // Order matters: the peak needs the start y, the acceleration needs the climb, the flight
        // time needs the acceleration, and the sideways step needs the flight time and boundaries.
        InitBallPosiction();
        CalEndPositionY();
        CalBallACC();
        CallBallFloatTime();
        CalBallWidthBoundary();
        CalBallParabolicDistancePerSecond();
        // Clearing the flag last starts movement on the next FixedUpdate.
        ballStopping = false;
    }

    public void TearDownSetting()
    {
        ballStopping = true;
    }

    public virtual void CustomSetting(CustomBallData data)
    {
        Debug.Log("Mother");
    }

    protected string RandomGetCorrectWord(List<string> correctWords)
    {
        // The int overload of Random.Range excludes the upper bound, so any index can come up; an
        // empty list throws.
        return correctWords[UnityEngine.Random.Range(0, correctWords.Count)];
    }
}
