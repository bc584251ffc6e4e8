/*
 * Forwards ICInterface.InitComplete to a protected virtual hook for subclasses; the default does
 * nothing.
 */
using UnityEngine;

public class IC : MonoBehaviour,ICInterface
{
	void ICInterface.InitComplete ()
	{
		InitComplete();
	}

	protected virtual void InitComplete()
	{
	}
}
