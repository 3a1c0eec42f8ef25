/*
 * Multi-explosion death that, when playFanfare is set, also starts the final-boss-defeat music as
 * the death begins.
 */
using UnityEngine;

public class BossDeathSequence : MultiExplosionDeathSequence
{
	public bool playFanfare;

	protected override void StartDeath(Vector2 knockbackVelocity)
	{
		base.StartDeath(knockbackVelocity);
		if (playFanfare)
		{
			Managers.Music.PlayMusic(MusicType.FinalBossDefeat, false, 0f, false, true, WorldType.Undefined);
		}
	}
}
