/// <summary>
/// Lists the stroke interaction kinds; NONE is zero, the default value.
/// </summary>
public enum StrokeGameType
{
	NONE,
	UNUSED_GestureFollowPath,
	StrokeArea,
	Tap,
	TapAndHold,
	DrawLine
}
