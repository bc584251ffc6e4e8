/*
 * Steps two coroutines side by side as one IEnumerator, advancing each once per MoveNext the way
 * Unity steps nested coroutines. Each coroutine has a stack whose top is its innermost running
 * enumerator; a finished enumerator pops back to its parent, while a yielded enumerator is pushed
 * as a child, and yielded ints and floats are pushed as frame or second waits.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class GroupedCoroutine : ICoroutineBase, IEnumerator
{
	private IEnumerator _former;
	private IEnumerator _latter;

	private bool _isDone;

	/// <summary>
	/// With nothing pushed, the first MoveNext reports done; Reset then pushes the two
	/// CoroutineBase objects.
	/// </summary>
	public GroupedCoroutine()
	{
		_former = new CoroutineBase();
		_latter = new CoroutineBase();
		_coroutineStack[0] = new Stack<IEnumerator>(1);
		_coroutineStack[1] = new Stack<IEnumerator>(1);
	}

	public GroupedCoroutine(IEnumerator former, IEnumerator latter)
	{
		_former = former;
		_latter = latter;

		//先把最原始的 IEmiunerator 放個指標進去
		_coroutineStack[0] = new Stack<IEnumerator>(1);
		_coroutineStack[1] = new Stack<IEnumerator>(1);
		_coroutineStack[0].Push(_former);
		_coroutineStack[1].Push(_latter);
		_coroutineQueue.Enqueue(_coroutineStack[0]);
		_coroutineQueue.Enqueue(_coroutineStack[1]);
	}

	private Queue<Stack<IEnumerator>>	_coroutineQueue = new Queue<Stack<IEnumerator>>(2);
	private Stack<IEnumerator>[]		_coroutineStack = new Stack<IEnumerator>[2];

	public bool IsDone
	{
		get { return _isDone; }
	}

	public object Current
	{
		get { return this; }
	}

	public bool MoveNext()
	{
		if (!_isDone)
		{
			int length = _coroutineQueue.Count;
			{ 
				for (int j = 0; j < _coroutineStack.Length; j++)
				{
					var coroutine = _coroutineStack[j];
					if (coroutine.Count <= 0)
					{
						continue;
					}

					IEnumerator current = coroutine.Pop();

					bool skip = false;
					// When a child finishes, its parent is advanced in the same call, so resuming
					// costs no extra frame; a stack emptied here is skipped on later calls.
					while (!current.MoveNext())
					{
						if (coroutine.Count > 0)
						{
							current = coroutine.Pop();
						}
						else
						{
							skip = true; //跳過該次coroutine的工作
							break;
						}
					}//while

					if (!skip)
					{
						coroutine.Push(current);

						//WaitForSeconds 之類的IEmumerator才可以，但遇到 yield SomeProgram() 應該要再往下找一層，才會換地方停住
						//和Unity自動的結果會相同 (Unity 會一直往下遞迴直下個 yield break 或 IEnumerator)
						//如果不這樣做，會 freeze Unity 解決方式，往下再找了一層看看
						var currentIEnumerator = current.Current as IEnumerator;
						if (currentIEnumerator != null)
						{
							coroutine.Push(currentIEnumerator);
						}
						else if (!(current is WaitFrames || current is WaitSeconds)) //如果與WaitFrames WaitSeconds 系列的method 不做處理
						{
							// Example: yield return 3 pushes a three-frame wait that holds this
							// coroutine until three frames pass; the type check above stops a
							// wait's own numeric Current from spawning another wait.
							if (current.Current is int)
							{
								coroutine.Push(new WaitFrames((int)current.Current));
							}
							else if (current.Current is float)
							{
								coroutine.Push(new WaitSeconds((float)current.Current));
							}
						}
					}
				}
			}

			if (_coroutineStack[0].Count == 0 && _coroutineStack[1].Count == 0)
			{
				_isDone = true;
			}
		}
		return !_isDone;
	}

	/// <summary>
	/// Both enumerators must support Reset; enumerators made by C# iterator methods throw
	/// NotSupportedException there.
	/// </summary>
	public void Reset()
	{
		_former.Reset();
		_latter.Reset();
		_isDone = false;
		_coroutineStack[0].Clear();
		_coroutineStack[1].Clear();
		//先把最原始的 IEmiunerator 放個指標進去
		_coroutineStack[0].Push(_former);
		_coroutineStack[1].Push(_latter);
		_coroutineQueue.Clear();
		_coroutineQueue.Enqueue(_coroutineStack[0]);
		_coroutineQueue.Enqueue(_coroutineStack[1]);
	}
}
