/*
 * Holds the settings and records for a word-catching ball game. GameModeData carries pool and
 * script names, point values, timing, speed, parabola and play-area sizes, which CutWordController
 * writes and passes to each fired ball. The CustomBallData subclasses pair a numeric ball type
 * with its point value. UserData keeps the running score, and GameStageData is an empty behaviour.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameModeData
{
	public const string correctBallPoolName = "correctBallPool";
	
	public const string wrongBallPoolName = "wrongBallPool";
	
	public const string tripBallPoolName = "tripBallPool";
	
	public const string correctBallScriptName = "CorrectBall";
	
	public const string wrongBallScriptName = "WrongBall";
	
	public const string tripBallScriptName = "TripBall";

	public int topicNumber;

	public List<string> correctWordList;

	public List<string> wrongWordList;

	public int correctBallPoint = 1;

	public int wrongBallPoint = 1;

	public int tripBallPoint = 3;

	public int fireMode;

	public int startPointMode;

	public int stopAtTopMode;

	public float stopTimeMax;

	public float stopTimeMin;

	public float fireBallRateMin;

	public float fireBallRateMax;

	public float ballSpeedMin = 10f;

	public float ballSpeedMargin = 30f;

	public float ballSpeed;

	public float ballParabolic;

	public float ballParabolicRange;

	/// <summary>
	/// Same values as the literal factors used by CutWordController.ChangeBallParabolicMin and
	/// ChangeBallParabolicRange.
	/// </summary>
	public const float BALL_PARABOLIC_MIN = 0.1f;

	public const float BALL_PARABOLIC_RANGE = 0.2f;

	public int wrongBallChance = 33;

	public int tripBallChance = 33;

	/// <summary>
	/// The remainder after the other two chances, so all three add to 100; with the defaults of 33
	/// and 33 this gives 34, and it turns negative if wrong and trip chances add up to more than
	/// 100.
	/// </summary>
	public int correctBallChance
	{
        get
        {
			return 100 - wrongBallChance - tripBallChance;
        }
	}

	/// <summary>
	/// A 100-letter table with one letter per percent, built by CutWordController.SetBallTypeChance
	/// and sampled by GenBallTypeByChance.
	/// </summary>
	public string ballTypeChance;

	public float ballAreaWidth;

	public float ballAreaHeight;

	public float ballAreaTopBoundary;

	public float ballAreaMiddleBoundary;
}


public class CustomBallData
{
	public int ballPoint;

	public int ballType;

	/// <summary>
	/// CutWordController uses type 0 for correct, 1 for wrong and 2 for trip balls.
	/// </summary>
	public CustomBallData(int type, int point)
	{
		ballType = type;
		ballPoint = point;
	}
}

public class CorrectBallData : CustomBallData
{
	public CorrectBallData(int type, int point)
		: base(type, point)
	{
	}
}

public class WrongBallData : CustomBallData
{
	public WrongBallData(int type, int point)
		: base(type, point)
	{
	}
}

public class TripBallData : CustomBallData
{
	public TripBallData(int type, int point)
        : base(type, point)
	{
	}
}

public class UserData
{
	// 使用者拿到的分數
	public int userScore;
}

public class GameStageData : MonoBehaviour
{

	// Use this for initialization
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{

	}

}
