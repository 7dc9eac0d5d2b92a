/*
 * Lets other code set two flags on the shared InputHandler instance and play the assigned jump
 * particle effect.
 */
using UnityEngine;

public class EnableButton : MonoBehaviour {

    public ParticleSystem jumpParticle;

    public void Enable_Button_Flag()
    {
        InputHandler.instance.enableButton = true;
        InputHandler.instance.check_Random_anim_id = true;
    }

    public void OnJumpAnimationFinish()
    {
        jumpParticle.Play();
       
    }

}
