/*
 * Plays the object's default Animation clip after a random delay of 2.0 to 4.5 seconds, in
 * half-second steps, each time PlayAnimRandomDelay is called.
 */
using UnityEngine;

public class QCharacterAnimRandomDelayCtrl : MonoBehaviour {
    private Animation _anim;
    private float delay;

	// Use this for initialization
	void Start () {
        _anim = GetComponent<Animation>();
	}

    public void PlayAnimRandomDelay()
    {
        delay = Random.Range(4, 10) / 2.0f;
        Invoke("PlayAnim", delay);     
    }

    private void PlayAnim()
    {
         _anim.Play(_anim.clip.name);
    }
}
