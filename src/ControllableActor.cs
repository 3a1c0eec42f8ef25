/*
 * Runs the actor's control components in ascending priority order on each physics step. The first
 * component that reports it handled the step stops the rest, and nothing runs while time is
 * stopped.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class ControllableActor : GroundableActor
{
	private List<IActorControlComponent> _controls;

	protected override void Initialize()
	{
		base.Initialize();
		_controls = new List<IActorControlComponent>();
		_controls.AddRange(GetComponentsInChildren<IActorControlComponent>());
		// Sorted ascending by GetPriority, so lower values run first.
		_controls.Sort((IActorControlComponent x, IActorControlComponent y) => x.GetPriority() - y.GetPriority());
	}

	protected override void PhysicsUpdate()
	{
		base.PhysicsUpdate();
		if (TimeUtils.IsTimeStopped())
		{
			return;
		}
		bool handled = false;
		// The loop also stops when the actor becomes inactive, and components that are not yet
		// initialized are skipped.
		for (int i = 0; i < _controls.Count && !handled && this.IsActive(); i++)
		{
			IActorControlComponent actorControlComponent = _controls[i];
			if (actorControlComponent.IsInitialized())
			{
				handled = actorControlComponent.DoPhysicsUpdate();
			}
		}
	}
}
