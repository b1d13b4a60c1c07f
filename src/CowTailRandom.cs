/*
 * Makes an Animator wag a tail forever: a coroutine waits a random 1 to 5 seconds, then fires the
 * Tail trigger.
 */
using UnityEngine;
using System.Collections;

public class CowTailRandom : MonoBehaviour {

    public Animator ThisAnimator;
    

    void Start()
    {
        StartCoroutine("WagTail");
    }

    IEnumerator WagTail ()
    {
        while (true)
        {
            float time = UnityEngine.Random.Range(1.0f, 5.0f);
            yield return new WaitForSeconds(time);

            ThisAnimator.SetTrigger("Tail");
        }
    }


}
