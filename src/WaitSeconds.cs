/*
 * Keeps MoveNext true until the given seconds of Time.time elapse since construction or Reset:
 * made at 5.0 with 1.5, it returns false from 6.5.
 */
using System.Collections;
using UnityEngine;


public class WaitSeconds : IEnumerator
{
	float _startSeconds;
	float _stopSeconds;
	float _currentSeconds;
	float _seconds;

	public WaitSeconds(float seconds)
	{
		_seconds = seconds;
		Reset();
	}

	public object Current
	{
		get { return _currentSeconds; }
	}

	public bool MoveNext()
	{
		_currentSeconds = Time.time;
		return Time.time < _stopSeconds;
	}

	public void Reset()
	{
		_currentSeconds = 0.0f;
		_startSeconds = Time.time;
		_stopSeconds = Time.time + _seconds;
	}
}
