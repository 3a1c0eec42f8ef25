using UnityEngine;


/**
 * A form that cannot move or be controlled.
 **/
public class InanimateForm : Form {

	// =================================
	// GENERAL METHODS
	// =================================

	/**
	 * @return	The type of entity this is
	 **/
	public override TargetTypeEnum GetTargetType() {
		// Reports itself as Other, not as a player or another targetable type.
		return TargetTypeEnum.Other;
	}


	/**
	 * Sets whether this is being thrown.
	 * @param	thrown		Whether this is thrown
	 * @param	thrownBy	The entity that threw it
	 * @param	velocity	Thrown velocity
	 * @param	preventRegrab	Whether to allow the attacker to regrab it immediately
	 */
	public override void SetThrown(bool thrown, IDamageSource thrownBy, Vector2 velocity = default(Vector2), bool preventRegrab = false) {
		// Do nothing
	}
}
