/*
 * Holds one moment of an actor: its sprite, position, center, facing, form index, health and, for
 * players, ammo counts. TakeSnapshot fills it and marks it valid. RestoreSnapshot puts back
 * position, health and ammo, leaves an afterimage and marks it spent. RestoreFinalSnapshot also
 * returns the entity to the recorded form.
 */
using UnityEngine;

public class EntitySnapshot
{
	public EntitySnapshot(ActorEntity entity)
	{
		this._entity = entity;
		if (this._entity.IsPlayer())
		{
			this._playerEntity = (PlayerEntity)this._entity;
			// The ammo array is sized once from the ammo type count and refilled in place by
			// GetAmmo.
			this.ammo = new int[this._playerEntity.GetAmmoTypes()];
		}
	}

	public void TakeSnapshot()
	{
		this.sprite = this._entity.GetActiveForm().GetSpriteRenderer().sprite;
		this.position = this._entity.GetPosition();
		this.center = this._entity.GetCenter();
		this.facingRight = this._entity.IsFacingRight();
		this.activeFormIndex = this._entity.GetActiveFormIndex();
		this.health = this._entity.GetHealth();
		if (this._playerEntity != null)
		{
			this._playerEntity.GetAmmo(this.ammo);
		}
		this.valid = true;
	}

	public void RestoreSnapshot(EffectsManager effectsManager, SpriteRenderer referenceRenderer, int zOffset)
	{
		this._entity.SetPosition(this.position);
		this._entity.SetHealth(this.health);
		if (this._playerEntity != null)
		{
			this._playerEntity.SetAmmo(this.ammo);
		}
		effectsManager.CreateAfterimage(this.sprite, this.position, this.facingRight, referenceRenderer, zOffset);
		// Clearing valid marks this snapshot as used; EntityHistory's rewind loop stops on it.
		this.valid = false;
	}

	public void RestoreFinalSnapshot()
	{
		this._entity.SetPosition(this.position);
		if (this.activeFormIndex != this._entity.GetActiveFormIndex())
		{
			// A shapeshift coroutine starts on the entity only when the recorded form differs from
			// the current one.
			this._entity.StartCoroutine(this._entity.ShapeshiftCoroutine(this.activeFormIndex, false, false));
		}
	}

	public bool valid;

	public Sprite sprite;

	public Vector2 position;

	public Vector2 center;

	public bool facingRight;

	public int activeFormIndex;

	public int health;

	public int[] ammo;

	private ActorEntity _entity;

	private PlayerEntity _playerEntity;
}
