// Stand-in for DOTween: a move tween that the engine's frame loop plays.
using System;
using UnityEngine;

namespace DG.Tweening
{
	public static class ShortcutExtensions
	{
		/// <summary>
		/// Moves the position there in a straight line over the duration; it stops with its target.
		/// </summary>
		public static void DOMove(this Transform target, Vector3 endValue, float duration)
		{
			Vector3 start = target.position;
			float elapsed = 0;
			EngineLoop.tweens.Add(step =>
			{
				if (!target) return false;
				elapsed += step;
				float k = Math.Min(1, elapsed / duration);
				target.position = new Vector3(start.x + (endValue.x - start.x) * k, start.y + (endValue.y - start.y) * k, start.z + (endValue.z - start.z) * k);
				return k < 1;
			});
		}
	}
}
