/// <summary>
/// Level kinds; OnLevelLoaded sends the integer value to Flash.
/// </summary>
public enum LevelType
{
StartScreen = 0,
WorldMap = 1,
SideView = 2,
RoomView = 3
}
