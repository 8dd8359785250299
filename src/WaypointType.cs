/// <summary>
/// Lists the waypoint kinds; COUNT is 5, the number of members before it.
/// </summary>
public enum WaypointType
{
	NONE,
	Normal,
	ElevatorIn,
	ElevatorOut,
	Seat,
	COUNT
}
