/*
 * Passes events through to the AIHandler and SoundManager singletons. Most methods set an
 * AIHandler flag, call an AIHandler method or play a dragon sound, and one plays a door particle.
 */
using UnityEngine;

public class ThrowSpear : MonoBehaviour {
	public ParticleSystem doorOpenParticle;
	public void Throw_Spear_Now(){
		AIHandler.instance.Throw_Spear = true;
	}

	public void Throw_FireBall(){
		AIHandler.instance.Throw_FireBall = true;
		// Besides the fireball flag, this marks the dragon as in position and plays the spit
		// sound.
		AIHandler.instance.isDragonOnPos = true;
		SoundManager.instance.PlaySoundState (SoundState.DRAGON_SPIT);
	}

	public void ThrowBomb(){
		AIHandler.instance.throw_Bomb = true;
	}

	public void DamageAnimEnd(){
		AIHandler.instance.dragonDamaging = false;
	}

	public void DragonFlapSound(){
		SoundManager.instance.PlaySoundState (SoundState.DRAGON_WINGS_FLAP);
	}

	public void PlayDragonExitAnim(){
		// Makes the same DragonDefeat call as DD below.
		AIHandler.instance.DragonDefeat ();
	}

	public void DD(){
		AIHandler.instance.DragonDefeat ();
	}

	public void PlayHoveringAnim(){
		// isDragonGoing is cleared and playHovringAnim set before StayOnTarget runs.
		AIHandler.instance.isDragonGoing = false;
		AIHandler.instance.playHovringAnim = true;
		AIHandler.instance.StayOnTarget ();
	}

	public void Stay(){
		AIHandler.instance.Stay ();
	}

	public void DragonGoing(){
		AIHandler.instance.DragonGoing ();
	}
	public void DragonGoingWithHealth(){
		AIHandler.instance.DragonGoingWithHealth ();
	}

	public void OnDoorOpenAnimationFinish(){
		// Passing true also plays any child particle systems.
		doorOpenParticle.Play (true);
	}
}
