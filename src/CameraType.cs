/// <summary>
/// Camera modes, from default and stationary views to mouth and stomach.
/// </summary>
public enum CameraType
{
Default = 0,
DefaultStationary = 1,
Standing = 2,
Sleeping = 3,
Back = 4,
Mouth = 5,
Stomach = 6,
Behind = 7
}
