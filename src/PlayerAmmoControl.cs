/*
 * Refills each ammo slot of the entity's limiter by its reloadPerTick every tickTime seconds.
 */
using UnityEngine;

public class PlayerAmmoControl : BasePlayerFormComponent
{
	private PlayerLimiterAmmo _limiter;
	private AmmoInfo[] _ammoInfo;
	private float[] _nextTicks;

	protected override void Initialize()
	{
		base.Initialize();

		_limiter = (PlayerLimiterAmmo)_entity.GetAttackLimiter();
		_ammoInfo = _entity.GetPlayerInfo().ammoInfo;
		_nextTicks = new float[_ammoInfo.Length];
		for (int i = 0; i < _ammoInfo.Length; i++)
		{
			_nextTicks[i] = Time.time + _ammoInfo[i].tickTime;
		}
	}

	private void Update()
	{
		for (int i = 0; i < _nextTicks.Length; i++)
		{
			if (_nextTicks[i] < Time.time)
			{
				_limiter.RestoreAmmo(i, _ammoInfo[i].reloadPerTick);
				// Rescheduling from now rather than from the missed tick gives at most one refill
				// per slot per frame.
				_nextTicks[i] = Time.time + _ammoInfo[i].tickTime;
			}
		}
	}
}
