/*
 * Runs the ball game as a scene-wide singleton that holds the shared GameModeData and score. On
 * Awake it builds one shared data record per ball type and the 100-letter chance table. Each fire
 * picks a pool name by chance, takes an object from that pool, parents it to the ball area, and
 * hands it its type record and the live GameModeData. GenBallFire starts an Invoke loop that
 * reschedules itself until ReturnAllBall cancels it and sends every tracked ball back to the pool.
 * The other public methods are setters that the UI calls on clicks or every frame.
 */
using System.Collections.Generic;
using UnityEngine;

public class CutWordController : MonoBehaviour
{
	private static CutWordController instance;
	public CorrectBallData _correctBallDate;
	public WrongBallData _wrongBallData;
	public TripBallData _tripBallData;
	public GameModeData _gameModeData = new GameModeData();
	public UserData _userData = new UserData();
	public GameObject ballArea;
	public MarchingBytes.EasyObjectPool ballPool;
	private List<GameObject> wordballs = new List<GameObject>();
	private bool ballFiring;
	public System.Random random = new System.Random();

	/// <summary>
	/// Looks for an instance in the scene first; only if none exists does it create a hidden
	/// GameObject and add the component, which runs Awake on it.
	/// </summary>
	public static CutWordController Instance
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType<CutWordController>();
				if (instance == null)
				{
					GameObject gameObject = new GameObject
					{
						hideFlags = HideFlags.HideAndDontSave
					};
					instance = gameObject.AddComponent<CutWordController>();
				}
			}
			return instance;
		}
	}

	private void Awake()
	{
		// The point values are copied into the records here, so later changes to the point fields
		// in _gameModeData do not reach them; the chance table is likewise built from the chances
		// as they stand now.
		_correctBallDate = new CorrectBallData(0, _gameModeData.correctBallPoint);
		_wrongBallData = new WrongBallData(1, _gameModeData.wrongBallPoint);
		_tripBallData = new TripBallData(2, _gameModeData.tripBallPoint);
		SetBallTypeChance();
	}

	/// <summary>
	/// Each call adds another square BoxCollider2D, with side length size, to the UI's userHand
	/// object.
	/// </summary>
	public UserHand InitUserHand(UI_CutWord _cutword, int size)
	{
		UserHand userHand = new UserHand();
		userHand.userPosColl = _cutword.userHand.AddComponent<BoxCollider2D>();
		userHand.userPosColl.size = new Vector2(size, size);
		return userHand;
	}
	
	public void ReturnBall(GameObject ball)
	{
		ballPool.ReturnObjectToPool(ball);
	}
	
	public void OneBallFire()
	{
		OneBallFire(GenBallTypeByChance());
	}
	
	public void OneBallFire(string ballType)
	{
		// The pool name also serves as the type key. The object is recorded in wordballs so
		// ReturnAllBall can later send it back.
		GameObject objectFromPool = ballPool.GetObjectFromPool(ballType);
		wordballs.Add(objectFromPool);
		objectFromPool.transform.SetParent(ballArea.transform);
		// Both lookups fall back to the correct-ball data and script for any unknown name.
		CustomBallData customBallData = DetermineDataTypeByName(ballType);
		string scriptName = DetermineScriptNameByName(ballType);
		// The component is looked up by script name. If it matches none of the three ball classes,
		// the ball is placed but not configured.
		Component component = objectFromPool.transform.GetComponent(scriptName);
		if (component is CorrectBall)
		{
			(component as CorrectBall).CustomSetting(customBallData);
			(component as CorrectBall).ResetAllSetting(_gameModeData);
		}
		else if (component is WrongBall)
		{
			(component as WrongBall).CustomSetting(customBallData);
			(component as WrongBall).ResetAllSetting(_gameModeData);
		}
		else if (component is TripBall)
		{
			(component as TripBall).CustomSetting(customBallData);
			(component as TripBall).ResetAllSetting(_gameModeData);
		}
	}

	/// <summary>
	/// Overwrites the fire-rate range, then calls RandomTimeGenBall with no delay, so the first
	/// ball goes out at once and later ones follow at random intervals.
	/// </summary>
	public void GenBallFire(float minSecond, float maxSecond)
	{
		ballFiring = true;
		_gameModeData.fireMode = 1;
		_gameModeData.fireBallRateMin = minSecond;
		_gameModeData.fireBallRateMax = maxSecond;
		this.Invoke("RandomTimeGenBall", 0f);
	}
	
	private void RandomTimeGenBall()
	{
		if (ballFiring)
		{
			// UnityEngine.Random.Range with float bounds, not the System.Random field. For
			// example, bounds 0.5 and 1 give a delay between half a second and one second before
			// the next ball.
			double time = Random.Range(_gameModeData.fireBallRateMin, _gameModeData.fireBallRateMax);
			OneBallFire(GenBallTypeByChance());
			this.Invoke("RandomTimeGenBall", (float)time);
		}
	}
	public void ReturnAllBall()
	{
		// fireMode 2 is shown by the debug text as the stopped state.
		_gameModeData.fireMode = 2;
		if (ballFiring)
		{
			ballFiring = false;
			// Removes the pending self-call, so the loop ends even if RandomTimeGenBall is already
			// scheduled.
			CancelInvoke("RandomTimeGenBall");
		}
		foreach (GameObject wordball in wordballs)
		{
			ballPool.ReturnObjectToPool(wordball);
		}
		wordballs.Clear();
	}
	private CustomBallData DetermineDataTypeByName(string ballType)
	{
		switch (ballType)
		{
			case GameModeData.wrongBallPoolName:
				return _wrongBallData;
			case GameModeData.tripBallPoolName:
				return _tripBallData;
			case GameModeData.correctBallPoolName:
				return _correctBallDate;
			default:
				return _correctBallDate;
		}
	}

	private string DetermineScriptNameByName(string ballType)
	{
		switch (ballType)
		{
			case GameModeData.wrongBallPoolName:
				return GameModeData.wrongBallScriptName;
			case GameModeData.tripBallPoolName:
				return GameModeData.tripBallScriptName;
			case GameModeData.correctBallPoolName:
				return GameModeData.correctBallScriptName;
			default:
				return GameModeData.correctBallScriptName;
		}
	}

	public GameModeData GetGameModeData()
	{
		return _gameModeData;
	}
	
	public void CalBallAreaBoundary()
	{
		CalBallAreaSize();
		// The top boundary sits 50 units below the area height, and the middle boundary at three
		// quarters of that. For example, a height of 850 gives a top of 800 and a middle of 600.
		_gameModeData.ballAreaTopBoundary = _gameModeData.ballAreaHeight - 50f;
		_gameModeData.ballAreaMiddleBoundary = _gameModeData.ballAreaTopBoundary * 3f / 4f;
	}
	
	private void CalBallAreaSize()
	{
		// ballArea must carry a RectTransform for this cast to succeed.
		RectTransform rectTransform = (RectTransform)ballArea.transform;
		_gameModeData.ballAreaWidth = rectTransform.rect.width;
		_gameModeData.ballAreaHeight = rectTransform.rect.height;
	}

	private void SetBallTypeChance()
	{
		// With the default chances this is 33 'W', then 33 'T', then 34 'C', for 100 characters in
		// all.
		_gameModeData.ballTypeChance = new string(System.Convert.ToChar("W"), _gameModeData.wrongBallChance) + new string(System.Convert.ToChar("T"), _gameModeData.tripBallChance) + new string(System.Convert.ToChar("C"), _gameModeData.correctBallChance);
	}
	
	private string GenBallTypeByChance()
	{
		// random.Next(0, 100) yields 0 to 99, so the table needs at least 100 characters. Each
		// letter then stands for one percent of the chance.
		switch (_gameModeData.ballTypeChance.Substring(random.Next(0, 100), 1))
		{
			case "W":
				return GameModeData.wrongBallPoolName;
			case "T":
				return GameModeData.tripBallPoolName;
			case "C":
				return GameModeData.correctBallPoolName;
			default:
				return GameModeData.correctBallPoolName;
		}
	}
	
	public void ChangeTimeOfStopAtTop(float stopTimeMin, float stopTimeMax)
	{
		_gameModeData.stopTimeMin = stopTimeMin;
		_gameModeData.stopTimeMax = stopTimeMax;
	}

	public void ChangeModeStopAtTop()
	{
		_gameModeData.stopAtTopMode = 1;
	}

	public void ChangeModeNonStopAtTop()
	{
		_gameModeData.stopAtTopMode = 0;
	}

	public void ChangeModeFixGen()
	{
		_gameModeData.startPointMode = 0;
	}

	public void ChangeModeRandomGen()
	{
		_gameModeData.startPointMode = 1;
	}

	public void ChangeBallSpeed(float percent)
	{
		// Maps a 0 to 1 slider value onto the speed range. For example, 0.5 gives 10 + 30 × 0.5 =
		// 25.
		_gameModeData.ballSpeed = _gameModeData.ballSpeedMin + _gameModeData.ballSpeedMargin * percent;
	}

	public void ChangeBallParabolicMin(float percent)
	{
		_gameModeData.ballParabolic = 0.1f * percent;
	}

	public void ChangeBallParabolicRange(float percent)
	{
		_gameModeData.ballParabolicRange = 0.2f * percent;
	}
	
	public void ChangeTopicNumber(int topicNumber)
	{
		_gameModeData.topicNumber = topicNumber;
		// Both word lists are fetched again from the parser for the chosen topic and replace the
		// previous lists.
		_gameModeData.correctWordList = R_WordGameParser.Instance.GetCorrectWordsByIndex(topicNumber);
		_gameModeData.wrongWordList = R_WordGameParser.Instance.GetWrongWordsByIndex(topicNumber);
	}
	public void IncreaseUserScore(int point)
	{
		_userData.userScore += point;
	}
	public void DecreaseUserScore(int point)
	{
		// The score is floored at zero. For example, a score of 2 minus 3 points leaves 0.
		if (_userData.userScore - point >= 0)
		{
			_userData.userScore -= point;
		}
		else
		{
			_userData.userScore = 0;
		}
	}
	public int GetUserDate()
	{
		return _userData.userScore;
	}

	/// <summary>
	/// These four handlers only log the other object's tag on a contact or trigger event.
	/// </summary>
	private void OnCollisionEnter(Collision C)
	{
		Debug.Log("Debug CutWordContro Coll 3D" + C.gameObject.tag);
	}

	private void OnCollisionEnter2D(Collision2D C)
	{
		Debug.Log("Debug CutWordContro Coll 2D" + C.gameObject.tag);
	}

	private void OnTriggerEnter(Collider C)
	{
		Debug.Log("Debug CutWordContro Tri 3D" + C.gameObject.tag);
	}

	private void OnTriggerEnter2D(Collider2D _collider)
	{
		Debug.Log("Debug CutWordContro Tri 2D" + _collider.gameObject.tag);
	}
}
