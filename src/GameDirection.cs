/// <summary>
/// Four directions, implicitly numbered 0 to 3 in declaration order.
/// </summary>
public enum GameDirection
{
	Left,
	Right,
	Up,
	Down
}
