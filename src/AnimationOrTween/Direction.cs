namespace AnimationOrTween
{
	/// <summary>
	/// How the animation has been moving lately.
	/// </summary>

	public enum Direction
	{
		/// <summary>
		/// Forward and Reverse carry opposite signs, with Toggle at zero between them.
		/// </summary>
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	}
}
