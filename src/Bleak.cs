/*
 * Bleak enemy whose sound handlers play its damage, move and growl clips through SoundBank. Move
 * and growl also shake the global camera's CameraVibration: 0.3 s for a move and 1.0 s for a
 * growl, both at speed 10 and magnitude 0.4.
 */
using UnityEngine;

public class Bleak : Enemy {
    
    private GameObject objExpEffect;

    protected override void Start()
	{
		tag = "Bleak";
		base.Start();

        objExpEffect = null;
	}
	
	private void play_blk_dmg()
	{
		SoundBank.Instance.PlaySoundOneShot( "enemy", "blk_dmg" );
	}
	
	private void play_blk_mov()
	{
        SoundBank.Instance.PlaySoundOneShot("enemy", "blk_mov");
        playCameraShake(0.3f, 10.0f, 0.4f);
	}
	
	private void play_blk_grw()
	{
        SoundBank.Instance.PlaySoundOneShot("enemy", "blk_grw");
        playCameraShake(1.0f, 10.0f, 0.4f);
	}

    private void playCameraShake(float _duration = 0.3f, float _speed = 5.0f, float _magnitude = 0.2f)
    {
        Global.Instance.objOVRCamera.GetComponent<CameraVibration>().PlayShake(_duration, _speed, _magnitude);
    }
}
