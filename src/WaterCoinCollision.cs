using UnityEngine;

/// <summary>
/// Underwater pickups: a coin adds 1 to the score and is marked collected; a bubble hides only when
/// the prince accepts the oxygen.
/// </summary>
public class WaterCoinCollision : MonoBehaviour {

	public WaterPrince prince;

	public void OnTriggerEnter2D(Collider2D coll)
	{
		if(coll.CompareTag("Coin"))
		{
			ScoreManager.DoScoreAdd(1);
			coll.gameObject.GetComponent<CoinRandomSpin>().Collected();
		}
		else if(coll.CompareTag("Bubble"))
		{
			if(prince.OxygenCollected())
			{
				coll.gameObject.SetActive(false);
			}
		}
	}
}
