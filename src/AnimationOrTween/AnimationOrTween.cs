/*
 * Enums for tween playback and cleanup, where Direction values use the sign for direction: minus
 * one is reverse and one is forward.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

namespace AnimationOrTween
{
	public enum DisableCondition
	{
		DisableAfterReverse = -1,
		DoNotDisable = 0,
		DisableAfterForward = 1
	}

	public enum EnableCondition
	{
		DoNothing,
		EnableThenPlay
	}

	public enum Direction
	{
		Reverse = -1,
		Toggle = 0,
		Forward = 1
	}
}
