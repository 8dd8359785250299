/// <summary>
/// Lowercased names form scene names such as "sideview_africa".
/// </summary>
public enum Continent
{
Africa = 0,
Alaska = 1,
Europe = 2,
// Last entry, needed for enumerations
COUNT = 3
}
