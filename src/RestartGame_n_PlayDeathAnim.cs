/*
 * Ends a death sequence in one of two ways. Without a revive it reloads through the energy system.
 * After a revive it puts the player back to IDLE_1 with input enabled.
 */
using UnityEngine;

public class RestartGame_n_PlayDeathAnim : MonoBehaviour {

	public GameObject particle;

	public void ResetGameplay(){
		if (!Global.isRevived) {
			InputHandler.instance.CancelInvoke ("ReplayGame");
			EnergySystem.instance.LoadSceneWithEnergySystem ();
		} else {
			InputHandler.instance.enableButton = true;
			Global.isGamePlayState = true;
			InputHandler.instance.Is_Play_Death_Loop = false;
			Global.currentAnimState = PlayerState.IDLE_1;
			InputHandler.instance.AnimationStates ();

		}
	}

	public void Play_Death_Loop(){
		InputHandler.instance.Is_Play_Death_Loop = true;

	}

	public void Disable_Particle_Effect(){
		particle.SetActive (false);
		// One second after the particle is hidden, ResetAIBooleans marks the game as started and
		// clears the AI's isShoot flag.
		Invoke ("ResetAIBooleans", 1.0f);
	}

	void ResetAIBooleans(){
		AIHandler.isGameStart = true;
		AIHandler.instance.isShoot = false;
	}

}
