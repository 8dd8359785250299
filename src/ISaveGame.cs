/// <summary>
/// Marks a class that SaveGameManager writes as a savegame.
/// </summary>
public interface ISaveGame
{
}
