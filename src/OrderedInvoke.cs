using System;
using System.Collections.Generic;

/// <summary>
/// Runs actions one at a time in the order they were added. Only the head of the list runs, and the
/// next one starts when Remove drops the head. For example, Add(a) runs a, Add(b) waits, and
/// Remove() drops a and runs b.
/// </summary>
public class OrderedInvoke
{
	private List<Action> _actions = new List<Action>();

	public void Add(Action action)
	{
		if (action != null)
		{
			_actions.Add(action);
			if (_actions.Count == 1)
			{
				Execute();
			}
		}
	}

	public void Remove()
	{
		if (_actions.Count > 0)
		{
			_actions.RemoveAt(0);
			Execute();
		}
	}

	private void Execute()
	{
		Action action = PeekNext();
		if (action != null)
		{
			action();
		}
	}

	private Action PeekNext()
	{
		Action result = null;
		for (int i = 0; i < _actions.Count; i++)
		{
			if (_actions[i] == null)
			{
				_actions.RemoveAt(i);
				i--;
				continue;
			}
			result = _actions[i];
			break;
		}
		return result;
	}
}
