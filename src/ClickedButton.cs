/*
 * Achievement met once the save's click counter at the button's enum index is above zero. Loca ids
 * use the upper-cased enum name, so HELP gives AC_BUTTON_HELP and ACD_BUTTON_HELP.
 */
using System;

[Serializable]
public class ClickedButton : Achievement
{
	NewsGUI.ButtonName buttonName;

	public ClickedButton(NewsGUI.ButtonName _buttonName, int _reward, int _milestone, string _iconClassName)
	{
		buttonName = _buttonName;
		reward = _reward;
		milestone = _milestone;
		iconClassName = _iconClassName;

		string loca = buttonName.ToString().ToUpper();
		nameLocaId = "AC_BUTTON_" + loca;
		descriptionLocaId = "ACD_BUTTON_" + loca;
		iconClassName = _iconClassName;
	}
	
	public override bool IsFulfilled()
	{
		AchievementData data = Game.GetSaveData().achievementData;

		int clicks = data.clickedButtons[(int) buttonName];

		UnityEngine.Debug.Log("button click check for " + nameLocaId + ": " + clicks + "/1");
		return clicks > 0;
	}
}
