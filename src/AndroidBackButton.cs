/*
 * Handles the Escape key, which Unity reports for the Android back button, by closing the topmost
 * popup of the current level or by leaving the level. Each press does one thing. In the hospital
 * level it closes the deco popup, else the buy-floor popup, else sets DebugUILevel.end. In the
 * world map it closes the shop, else the achievement popup, else hides the news, else requests a
 * save and quits. DebugUILevel's LateUpdate consumes the end flag.
 */
using UnityEngine;

public class AndroidBackButton : MonoBehaviour
{
	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			Debug.Log("Android back key (escape)");

			FlurryHandler.LogEvent("AndroidBackButton");
			
			if (LevelLoader.GetLevel() is RoomView)
			{
				Debug.Log("leave room by android back button");
				DebugUILevel.end = true;
			}
			else if (LevelLoader.GetLevel() is SideViewLevel)
			{
				// hospital scene

				// quit deco popup
				if (DecoManager.IsEditModeActive())
				{
					if (HospitalMovie.GetInstance() != null)
					{
						HospitalMovie.GetInstance().CloseDecoPopup();
					}
					// Returning here keeps one press from also leaving the level.
					return;
				}

				// quit buy floor popup
				if (HospitalMovie.floorPopupOpen)
				{
					if (HospitalMovie.GetInstance() != null)
					{
						HospitalMovie.GetInstance().CloseBuyFloorPopup();
					}

					return;
				}

				Debug.Log("go back to worldmap by android back button");
				DebugUILevel.end = true;
			}
			else if (LevelLoader.GetLevel() is WorldMap)
			{
				if (HospitalMovie.shopPopupOpen)
				{
					if (HospitalMovie.GetInstance() != null)
					{
						HospitalMovie.GetInstance().CloseInAppShop();
					}
					return;
				}

				if (HospitalMovie.achievementPopupOpen)
				{
					if (HospitalMovie.GetInstance() != null)
					{
						HospitalMovie.GetInstance().CloseAchievementPopup();
					}
				}
				else
				{
					// worldmap has no fullscreen popup, lets quit the app

					if (NewsGUI.NewsVisible())
					{
						Debug.Log("hide news by back button");
						NewsWrapperScaleform.Hide();

						WorldMap worldMap = LevelLoader.GetLevel() as WorldMap;
						worldMap.StartCoroutine(worldMap.ShowNewsWhenReady());
					}
					else
					{
						Debug.Log("quit app by back button (saving game before quit)");
						Game.saveThisFrame = true;

						Application.Quit();
					}
				}
			}
		}
	}
}
