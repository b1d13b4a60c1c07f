/*
 * Holds one coin pattern, set once by the constructor: offsets for each coin, a delay value and a
 * MinY–MaxY range.
 */
using UnityEngine;

public class CoinClass  {

	public Vector3[] Positions;
	public float Delay;
	public float MinY, MaxY;
	
	public CoinClass (Vector3[] positions, float delay, float miny, float maxy) {
	
		this.Positions = positions;
		this.Delay = delay;
		this.MinY = miny;
		this.MaxY = maxy;
	
	
	}

}
