/*
 * Turns a reward value into flying coin particles that become clickable coins where they land.
 * AddValue adds the value to a pending total at once, then emits one particle per unit every 0.2
 * seconds. Each particle collision spawns a ClickableCoin child worth one unit and takes that unit
 * from the pending total.
 */
using UnityEngine;
using System.Collections;

public class CoinParticle : MonoBehaviour
{
	public ClickableCoin prefab;
	
	private int uncollectedValue;
	private int coinValue;
	private int valueForOneCoin = 1;
	
	private ParticleSystem.CollisionEvent[] collisionEvents = new ParticleSystem.CollisionEvent[16];
	
	void Awake()
	{
		particleSystem.Stop();
	}

	public void AddValue(int _value)
	{
		Debug.Log("add reward: " + prefab.coinType + " value:" + _value);
		
		StartCoroutine(AddRewardDelayed(_value));
	}
	
	private IEnumerator AddRewardDelayed(int _value)
	{
		uncollectedValue += _value;
		
		int remaining = _value;
		
		
		while(remaining>0)
		{
			particleSystem.Emit(1);
			
			// With one unit per coin, a value of 5 emits five particles, at 0, 0.2, 0.4, 0.6 and
			// 0.8 seconds.
			remaining -= valueForOneCoin;
			
			yield return new WaitForSeconds(0.2f);
		}
	}
	
	void OnParticleCollision(GameObject other)
	{
		var safeLength = particleSystem.safeCollisionEventSize;
		
		// Grows the buffer so GetCollisionEvents can write every event of this collision.
		if (collisionEvents.Length < safeLength)
		{
			collisionEvents = new ParticleSystem.CollisionEvent[safeLength];
		}

		int numCollisionEvents = particleSystem.GetCollisionEvents(other, collisionEvents);

		for (int i = 0; i < numCollisionEvents; i++)
		{
			Vector3 pos = collisionEvents[i].intersection;
			Debug.Log("particle collision: " + pos);
			
			if (uncollectedValue > 0)
			{
				// create coin object again
				ClickableCoin _coin = (ClickableCoin)GameObject.Instantiate(prefab, pos, Quaternion.identity);
				_coin.transform.parent = transform;

				// With pending 3, this coin gets value 1 and pending drops to 2.
				_coin.coinValue = Mathf.Min(valueForOneCoin, uncollectedValue);
				_coin.coinType = prefab.coinType;
				
				uncollectedValue -= valueForOneCoin;

				if (uncollectedValue < 0)
				{
					uncollectedValue = 0;
				}
				
				
			}
			else
			{
				Debug.LogError("uncollectedValue=" + uncollectedValue);
			}
		}
	}
}
