using System;

/// <summary>
/// One achievement. The id is given by the achievement system in registration order; the reward is
/// paid once, when the achievement is first found fulfilled.
/// </summary>
[Serializable]
public abstract class Achievement
{
	public int id;
	public int reward;
	public int milestone;
	public string iconClassName;
	public string nameLocaId;
	public string descriptionLocaId;

	public abstract bool IsFulfilled();
}
