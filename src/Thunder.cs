/*
 * Adds an Animator "Strike" trigger to each base flash and replaces the base PlaySound with an
 * empty override.
 */
using UnityEngine;

public class Thunder : FlashingController {
	private Animator anim;
	
	protected override void Init() {
		base.Init();
		anim = GetComponent<Animator>() ;
	}
	
	public override void Flashing(){
		base.Flashing();
		anim.SetTrigger("Strike") ;
	}
	
	protected override void PlaySound(){
	}
	
}
