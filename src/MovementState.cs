/// <summary>
/// Animal movement states, sent to Flash as integers by MovementIconToValue.
/// </summary>
public enum MovementState
{
WrongFloor = 0,
Walking = 1,
IdleInCorrectFloor = 2,
WaitingAtEntrance = 3,
WaitingLeftRoom = 4
}
