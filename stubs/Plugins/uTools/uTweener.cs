// Small working replacement for the uTools tween library (uTools.uTweener and its position, rotation, scale and color
// tweens): while enabled, a tween waits `delay` seconds, then moves its value from `from` to `to` (or back, when
// played in reverse) over `duration` seconds of scaled time, stops, disables itself and invokes onFinished.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace uTools
{
	public abstract class uTweener : MonoBehaviour
	{
		public float delay;
		public float duration = 1f;
		public UnityEvent onFinished = new UnityEvent();

		private float factor;
		private float waited;
		private bool reverse;

		public void PlayForward()
		{
			reverse = false;
			enabled = true;
		}

		public void PlayReverse()
		{
			reverse = true;
			enabled = true;
		}

		// Back to the start of the current direction, with the delay to wait again.
		public void ResetToBeginning()
		{
			factor = reverse ? 1f : 0f;
			waited = 0f;
			OnUpdate(factor);
		}

		protected virtual void Update()
		{
			if (waited < delay)
			{
				waited += Time.deltaTime;
				return;
			}
			float step = duration > 0f ? Time.deltaTime / duration : 1f;
			factor = Mathf.Clamp01(factor + (reverse ? -step : step));
			OnUpdate(factor);
			if (factor == (reverse ? 0f : 1f))
			{
				enabled = false;
				onFinished.Invoke();
			}
		}

		// Applies the value at factor (0 = from, 1 = to).
		protected abstract void OnUpdate(float factor);

		protected static T Begin<T>(GameObject go, float duration, float delay) where T : uTweener
		{
			T tween = go.GetComponent<T>();
			if (tween == null)
			{
				tween = go.AddComponent<T>();
			}
			tween.duration = duration;
			tween.delay = delay;
			tween.reverse = false;
			return tween;
		}

		protected void Restart()
		{
			ResetToBeginning();
			enabled = true;
		}
	}

	public class uTweenPosition : uTweener
	{
		public Vector3 from;
		public Vector3 to;

		protected override void OnUpdate(float factor)
		{
			transform.localPosition = from + (to - from) * factor;
		}

		public static uTweenPosition Begin(GameObject go, Vector3 from, Vector3 to, float duration, float delay)
		{
			uTweenPosition tween = Begin<uTweenPosition>(go, duration, delay);
			tween.from = from;
			tween.to = to;
			tween.Restart();
			return tween;
		}
	}

	public class uTweenRotation : uTweener
	{
		public Vector3 from;
		public Vector3 to;

		protected override void OnUpdate(float factor)
		{
			transform.localEulerAngles = from + (to - from) * factor;
		}

		public static uTweenRotation Begin(GameObject go, Vector3 from, Vector3 to, float duration, float delay)
		{
			uTweenRotation tween = Begin<uTweenRotation>(go, duration, delay);
			tween.from = from;
			tween.to = to;
			tween.Restart();
			return tween;
		}
	}

	public class uTweenScale : uTweener
	{
		public Vector3 from = Vector3.one;
		public Vector3 to = Vector3.one;

		protected override void OnUpdate(float factor)
		{
			transform.localScale = from + (to - from) * factor;
		}

		public static uTweenScale Begin(GameObject go, Vector3 from, Vector3 to, float duration, float delay)
		{
			uTweenScale tween = Begin<uTweenScale>(go, duration, delay);
			tween.from = from;
			tween.to = to;
			tween.Restart();
			return tween;
		}
	}

	// Tweens the color of the UI graphic (Image, Text, RawImage, ...) on the same object.
	public class uTweenColor : uTweener
	{
		public Color from = Color.white;
		public Color to = Color.white;

		protected override void OnUpdate(float factor)
		{
			Graphic graphic = GetComponent<Graphic>();
			if (graphic != null)
			{
				graphic.color = new Color(Mathf.Lerp(from.r, to.r, factor), Mathf.Lerp(from.g, to.g, factor),
					Mathf.Lerp(from.b, to.b, factor), Mathf.Lerp(from.a, to.a, factor));
			}
		}
	}
}
