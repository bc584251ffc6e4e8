/*
 * Sets up and updates the ball-game screen. Create applies the input and frame-rate settings,
 * finds the UI_CutWord on the prefab, and has the controller measure the ball area and add the
 * hand collider. It also loads topic 1 and wires every button to a controller method. Update
 * pushes three slider values into the controller each frame, refreshes the debug and score text,
 * and moves the hand collider to follow a single touch.
 */
using UnityEngine;
using UnityEngine.UI;


public class CutWordUI : UIController
{
	private UI_CutWord _cutWord;
	private UserHand _userHand;
    private RectTransform screenSize;

    protected override void Create()
    {
		TouchSetting();
		_cutWord = PrefabObject.GetComponent<UI_CutWord>();
		screenSize = (RectTransform)this.gameObject.transform;

		// Runs before any ball is fired, so the boundaries are set before balls read the shared
		// GameModeData.
		CutWordController.Instance.CalBallAreaBoundary();
		_userHand = CutWordController.Instance.InitUserHand(_cutWord, 10);
		ChangeStageInfoByIndex(1);

		_cutWord.oneBall.onClick.AddListener(delegate
		{
			CutWordController.Instance.OneBallFire();
		});
		// Each of these buttons passes its minimum and maximum delay in seconds to the firing
		// loop. For example, GenBall051 fires every 0.5 to 1 second.
		_cutWord.GenBall2.onClick.AddListener(delegate
		{
			CutWordController.Instance.GenBallFire(2f, 2f);
		});
		_cutWord.GenBall12.onClick.AddListener(delegate
		{
			CutWordController.Instance.GenBallFire(1f, 2f);
		});
		_cutWord.GenBall1.onClick.AddListener(delegate
		{
			CutWordController.Instance.GenBallFire(1f, 1f);
		});
		_cutWord.GenBall051.onClick.AddListener(delegate
		{
			CutWordController.Instance.GenBallFire(0.5f, 1f);
		});
		_cutWord.StopBall1.onClick.AddListener(delegate
		{
			CutWordController.Instance.ChangeTimeOfStopAtTop(1f, 1f);
		});
		_cutWord.StopBall051.onClick.AddListener(delegate
		{
			CutWordController.Instance.ChangeTimeOfStopAtTop(0.05f, 0.1f);
        });
		// Method groups are bound to the controller instance that exists when Create runs.
		_cutWord.stopBall.onClick.AddListener(CutWordController.Instance.ReturnAllBall);
		_cutWord.StopAtTop.onClick.AddListener(CutWordController.Instance.ChangeModeStopAtTop);
		_cutWord.NonStopAtTop.onClick.AddListener(CutWordController.Instance.ChangeModeNonStopAtTop);
		_cutWord.FixGen.onClick.AddListener(CutWordController.Instance.ChangeModeFixGen);
		_cutWord.RandomGen.onClick.AddListener(CutWordController.Instance.ChangeModeRandomGen);


	}

	private void Update()
	{
		// The sliders are written into the controller every frame, so any other change to speed or
		// parabola is replaced on the next frame.
		CutWordController.Instance.ChangeBallSpeed(_cutWord.BallSpeed.value);
		CutWordController.Instance.ChangeBallParabolicMin(_cutWord.ParabolicMin.value);
		CutWordController.Instance.ChangeBallParabolicRange(_cutWord.ParabolicRange.value);
		UpdateDebugInfo(CutWordController.Instance.GetGameModeData());
		UpdateUserSocre();
		if (Input.touchCount > 0)
		{
			var touch = Input.GetTouch(0);
			if (touch.phase == TouchPhase.Moved)
			{
				// Reads the mouse position rather than the touch position. TouchSetting turned on
				// simulateMouseWithTouches so the two follow each other.
				Vector2 screenPoint = Camera.main.ScreenToViewportPoint(Input.mousePosition);
				Vector2 newpos = new Vector2(screenPoint.x - 0.5f, screenPoint.y - 0.5f);
				// Centres the 0 to 1 viewport point and scales it by this object's rect. For
				// example, viewport x 0.75 on a rect 1080 wide gives 0.25 × 1080 = 270.
				Vector2 endPos = new Vector2(newpos.x * screenSize.rect.width, newpos.y * screenSize.rect.height);
				_userHand.userPosColl.transform.localPosition = endPos;
			}
			if (touch.phase == TouchPhase.Ended)
			{
				// Moves the collider to an offset equal to the screen's pixel size, away from the
				// drag positions, which stay within half the rect size.
				_userHand.userPosColl.transform.localPosition = new Vector3(Screen.width, Screen.height, 0);
			}
		}
    }

	private void TouchSetting()
	{
		// Only one touch is read, matching the single GetTouch(0) in Update.
		Input.multiTouchEnabled = false;
		Input.simulateMouseWithTouches = true;
		Application.targetFrameRate = 30;
	}

	private void UpdateDebugInfo(GameModeData data)
	{
		// Both ranges are printed with the maximum before the minimum.
		_cutWord.DebugMessage.text = string.Format("Fr:{0}, ST:{1}, Pos:{2}, FRat:{3}~{4}, SRat:{5}~{6}", new object[]{
		data.fireMode,
		data.stopAtTopMode,
		data.startPointMode,
		data.fireBallRateMax,
		data.fireBallRateMin,
		data.stopTimeMax,
		data.stopTimeMin});
		_cutWord.BallSpeedText.text = data.ballSpeed.ToString();
		_cutWord.ParabolicMinText.text = data.ballParabolic.ToString();
		_cutWord.ParabolicRangeText.text = data.ballParabolicRange.ToString();
	}

	private void ChangeStageInfoByIndex(int index)
	{
		// Sets the topic title and then the controller's word lists from the same index.
		_cutWord.CutWordTopic.text = R_WordGameParser.Instance.GetTopicByIndex(index);
		CutWordController.Instance.ChangeTopicNumber(index);
	}

	private void UpdateUserSocre()
	{
		_cutWord.UserSocre.text = CutWordController.Instance.GetUserDate().ToString();
	}

	private void OnCollisionEnter(Collision C)
	{
		Debug.Log("Debug CutWord Coll 3D" + C.gameObject.tag);
	}

	private void OnCollisionEnter2D(Collision2D C)
	{
		Debug.Log("Debug CutWord Coll 2D" + C.gameObject.tag);
	}

	private void OnTriggerEnter(Collider C)
	{
		Debug.Log("Debug CutWord Tri 3D" + C.gameObject.tag);
	}

	private void OnTriggerEnter2D(Collider2D _collider)
	{
		Debug.Log("Debug CutWord Tri 2D" + _collider.gameObject.tag);
	}
}
