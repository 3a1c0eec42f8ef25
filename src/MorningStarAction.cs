/*
 * Shoots a morning star from the gun and swings it through the loops array, replaying the clip
 * once per entry at that entry's speed and whoosh pitch. Each non-cancelled end of the clip moves
 * on to the next loop. After the last loop, on cancel, or with no clip, the morning star is
 * removed and the action ends.
 */
using System;
using UnityEngine;

public class MorningStarAction : SimpleAnimatedAction
{
	[Serializable]
	public class ActionLoop
	{
        public float speed;
        public float pitch;
	}

	[ArrayElementTitle("speed")]
	public ActionLoop[] loops;
	public MorningStarGun gun;
	public AudioClip whooshSound;

	private int _currentLoop;
	private MorningStar _morningStar;

	public override void Perform()
    {
		_currentLoop = 0;
		_morningStar = (MorningStar)gun.Shoot(90, false, true);
		base.Perform();
    }

	protected override void OnEnded(bool cancelled)
	{
		_currentLoop++;
        if (cancelled || _currentAnimation == null || _currentLoop >= loops.Length)
        {
			if (_morningStar != null)
            {
                _morningStar.Remove(cancelled ? RemoveReasonEnum.Cancelled : RemoveReasonEnum.FinishedCycle);
            }
			base.OnEnded(cancelled);
            return;
        }
        AnimateAction(_form.GetSpeedFactor());
	}

	protected override void AnimateAction(float speed)
	{
        // For example, a speed factor of 1 and a loop speed of 1.5 play at 1.5.
        speed *= loops[_currentLoop].speed;
        base.AnimateAction(speed);
        var audiosource = _audioManager.Play(whooshSound, _morningStar.gameObject, false, false, speed);
        if (audiosource != null)
        {
			audiosource.SetPitch(loops[_currentLoop].pitch);
        }
	}
}
