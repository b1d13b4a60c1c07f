/*
 * Slides a Rigidbody2D each physics step by the shared TrampolineMoveLeft.Speed and destroys its
 * object once it passes x = -15.
 */
using UnityEngine;
using System.Collections;

public class DelayThenMove : MonoBehaviour {

    bool Move;

    Rigidbody2D rigid;
    
    // Use this for initialization
    void Start () {


        rigid = gameObject.GetComponent<Rigidbody2D>();
        Move = true;
	}

    IEnumerator DelayThenGo()
    {
        yield return new WaitForSeconds(5);

        Move = true;
    }

    void FixedUpdate()
    {
        if (Move)
        {
           // Inside FixedUpdate, Time.deltaTime returns the fixed physics step.
           rigid.MovePosition(rigid.position + TrampolineMoveLeft.Speed * Time.deltaTime);

            if (transform.position.x < -15)
            {
                Destroy(gameObject);
            }
        }
    }
}
