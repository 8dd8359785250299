/*
 * A collectible coin that, when touched, grants its value as money or XP through Game.AddRewards
 * and then destroys itself; RemoveAndRedeem does the same without sound.
 */
using UnityEngine;

public class ClickableCoin : MonoBehaviour
{
	public CoinType coinType;
	public int coinValue;
	
	private bool redeemed;

	/// <summary>
	/// Raises the touched event.
	/// </summary>
	public void OnTouched()
	{
		Redeem(true);

		Destroy(gameObject);
	}
	
	public void OnUserClick()
	{
		OnTouched();
	}

	private void Redeem(bool _sound)
	{
		// Keeps the coin from paying out twice, because Destroy only takes effect at the end of
		// the frame.
		if (redeemed) return;
		
		Debug.Log("redeeming coin of type: " + coinType + " with value: " + coinValue);
		
		// screen pos for animation
		Vector3 screenPos = Camera.main.WorldToScreenPoint(transform.position);
		// Flips y into GUI coordinates, which start at the top of the screen.
		screenPos.y = Screen.height - screenPos.y;
		
		// world pos for sound
		Transform cam = Camera.main.transform;
		Vector3 worldPos = cam.position + cam.forward * 6;
		
		switch (coinType)
		{
			case CoinType.Money:
				Game.AddRewards(coinValue, 0, screenPos, worldPos, _sound);
				break;
			
			case CoinType.XP:
				Game.AddRewards(0, coinValue, screenPos, worldPos, _sound);
				break;
			
			default:
				Debug.LogError("unknown coin type: "+coinType);
				break;
		}
		
		redeemed = true;
	}
	
	public void RemoveAndRedeem()
	{
		Redeem(false);
		GameObject.Destroy(gameObject);
	
	}
}
