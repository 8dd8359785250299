/// <summary>
/// The event sounds; SoundPlayer maps each to a clip.
/// </summary>
public enum ESound
{
	button_click,
	button_close,
	CHAIR_SIT,
	CloseDoorMetal,
	dope_out_negative,
	Elevator_aufzug1,
	FinalRelease,
	floor_appear,
	FlowerPotPlaced,
	INGAME_COINS,
	INGAME_EXP,
	levelup_earned,
	MENU_GOLD_SHINE,
	Menu_PopupButton,
	MonkeyDayDone,
	OpenDoorMetal,
	OpenDoorWood,
	Streichelneues,
	success_badge_earned,
	VoodooFoodFruit,
	VoodooWater
}
