// Stand-in for the HOTween tween plug-in: moves one named property of a target frame by frame,
// eased, through a hidden object that the engine updates, and calls OnComplete at the end.
// A Vector3 property goes to its value, or by it where relative; a rotation turns by the Euler
// degrees given, relative as the menus ask.
using System;
using System.Reflection;
using UnityEngine;

namespace Holoville.HOTween
{
	public enum EaseType
	{
		Linear,
		EaseOutQuart
	}

	public class TweenParms
	{
		internal string property;
		internal Vector3 value;
		internal bool relative;
		internal EaseType ease;
		internal Action onComplete;

		public TweenParms Prop(string propertyName, object endValue, bool isRelative)
		{
			property = propertyName;
			value = (Vector3)endValue;
			relative = isRelative;
			return this;
		}

		public TweenParms Ease(EaseType easeType)
		{
			ease = easeType;
			return this;
		}

		public TweenParms OnComplete(Action function)
		{
			onComplete = function;
			return this;
		}
	}

	public static class HOTween
	{
		public static void To(object target, float duration, TweenParms parms)
		{
			Tweener tween = new GameObject("HOTween").AddComponent<Tweener>();
			tween.target = target;
			tween.duration = duration;
			tween.parms = parms;
			tween.property = target.GetType().GetProperty(parms.property);
			tween.start = tween.property.GetValue(target);
		}
	}

	class Tweener : MonoBehaviour
	{
		internal object target, start;
		internal float duration, elapsed;
		internal TweenParms parms;
		internal PropertyInfo property;

		void Update()
		{
			elapsed += Time.deltaTime;
			float t = Math.Min(1, elapsed / duration);
			float e = parms.ease == EaseType.EaseOutQuart ? 1 - MathF.Pow(1 - t, 4) : t;
			if (start is Quaternion from && parms.relative)
				property.SetValue(target, from * Quaternion.Euler(parms.value * e));
			else
				property.SetValue(target, (Vector3)start + (parms.relative ? parms.value : parms.value - (Vector3)start) * e);
			if (t == 1)
			{
				Destroy(gameObject);
				parms.onComplete?.Invoke();
			}
		}
	}
}
