/*
 * Tracks whether this body is grounded. Touching a Character-tagged object sets the flag, and
 * leaving any collision clears it.
 */
using UnityEngine;

public class SingleJumpController : MonoBehaviour {

	public bool isGrounded;

	void Start () {
		isGrounded = false;
	}

	void OnCollisionEnter2D(Collision2D coll) {
		if(coll.gameObject.CompareTag("Character")){
			isGrounded = true;
		}
	}

	void OnCollisionExit2D(Collision2D coll){
		// The tag is not checked on exit, so ending contact with any collider clears isGrounded.
		if (isGrounded) {
			isGrounded = false;
		}

	}
		
}
