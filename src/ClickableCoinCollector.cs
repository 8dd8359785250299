/*
 * Collects coins by swiping: each finger move raycasts at the finger position and touches the coin
 * it finds there.
 */
using UnityEngine;

public class ClickableCoinCollector : FingerHelper
{
	void Update()
	{
		UpdateFingers();
	}
	
	protected override void OnFingerMove(int _fingerIndex, Vector2 _fingerPos, Vector2 _delta)
	{
		ClickableCoin _coin = GetCoinUnderFinger(_fingerPos);
		if (_coin != null)
		{
			_coin.OnTouched();
		}
	}
	
	private ClickableCoin GetCoinUnderFinger(Vector2 _fingerPos)
	{
		ClickRayCast.GetObjectUnderPoint (_fingerPos.x, _fingerPos.y);
		var col = ClickRayCast.GetHitInfo().collider;

		if (col == null) return null;

		// The coin component is looked up on the hit collider's parent, so the collider must sit
		// on a direct child of the coin.
		Transform t = col.transform.parent;
		if (t == null) return null;

		ClickableCoin coin = t.GetComponent<ClickableCoin>();
		return coin;


	}
}
