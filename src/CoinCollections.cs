/*
 * Keeps a fixed table of coin patterns and picks one at random. The single coin is chosen three
 * times out of four; otherwise one of the other patterns is chosen, each with equal chance.
 */
using System;
using UnityEngine;

public class CoinCollections {

	/// <summary>
	/// Entries in order: one coin; seven coins in a vertical column 0.55 apart; seven coins in a
	/// horizontal row 0.55 apart; thirteen coins along a wave about 4.9 wide. Index 0 must stay the
	/// pattern that GetNext favours.
	/// </summary>
	public static CoinClass[] Possibilities = new CoinClass[] {
	
		new CoinClass(
			new Vector3[] { 
				Vector3.zero
			}, 
			0.75f, 1.5f, 5f
		), 
		
		new CoinClass(
			new Vector3[] { 
				Vector3.zero, 
				new Vector3(0f, 0.55f), 
				new Vector3(0f, -0.55f),
				new Vector3(0f, 1.1f), 
				new Vector3(0f, -1.1f), 
				new Vector3(0f, 1.65f), 
				new Vector3(0f, -1.65f)
			}, 
			1.5f, 2.75f, 3.75f
		),
		
		new CoinClass(
			new Vector3[] { 
				Vector3.zero, 
				new Vector3(0.55f, 0f), 
				new Vector3(-0.55f, 0), 
				new Vector3(1.1f, 0f), 
				new Vector3(-1.1f, 0f), 
				new Vector3(1.65f, 0f), 
				new Vector3(-1.65f, 0f)
			}, 
			1.5f, 1.5f, 5f
		),
		
		new CoinClass(
			new Vector3[] { 
				Vector3.zero, 
				new Vector3(0.3f, 0.44f),
				new Vector3(0.77f, 0.725f),
				new Vector3(1.216f, 0.369f),
				new Vector3(1.6f, 0f),
				new Vector3(1.954f, -0.34f),
				new Vector3(2.426f, -0.659f),
				new Vector3(2.957f, -0.31f),
				new Vector3(3.3f, 0f),
				new Vector3(3.58f, 0.57f),
				new Vector3(4.05f, 0.84f),
				new Vector3(4.5f, 0.5f),
				new Vector3(4.9f, 0f)
			}, 
			1.75f, 2f, 5f
		)
	};
	
	public static CoinClass GetNext () {
	
		if (UnityEngine.Random.value < 0.75f) {
		
			return Possibilities[0];
		
		} else {
		
			// Integer Range excludes its upper bound, so with four entries this yields 1, 2 or 3,
			// each with a chance of about 1/12 overall.
			return Possibilities[UnityEngine.Random.Range(1, Possibilities.Length)];
			
		}
	
	}

}
