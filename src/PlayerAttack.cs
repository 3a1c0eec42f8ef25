/*
 * Player attack chosen from buffered button presses. For each configured button in order it peeks
 * the input, then picks the default variant when there are no direction variants, or else the
 * direction variant matching the press. A press is dequeued only when it yields a variant, so
 * presses in directions this attack lacks stay queued. Performing also applies recoil together
 * with the variant's recoil vector.
 */
using System;
using UnityEngine;

public class PlayerAttack : Attack
{
	[Tooltip("Buttons that activate this attack.")]
	public InputActionEnum[] buttons = new InputActionEnum[1];
	[Tooltip("Directions this attack can be performed in, and associated animations.")]
	[ArrayElementTitle("direction")]
	public DirectionAttackVariant[] directionVariants;
	public Vector2 recoil;

	private PlayerEntity _playerEntity;

    protected override void Initialize()
    {
		base.Initialize();
		_playerEntity = (PlayerEntity)_entity;
    }

    protected override AttackVariant SelectVariant()
	{
		AttackVariant variant = null; 
		for (int i = 0; i < buttons.Length && variant == null; ++i)
		{
			variant = SelectVariant(buttons[i]);
		}
		return variant;
	}

	private AttackVariant SelectVariant(InputActionEnum button)
	{
		AttackVariant variant = null;

		var input = _playerEntity.GetInput();
		var attackPress = input.PeekButton(button);
		if (attackPress != null)
		{
			if (directionVariants.Length == 0)
			{
				variant = base.SelectVariant();
			}
			else
			{
				var direction = GetAttackDirection(attackPress);
				for (int i = 0; i < directionVariants.Length && variant == null; ++i)
				{
					var directionVariant = directionVariants[i];
					if (directionVariant.direction == direction)
					{
						variant = directionVariant;
					}
				}
			}
		}
		if (variant != null)
		{
			input.DequeueButton(button, false);
		}
		return variant;
	}

    protected override AttackVariant SelectEquivalentVariant(AttackVariant variant)
    {
		AttackVariant equivalent = null;
		// Non-directional variants, and directions this attack lacks, fall back to defaultVariant.
		if (variant is DirectionAttackVariant directionVariant)
		{
			for (int i = 0; i < directionVariants.Length && equivalent == null; ++i)
			{
				var directionEquivalent = directionVariants[i];
				if (directionEquivalent.direction.Equals(directionVariant.direction))
				{
					equivalent = directionEquivalent;
				}
			}
		}
		if (equivalent == null)
		{
			equivalent = defaultVariant;
		}
        return equivalent;
    }

    /// <summary>
    /// The direction comes from the press, resolved against the actor's facing.
    /// </summary>
    protected virtual Direction GetAttackDirection(ButtonPress buttonPress)
	{
        return buttonPress.GetDirection(_entity.IsFacingRight());
	}

	public override void Perform()
    {
		base.Perform();
        if (recoil != Vector2.zero)
        {
			_entity.ApplyRecoil(recoil, _currentVariant.GetRecoil());
        }	
    }

}
