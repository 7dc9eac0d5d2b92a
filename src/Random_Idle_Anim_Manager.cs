/*
 * Fires the shared player animator's Idle trigger and sets IdleBlendID to 0, 0.5 or 1 at random.
 */
using UnityEngine;

public class Random_Idle_Anim_Manager : MonoBehaviour {


	private float[] anim_ids;


	// Use this for initialization
	void Start () {
		
		anim_ids = new float[]{ 0, 0.5f, 1};
	}

	void Random_Idle_Anim(){
		// The integer overload of Random.Range excludes its upper bound, so rand_id is 0, 1 or 2,
		// one for each entry in anim_ids.
		int rand_id = Random.Range (0, 3);
		InputHandler.instance.playerAnimator.SetTrigger ("Idle");
		InputHandler.instance.playerAnimator.SetFloat ("IdleBlendID",anim_ids [rand_id]);
	}
}
