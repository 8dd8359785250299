/// <summary>
/// The numeric values are sent to Flash, so they must not be renumbered.
/// </summary>
public enum AnimalType
{
None = 0,
All = 1,
Lion = 2,
Hippo = 3,
Elephant = 4,
Zebra = 5,
Rhino = 6,
// Last entry, needed for enumerations
COUNT = 7
}
