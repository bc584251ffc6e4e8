/*
 * Keeps MoveNext true until the given frames elapse since construction or Reset: made at frame 10
 * with 3, it returns false from frame 13.
 */
using System.Collections;
using UnityEngine;

public class WaitFrames : IEnumerator
{
	int _startFrames;
	int _stopFrames;
	int _currentFrames;
	int _frames;

	public WaitFrames(int frames)
	{
		_frames = frames;
		Reset();
	}

	public object Current
	{
		get { return _currentFrames; }
	}

	public bool MoveNext()
	{
		_currentFrames = Time.frameCount;
		return Time.frameCount < _stopFrames;
	}

	public void Reset()
	{
		_currentFrames = 0;
		_startFrames = Time.frameCount;
		_stopFrames = Time.frameCount + _frames;
	}
}
