// Stand-in for DOTween (DG.Tweening), the tween plug-in: only the two shortcuts that the scripts call. Each
// moves its target linearly to the end value over the duration, a step each frame of the stand-in engine.
using System;
using UnityEngine;

namespace DG.Tweening {
	public static class ShortcutExtensions {
		public static void DOAnchorPos(this RectTransform target, Vector2 endValue, float duration) {
			Vector2 from = target.anchoredPosition;
			tween(duration, k => target.anchoredPosition = new Vector2(lerp(from.x, endValue.x, k), lerp(from.y, endValue.y, k)));
		}

		public static void DORotate(this Transform target, Vector3 endValue, float duration) {
			Vector3 from = target.eulerAngles;
			tween(duration, k => target.eulerAngles = new Vector3(lerp(from.x, endValue.x, k), lerp(from.y, endValue.y, k), lerp(from.z, endValue.z, k)));
		}

		static float lerp(float from, float to, float k) {
			return from + (to - from) * k;
		}

		static void tween(float duration, Action<float> set) {
			float start = Time.time;
			Engine.tickers.Add(() => {
				float k = Math.Min(1f, (Time.time - start) / duration);
				set(k);
				return k < 1;
			});
		}
	}
}
