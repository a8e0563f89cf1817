/*
 * Forwards gameplay animation requests to two Animators, one for the character and one for the
 * kart, so both play the same bump, turn, hit and result animations. Values PlayAnimation does not
 * handle do nothing, and SetNitro drives only the character's Nitro bool.
 */
using UnityEngine;

public class AnimationController : MonoBehaviour
{
	public Animator characterAnimator;
	public Animator kartAnimator;
	public bool nitro = false;
	
	public void PlayAnimation(AnimationCalls call)
	{
		// Reads where layer 0 is heading; while a transition into the hit state is already under
		// way, a second weapon hit is ignored instead of retriggering it.
		AnimatorStateInfo info = characterAnimator.GetNextAnimatorStateInfo(0);
		switch(call)
		{
		case AnimationCalls.HitWeapon:
			if(!info.IsName("Base Layer.HitByWeapon"))
			{
				characterAnimator.SetTrigger("GotHit");
				kartAnimator.SetTrigger("GotHit");
			}
			break;
		case AnimationCalls.BumpLeft:
			characterAnimator.SetTrigger("BumpLeft");
			kartAnimator.SetTrigger("BumpLeft");
			break;
		case AnimationCalls.BumpRight:
			characterAnimator.SetTrigger("BumpRight");
			kartAnimator.SetTrigger("BumpRight");
			break;	
		case AnimationCalls.BumpFront:
			characterAnimator.SetTrigger("BumpFront");
			kartAnimator.SetTrigger("BumpFront");
			break;
		case AnimationCalls.BumpBack:
			characterAnimator.SetTrigger("BumpBack");
			kartAnimator.SetTrigger("BumpBack");
			break;	
		case AnimationCalls.Win:
			// Win and Loss are bools rather than triggers, so they stay set once raised.
			characterAnimator.SetBool("Win", true);
			kartAnimator.SetBool("Win", true);
			break;
		case AnimationCalls.Loss:
			characterAnimator.SetBool("Loss", true);
			kartAnimator.SetBool("Loss", true);
			break;
		case AnimationCalls.TurnLeft:
			characterAnimator.SetTrigger("TurnLeft");
			kartAnimator.SetTrigger("TurnLeft");
			break;
		case AnimationCalls.TurnRight:
			characterAnimator.SetTrigger("TurnRight");
			kartAnimator.SetTrigger("TurnRight");
			break;
		}
	}
	
	public void SetNitro(bool nit)
	{
		// Writes to the Animator only when the value actually changes.
		if(nit != nitro)
		{
			nitro = nit;
			characterAnimator.SetBool("Nitro", nitro);	
		}
	}
}
