/// <summary>
/// Day kinds: a normal day, a debug event, or one named event.
/// </summary>
public enum EventDay
{
NormalDay = 0,
DebugEvent = 1,
AttackOfTheKillerPenguinZombies = 2
}
