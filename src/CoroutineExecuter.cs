/*
 * Composes coroutines with operators. "/" chains two into an OrderedCoroutine so the latter starts
 * after the former ends, "+" combines them into a GroupedCoroutine, and each result is wrapped in
 * a new CoroutineExecuter. Callers drive it by calling Update once per step until IsDone is true.
 * CoroutineBase adapts a plain IEnumerator to ICoroutineBase.
 */
using System.Collections;
using System.Collections.Generic;

public class CoroutineExecuter
{
	public CoroutineExecuter()
	{
		_coroutine = new GroupedCoroutine();
	}
	
	public CoroutineExecuter(ICoroutineBase coroutine)
	{
		_coroutine = coroutine;
	}

	public CoroutineExecuter(CoroutineExecuter former, ICoroutineBase latter)
	{
		// Combines the former's inner coroutine, not the executer itself.
		_coroutine = new GroupedCoroutine(former._coroutine, latter);
	}

	public static CoroutineExecuter operator /(CoroutineExecuter former, CoroutineExecuter latter)
	{
		ICoroutineBase coroutine = new OrderedCoroutine(former._coroutine, latter._coroutine);
		return new CoroutineExecuter(coroutine);
	}
	
	public static CoroutineExecuter operator /(CoroutineExecuter former, ICoroutineBase latter)
	{
		ICoroutineBase coroutine = new OrderedCoroutine(former._coroutine, latter);
		return new CoroutineExecuter(coroutine);
	}

	public static CoroutineExecuter operator +(CoroutineExecuter former, CoroutineExecuter latter)
	{
		ICoroutineBase coroutine = new GroupedCoroutine(former._coroutine, latter._coroutine);
		return new CoroutineExecuter(coroutine);
	}
	
	public static CoroutineExecuter operator +(CoroutineExecuter former, ICoroutineBase latter)
	{
		ICoroutineBase coroutine = new GroupedCoroutine(former._coroutine, latter);
		return new CoroutineExecuter(coroutine);
	}

	public bool IsDone
	{
		get
		{
			return _coroutine.IsDone;
		}
	}
	
	public void Update()
	{
		// Advances one step per call and discards the return value, so completion must be read
		// from IsDone.
		_coroutine.MoveNext();
	}
	
	public static GroupedCoroutine Instance = new GroupedCoroutine();

	private ICoroutineBase _coroutine;
}

public class CoroutineBase : ICoroutineBase
{
	public CoroutineBase()
	{
	}
	
	public CoroutineBase(IEnumerator enumerator)
	{
		_enumerator = enumerator;
	}
	
	public static CoroutineExecuter operator /(CoroutineBase former, CoroutineBase latter)
	{
		ICoroutineBase coroutine = new OrderedCoroutine(former, latter);
		return new CoroutineExecuter(coroutine);
	}
	
	public static CoroutineExecuter operator +(CoroutineBase former, CoroutineBase latter)
	{
		ICoroutineBase coroutine = new GroupedCoroutine(former, latter);
		return new CoroutineExecuter(coroutine);
	}

	public bool IsDone
	{
		get
		{
			// Without an enumerator it counts as done from the start.
			return (_enumerator == null) ? true : _isDone;
		}
	}

	public object Current
	{
		get
		{
			return (_enumerator == null) ? null : _enumerator.Current;
		}
	}
	
	public void Reset()
	{
		_isDone = false;
		
		if(_enumerator != null)
		{
			_enumerator.Reset();
		}
	}
	
	public bool MoveNext()
	{
		// Once the enumerator has ended, MoveNext is not called on it again, and this keeps
		// returning false until Reset.
		if(_isDone == false)
		{
			_isDone = !_enumerator.MoveNext();
		}
		
		return !_isDone;
	}
	
	public void Update()
	{
		MoveNext();
	}

	private IEnumerator _enumerator;
	private bool _isDone;
}
