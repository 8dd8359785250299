/// <summary>
/// Values are array indices in Flash, and None can never be bought.
/// </summary>
public enum FloorType
{
None = 0,
Entrance = 1,
Roof = 2,
Examination = 3,
Stationary = 4,
XRay = 5,
Ultrasonic = 6,
Laboratory = 7,
Surgery = 8,
Base = 9,
WaitRoom = 10,
// Last entry, needed for enumerations
COUNT = 11
}
