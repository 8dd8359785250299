/// <summary>
/// Lists the treatment states; Waiting is zero and so the default value.
/// </summary>
public enum TreatmentState
{
	Waiting,
	InProgress,
	LeftRoom,
	Failed,
	Healed,
	Completed,
	RewardDropped
}
