/*
 * Serializable per-player data: slot, chosen calsatia and pilot, health, ammo, cooldowns, palette
 * and modules. EnsureInitialized builds the modules and shortcut extra hearts once, the first time
 * they are needed. Initialize then sets health and cooldowns according to the spawn cause and
 * refills ammo from PlayerInfo. Health is set through SetHealth, which rounds up to whole heart
 * fragments. Clone makes a deep copy through binary serialization, and instances sort by slot.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

[Serializable]
public class PlayerState : ICloneable, IComparable<PlayerState>
{
    /// <summary>
    /// Guards the one-time module setup. Clones keep this flag.
    /// </summary>
    public bool initialized = false;
    public int playerSlot;
    public bool isPilot = false;
    /// <summary>
    /// Unknown means the player is still on calsatia select.
    /// </summary>
    public CalsatiaType calsatiaType = CalsatiaType.Unknown;
    public CalsatiaType lastCalsatiaType = CalsatiaType.Unknown;
    public PilotType pilotType = PilotType.AlienHumanoid;
    public InputMethodEnum inputMethod = InputMethodEnum.None;
    public int health = 0;
    public int extraHearts = 0;
    public float ultimateCharge = 0;
    /// <summary>
    /// Stays null until Initialize sizes it from PlayerInfo.
    /// </summary>
    public int[] ammo = null;
    public float ejectCooldown = 0;
    public int paletteIndex = 0;
    public bool deliverViaCapsule = true;
    public ModulesState[] calsatiaModules = null;
    public ModulesState pilotModules = null;
    public int startingForm = 0;

    #region Setup

    public void SetPlayerType(CalsatiaType calsatiaType, PilotType pilotType)
    {
        this.calsatiaType = calsatiaType;
        this.pilotType = pilotType;
    }

    public void EnsureInitialized()
    {
        if (!initialized)
        {
            ModuleManager moduleManager = Managers.Module;
            calsatiaModules = moduleManager.InitializeCalsatiaModules(this);
            pilotModules = moduleManager.InitializePilotModules(this);
            // Extra hearts are fixed at the first initialization and not recomputed when the tier
            // later changes.
            extraHearts = GetShortcutStartingHearts();
            initialized = true;
        }
    }

    public int GetShortcutStartingHearts()
    {
        // One extra heart per three tiers reached beyond the first, truncated: tier 1 gives 0,
        // tier 3 gives 0.67 and so 0, tier 4 gives 1, tier 7 gives 2.
        return (int) ((Managers.GameState.WorldTierReached - 1) / 3f);
    }

    public void Initialize(SpawnCauseEnum origin)
    {
        EnsureInitialized();

        switch (origin)
        {
            // Ejecting restores full health, fills the eject cooldown and clears the ultimate
            // charge.
            case SpawnCauseEnum.Player_EjectPilot:
				SetHealth(GetMaxHealth());
                ejectCooldown = DamageConstants.MaxEjectCharge;
                ultimateCharge = 0; 
                break;
            case SpawnCauseEnum.Player_CalsatiaSelected:
            case SpawnCauseEnum.Player_ShopRevive:
				// Full health with the eject cooldown cleared; ultimate charge is kept.
				SetHealth(GetMaxHealth());
                ejectCooldown = 0;
                break;
            case SpawnCauseEnum.Player_RideCalsatia:
                // Riding a calsatia starts at about a third of max health, e.g. 5 hearts gives 200
                // * 0.34 = 68, then rounded up to 70 by SetHealth.
                SetHealth((int) (GetMaxHealth() * DamageConstants.ReissueMechaFullness));
                break;
            case SpawnCauseEnum.Player_PreExisting:
                // Only logs; ammo is still refilled below.
                Log.Err("InitializePlayer called for existing player.");
                break;
            case SpawnCauseEnum.Player_UltimateEjectPilot:
                // Nothing to set.
                break;
            case SpawnCauseEnum.Player_UltimateCalsatiaRebirth:
                // Nothing to set.
                break;
            case SpawnCauseEnum.Player_DebugPreinitialized:
                // Nothing to set.
                break;
        }
        // Ammo is rebuilt to the maximum for every cause, including the cases that set nothing
        // else.
        PlayerInfo playerInfo = Managers.PlayerInfo.GetPlayerInfo(this);
        ammo = new int[playerInfo.ammoInfo.Length];
        for (int i = 0; i < playerInfo.ammoInfo.Length; i++)
        {
            ammo[i] = PlayerUtils.GetMaxAmmo(this, playerInfo, i);
        }
    }

    #endregion

    #region Health

    public int GetMaxHearts()
    {
        int maxHearts = 0;
        PlayerInfo playerInfo = Managers.PlayerInfo.GetPlayerInfo(this);
        // Without PlayerInfo, max hearts and so max health are 0.
        if (playerInfo != null)
        {
	        maxHearts = playerInfo.baseHearts;
            if (!isPilot)
            {
                // Pilots never receive extra hearts; only the calsatia form gets them.
                maxHearts += extraHearts;
            }
        }
        return maxHearts;
    }

    public int GetMaxHealth()
    {
        return GetMaxHearts() * DamageConstants.HealthPerHeart;
    }

    public void SetHealth(int health)
    {
	    // Rounds up to the next multiple of a heart fragment, so partial fragments are never
	    // stored.
	    this.health = health.CeilToStep(DamageConstants.HealthPerHeartFragment);
    }

    #endregion

    #region Status

    public ModulesState GetPilotModules()
    {
        EnsureInitialized();
        return pilotModules;
    }

    public ModulesState GetCalsatiaFormModules(int formIndex)
    {
        EnsureInitialized();
        // formIndex must be within the modules created by EnsureInitialized.
        return calsatiaModules[formIndex];
    }

    public bool IsCalsatiaSelect()
    {
        return calsatiaType == CalsatiaType.Unknown;
    }

    public bool IsAlive()
    {
        return health > 0;
    }

    public bool IsActive(bool includeCalsatiaSelect = false, bool useHp = false)
    {
        // With the defaults, this is true only once a calsatia is chosen. With useHp it also needs
        // health above 0.
        return (includeCalsatiaSelect || !IsCalsatiaSelect()) && (!useHp || IsAlive());
    }

    #endregion

    #region Misc

    public override string ToString()
    {
        return "{PlayerState: slot=" + playerSlot +
            "; playerType=" + calsatiaType +
            "; inputMethod=" + inputMethod +
            "; health=" + health +
            "; ultimateCharge=" + ultimateCharge +
            "; ammo=" + ammo +
            "; ejectCooldown=" + ejectCooldown;
    }

    public object Clone()
    {
        // A deep copy: every object reachable from this state, such as ModulesState, must be
        // marked serializable for BinaryFormatter.
        BinaryFormatter bf = new BinaryFormatter();
        Stream stream = new MemoryStream();
        using (stream)
        {
            bf.Serialize(stream, this);
            stream.Seek(0, SeekOrigin.Begin);
            return bf.Deserialize(stream);
        }
    }

    public bool HasCalsatiaPassiveModule(ModuleEnum module)
    {
        bool hasModule = false;
        // Calsatia select or pilot mode never counts as having a calsatia passive module.
        if (IsActive(false) && !isPilot)
        {
            // Both loops stop at the first match.
            for (int i = 0; i < calsatiaModules.Length && !hasModule; i++)
            {
                for (int j = 0; j < calsatiaModules[i].passiveModules.Length && !hasModule; j++)
                {
                    hasModule = calsatiaModules[i].passiveModules[j].GetModule() == module;
                }
            }
        }
        return hasModule;
    }

    public int CompareTo(PlayerState other)
    {
        // Orders by slot only, so players with equal slots compare as equal.
        return playerSlot.CompareTo(other.playerSlot);
    }

    #endregion
}
