using UnityEngine;

/// <summary>
/// A training trampoline that scrolls with the shared speed once the game starts, wobbles and
/// reports its Id when the player touches it, and destroys itself in the destroy zone.
/// </summary>
public class TutorialTrampoline : MonoBehaviour {

	public Rigidbody2D rigid;
	public Animator anim;

	public GameObject Arrow;
	public GameObject Arrow2;

	bool WhichArrow = false;

	public TutorialTrampolineController TutControl;
	public int Id;

	void OnEnable()
	{
		WhichArrow = false;
	}

	/// <summary>
	/// With true, each call alternates between the two arrows, starting with Arrow after every
	/// enable; false hides both.
	/// </summary>
	public void EnableSprite(bool set)
	{
		if(set)
		{
			if(WhichArrow)
			{
				Arrow2.SetActive(true);
				Arrow.SetActive(false);
			}
			else
			{
				Arrow.SetActive(true);
				Arrow2.SetActive(false);
			}
			WhichArrow = !WhichArrow;
		}
		else
		{
			Arrow.SetActive(false);
			Arrow2.SetActive(false);
		}
	}

	void FixedUpdate()
	{
		if(TrampolineSpawner.GameStarted)
		{
			rigid.MovePosition(rigid.position + TrampolineMoveLeft.Speed * Time.deltaTime);
		}
	}
	
	void OnTriggerEnter2D(Collider2D coll)
	{
		switch(coll.tag)
		{
		case "Player":
			anim.SetTrigger("Wobble");
			TutControl.WasHit(Id);
			break;

		case "DestroyZone":
			Destroy(this.gameObject);
			break;
		}
	}
}
