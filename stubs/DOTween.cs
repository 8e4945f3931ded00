// Stand-in for DOTween (DG.Tweening): a tween reaches its end value at once; From() puts back the value the target had,
// so that value is where the tween ends; OnComplete runs its callback, the tween being complete already.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
	public delegate void TweenCallback ();

	public enum Ease
	{
		Linear,
		OutBack
	}

	public static class DOTween
	{
		public static void Init ()
		{
		}
	}

	public class Tweener
	{
		readonly System.Action back;

		internal Tweener (System.Action back)
		{
			this.back = back;
		}

		public Tweener SetEase (Ease ease)
		{
			return this;
		}

		public Tweener From ()
		{
			back ();
			return this;
		}

		public Tweener OnComplete (TweenCallback action)
		{
			action ();
			return this;
		}
	}

	public static class ShortcutExtensions
	{
		public static Tweener DOLocalMove (this Transform target, Vector3 endValue, float duration)
		{
			Vector3 start = target.localPosition;
			target.localPosition = endValue;
			return new Tweener (() => target.localPosition = start);
		}

		public static Tweener DOLocalMoveY (this Transform target, float endValue, float duration)
		{
			return target.DOLocalMove (new Vector3 (target.localPosition.x, endValue, target.localPosition.z), duration);
		}

		public static Tweener DOScale (this Transform target, Vector3 endValue, float duration)
		{
			Vector3 start = target.localScale;
			target.localScale = endValue;
			return new Tweener (() => target.localScale = start);
		}

		public static Tweener DOValue (this Slider target, float endValue, float duration)
		{
			float start = target.value;
			target.value = endValue;
			return new Tweener (() => target.value = start);
		}

		public static Tweener DOFade (this AudioSource target, float endValue, float duration)
		{
			float start = target.volume;
			target.volume = endValue;
			return new Tweener (() => target.volume = start);
		}
	}
}
