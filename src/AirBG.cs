/*
 * Spawns twelve air objects under this layer, slides the layer sideways each physics step, and
 * when it passes -loopdist moves it forward by loopdist and tells every child it looped. Each time
 * the layer is enabled it gets a new random offset and re-spreads the children.
 */
using UnityEngine;
using System.Collections.Generic;

public class AirBG : MonoBehaviour {

	public float Speed;
	public float loopdist;

	public GameObject[] AirPrefabs;

	List<AirObjAI> AirObjects = new List<AirObjAI>();
	Transform trans;
	void Awake () {
		trans = transform;
	}

	void Start () {

		// Four passes of three spawns give twelve objects, all from AirPrefabs[0].
		for (int i = 0; i < 4; i++)
		{
			GameObject go = Instantiate(AirPrefabs[0]) as GameObject;
			AirObjects.Add(go.GetComponent<AirObjAI>());
			
			go = Instantiate(AirPrefabs[0]) as GameObject;
			AirObjects.Add(go.GetComponent<AirObjAI>());
			
			go = Instantiate(AirPrefabs[0]) as GameObject;
			AirObjects.Add(go.GetComponent<AirObjAI>());
		}

		for (int i = 0; i < AirObjects.Count; i++)
		{
			// Children sit in this layer's local space, so the world distance is divided by scale:
			// loopdist 20 at scale 2 gives 10.
			AirObjects[i].LoopDist = loopdist/trans.localScale.x;
			AirObjects[i].transform.parent = transform;
			AirObjects[i].GoToRandomSpot((float)i/AirObjects.Count);
		}

		Vector3 pos = trans.position;
		pos.x = -Random.Range(0,loopdist*.75f);
		trans.position = pos;
	}

	void FixedUpdate () {
	
		trans.position += new Vector3(Speed*TrampolineMoveLeft.Speed.x*Time.deltaTime,0,0);

		if (trans.position.x < -loopdist)
		{
			trans.position += new Vector3(loopdist,0,0);
			for (int i = 0; i < AirObjects.Count; i++)
			{
				AirObjects[i].ParentLooped();
			}
		}
	}

	/// <summary>
	/// Unity calls this before Start, so on the first enable the list is still empty and only the
	/// offset changes.
	/// </summary>
	void OnEnable () {

		Vector3 pos = trans.position;
		pos.x = -Random.Range(0,loopdist*.75f);
		trans.position = pos;

		for (int i = 0; i < AirObjects.Count; i++)
		{
			AirObjects[i].GoToRandomSpot((float)i/AirObjects.Count);
		}
	}

	void OnDisable () {
		
	}
}
