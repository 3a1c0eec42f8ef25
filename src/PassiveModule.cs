/*
 * Abstract base for passive modules that adds nothing to BaseModule beyond a protected
 * constructor.
 */
using UnityEngine;

public abstract class PassiveModule : BaseModule {
    protected PassiveModule() {
    }
}
