namespace AnimationOrTween
{
	/// <summary>
	/// Determines what the EnableComponent action should do when the animation is finished playing.
	/// </summary>

	public enum DisableCondition
	{
		/// <summary>
		/// Signs mirror Direction: -1 for reverse, 1 for forward, 0 for no disable.
		/// </summary>
		DisableAfterReverse = -1,
		DoNotDisable = 0,
		DisableAfterForward = 1,
	}
}
