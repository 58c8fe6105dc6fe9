namespace AnimationOrTween
{
	/// <summary>
	/// Determines what the PlayTween's OnEnable function should do.
	/// </summary>

	public enum EnableCondition
	{
		/// <summary>
		/// Listed first, so DoNothing is the default value 0 for unset fields.
		/// </summary>
		DoNothing,
		EnableThenPlay,
	}
}
