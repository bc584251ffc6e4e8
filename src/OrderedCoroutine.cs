using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Runs two enumerators one after the other using a stack. A nested IEnumerator yielded by the
/// running one is entered and the parent resumes after it; an int yield waits through WaitFrames
/// and a float yield through WaitSeconds. IsDone becomes true once the stack is empty and the
/// current enumerator ends.
/// </summary>
public class OrderedCoroutine : ICoroutineBase
{
	public OrderedCoroutine(IEnumerator former, IEnumerator latter)
	{
		_former = former;
		_latter = latter;

		_enumerator = former;
		_enumerators.Push(latter);
	}

	public bool IsDone
	{
		get
		{
			return _isDone;
		}
	}
	
	public object Current
	{
		get
		{
			return this;
		}
	}
	
	public bool MoveNext()
	{
		if(_isDone == false)
		{
			// Pops finished enumerators until one yields or none remain; the latter sits at the
			// bottom, so the former and everything it nests finish first.
			while(!_enumerator.MoveNext())
			{
				if(_enumerators.Count <= 0)
				{
					_isDone = true;
					break;
				}

				_enumerator = _enumerators.Pop();
			}
			
			if(_isDone == false)
			{
				IEnumerator enumerator = _enumerator.Current as IEnumerator;
				
				if(enumerator != null)
				{
					_enumerators.Push(_enumerator);
					_enumerator = enumerator;
				}
				else if((_enumerator is WaitFrames) == false && (_enumerator is WaitSeconds) == false)
				{
					if(_enumerator.Current is int)
					{
						_enumerators.Push(_enumerator);
						_enumerator = new WaitFrames((int)_enumerator.Current);
					}
					else if(_enumerator.Current is float)
					{
						_enumerators.Push(_enumerator);
						_enumerator = new WaitSeconds((float)_enumerator.Current);
					}
				}
			}
		}
		
		return !_isDone;
	}

	public void Reset()
	{
		_former.Reset();
		_latter.Reset();

		_enumerators.Clear();
		_enumerators.Push(_latter);

		_enumerator = _former;
		_isDone = false;
	}

	private IEnumerator _former;
	private IEnumerator _latter;
	
	private bool _isDone;
	
	private IEnumerator _enumerator;
	private Stack<IEnumerator> _enumerators = new Stack<IEnumerator>(2);
}
