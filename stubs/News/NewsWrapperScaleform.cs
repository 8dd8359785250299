// Stands in for the news (cross-promotion) popup plug-in's wrapper. Show keeps the game's
// callbacks; the host opens and closes the panel and presses its buttons (OpenPanel, ClosePanel,
// PressButton), which call them back as the popup would.
using System;
using UnityEngine;

public static class NewsWrapperScaleform {
	public static bool newsVisible;
	private static Action<bool> onChangeUi;
	private static Action<NewsGUI.ButtonName> onButtonClicked;

	public static void Show(Action<bool> _onChangeUi, Action<NewsGUI.ButtonName> _onButtonClicked) {
		Debug.Log("news: show");
		onChangeUi = _onChangeUi;
		onButtonClicked = _onButtonClicked;
	}

	public static void Hide() {
		ClosePanel();
		onChangeUi = null;
		onButtonClicked = null;
	}

	/// <summary>Host: opens the panel; false while news is not shown.</summary>
	public static bool OpenPanel() {
		if(onChangeUi == null) return false;
		NewsGUI.visible = true;
		onChangeUi(true);
		return true;
	}

	/// <summary>Host: closes the panel if it is open.</summary>
	public static void ClosePanel() {
		if(!NewsGUI.visible) return;
		NewsGUI.visible = false;
		if(onChangeUi != null) onChangeUi(false);
	}

	/// <summary>Host: presses a button of the open panel.</summary>
	public static void PressButton(NewsGUI.ButtonName _button) {
		if(NewsGUI.visible && onButtonClicked != null) onButtonClicked(_button);
	}
}
