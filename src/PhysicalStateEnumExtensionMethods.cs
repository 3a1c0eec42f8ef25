/*
 * Groups physical states by what they imply for the entity: hurt, blocked movement, actions,
 * thrusters or shooting, forced grab release, paralysis, ignored gravity, free fall, cancelled
 * actions and clinging. Each query is a switch that returns true only for the states it lists. Any
 * state it does not list, including a newly added one, answers false. PreventsActions builds on
 * PreventsMovement, so adding a state there also blocks actions.
 */
using UnityEngine;

internal static class PhysicalStateEnumExtensionMethods {
    public static bool IsHurtState(this PhysicalStateEnum state) {
        bool value = false;

        // Grabbed, HitStun, Thrown and DefenderHitStop count as hurt. AttackerHitStop does not, so
        // only the struck side of a hit stop is hurt.
        switch (state) {
            case PhysicalStateEnum.Grabbed:
            case PhysicalStateEnum.HitStun:
            case PhysicalStateEnum.Thrown:
            case PhysicalStateEnum.DefenderHitStop:
                value = true;
                break;
        }
        return value;
    }

    public static bool PreventsMovement(this PhysicalStateEnum state) {
        bool value = false;

        // Guarding, Intro and Shapeshifting block movement along with the hurt and disabled
        // states. The clung states are not listed, so clinging alone does not block movement.
        switch (state) {
            case PhysicalStateEnum.AttackerHitStop:
            case PhysicalStateEnum.DefenderHitStop:
            case PhysicalStateEnum.Dying:
            case PhysicalStateEnum.Flipping:
            case PhysicalStateEnum.Frozen:
            case PhysicalStateEnum.Grabbed:
            case PhysicalStateEnum.Guarding:
            case PhysicalStateEnum.HitStun:
            case PhysicalStateEnum.Intro:
            case PhysicalStateEnum.Petrified:
            case PhysicalStateEnum.Shapeshifting:
            case PhysicalStateEnum.Thrown:
            case PhysicalStateEnum.Rewinding:
            case PhysicalStateEnum.Ultimate:
            case PhysicalStateEnum.Vanished:
                value = true;
                break;
        }
        return value;
    }

    public static bool PreventsActions(this PhysicalStateEnum state)
    {
        // ActionChain blocks actions but not movement. Every state that blocks movement also
        // blocks actions.
        return state.PreventsMovement() || state == PhysicalStateEnum.ActionChain; 
    }

    public static bool PreventsThrusters(this PhysicalStateEnum state) {
        bool value = false;

        // Unlike PreventsMovement, this list includes both clung states. It leaves out Guarding,
        // Intro, Shapeshifting, Flipping and Vanished.
        switch (state) {
            case PhysicalStateEnum.ClungToEdge:
            case PhysicalStateEnum.ClungToSurface:
            case PhysicalStateEnum.Dying:
            case PhysicalStateEnum.Frozen:
            case PhysicalStateEnum.Grabbed:
            case PhysicalStateEnum.HitStun:
            case PhysicalStateEnum.Petrified:
            case PhysicalStateEnum.Thrown:
            case PhysicalStateEnum.DefenderHitStop:
            case PhysicalStateEnum.Ultimate:
            case PhysicalStateEnum.Rewinding:
                value = true;
                break;
        }
        return value;
    }

    public static bool PreventsThrowRecovery(this PhysicalStateEnum state) {
        bool value = false;

        // Thrown is not listed, so a thrown entity passes this check. Grabbed, HitStun, Frozen and
        // similar states block recovery.
        switch (state) {
            case PhysicalStateEnum.Dying:
            case PhysicalStateEnum.Frozen:
            case PhysicalStateEnum.Grabbed:
            case PhysicalStateEnum.HitStun:
            case PhysicalStateEnum.Petrified:
            case PhysicalStateEnum.DefenderHitStop:
            case PhysicalStateEnum.Rewinding:
            case PhysicalStateEnum.Vanished:
                value = true;
                break;
        }
        return value;
    }

    public static bool PreventsShooting(this PhysicalStateEnum state)
    {
        bool value = false;

        // Guarding and Thrown block shooting. AttackerHitStop, Intro and ActionChain do not.
        switch (state)
        {
            case PhysicalStateEnum.Dying:
            case PhysicalStateEnum.Frozen:
            case PhysicalStateEnum.Grabbed:
            case PhysicalStateEnum.Guarding:
            case PhysicalStateEnum.HitStun:
            case PhysicalStateEnum.Petrified:
            case PhysicalStateEnum.Thrown:
            case PhysicalStateEnum.DefenderHitStop:
            case PhysicalStateEnum.Rewinding:
            case PhysicalStateEnum.Vanished:
                value = true;
                break;
        }
        return value;
    }

    public static bool ForcesGrabRelease(this PhysicalStateEnum state)
    {
        bool value = false;

        // Grabbed is listed, so an entity that is grabbed itself reports that it must release its
        // own grab.
        switch (state)
        {
            case PhysicalStateEnum.HitStun:
            case PhysicalStateEnum.Thrown:
            case PhysicalStateEnum.Dying:
            case PhysicalStateEnum.Frozen:
            case PhysicalStateEnum.Grabbed:
            case PhysicalStateEnum.Rewinding:
            case PhysicalStateEnum.Petrified:
                value = true;
                break;
        }
        return value;
    }

    public static bool Paralyzes(this PhysicalStateEnum state)
    {
        bool value = false;

        // Only Frozen, Petrified and Rewinding paralyse.
        switch (state)
        {
            case PhysicalStateEnum.Frozen:
            case PhysicalStateEnum.Petrified:
            case PhysicalStateEnum.Rewinding:
                value = true;
                break;
        }
        return value;
    }

    public static bool IsIngravid(this PhysicalStateEnum state) {
        bool value = false;

        // Grabbed, Vanished and Rewinding ignore gravity along with the clung states and the
        // explicit Ingravid state.
        switch (state) {
            case PhysicalStateEnum.ClungToEdge:
            case PhysicalStateEnum.ClungToSurface:
            case PhysicalStateEnum.Vanished:
            case PhysicalStateEnum.Rewinding:
            case PhysicalStateEnum.Ingravid:
            case PhysicalStateEnum.Grabbed:
                value = true;
                break;
        }
        return value;
    }
    public static bool IsFreeFall(this PhysicalStateEnum state) {
        bool value = false;

        // These five states leave the entity falling freely. Grabbed is excluded because it is
        // treated as ingravid.
        switch (state) {
            case PhysicalStateEnum.Dying:
            case PhysicalStateEnum.Frozen:
            case PhysicalStateEnum.HitStun:
            case PhysicalStateEnum.Petrified:
            case PhysicalStateEnum.Thrown:
                value = true;
                break;
        }
        return value;
    }

    public static bool CancelsActions(this PhysicalStateEnum state) {
        bool value = false;

        // HitStun is not listed, so hit stun alone does not cancel a running action, while Thrown
        // and Grabbed do.
        switch (state) {
            case PhysicalStateEnum.Dying:
            case PhysicalStateEnum.Frozen:
            case PhysicalStateEnum.Grabbed:
            case PhysicalStateEnum.Petrified:
            case PhysicalStateEnum.Rewinding:
            case PhysicalStateEnum.Thrown:
                value = true;
                break;
        }
        return value;
    }
    public static bool IsClung(this PhysicalStateEnum state) {
        bool value = false;

        // True only for ClungToEdge and ClungToSurface.
        switch (state) {
            case PhysicalStateEnum.ClungToEdge:
            case PhysicalStateEnum.ClungToSurface:
                value = true;
                break;
        }
        return value;
    }
}
