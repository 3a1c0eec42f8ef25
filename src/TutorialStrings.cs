/*
 * Holds the player-facing tutorial text as static strings, grouped in regions by topic. Bracket
 * tags such as [action], [divi], [danger] and [player] come in open and close pairs around the
 * words they mark. Single bracketed tokens such as [Alpha], [Beta], [Omega], [Gamma] and [Forward]
 * have no closing tag. TutorialNames maps TutorialType values to strings. The fields are public
 * static and not readonly, so any code can replace them at run time.
 */
using UnityEngine;

public static class TutorialStrings
{
    /// <summary>
    /// Composite format string with two placeholders. Example: string.Format(PageCount, 2, 5) gives
    /// "Page 2 of 5".
    /// </summary>
    public static string PageCount = "Page {0} of {1}";
    /// <summary>
    /// Fallback text whose content names this class.
    /// </summary>
    public static string UnknownTutorialDescription = "[This tutorial type is undefined in TutorialStrings. Fix me!]";

    #region Intro

    /// <summary>
    /// Four paragraphs joined with + into one string, separated by "\n\n" so each starts after a
    /// blank line.
    /// </summary>
    public static string IntroTutorial = "This island is subject to frequent natural disasters caused by highly volatile energy sources sealed beneath it. Very little is known about these energy sources, except that an ancient civilization once used them to power their cities through distributed PSI energy stations.\n\n" +
                                         "The diving gods Medusa and Ogmios have offered to activate these stations to provide the energy required to save the islanders. However, the energy could also be weaponized and used against them. Prince Isis has volunteered to go in their stead and turn the energy against the attacking forces.\n\n" +
                                         "This will happen through Isis' [divi]Phoenix form[/divi], seizing the PSI energy and using it as an item transportation network. Isis will be able to access this network at all times to use weapons and equipment.\n\n" +
                                         "While coming to access their new powers through the Phoenix form, the islanders will be able to call down Isis to help them with a [action]limited number of quick tasks[/action]. Since the [danger]machine forces[/danger] attack relentlessly, make sure to use the energy only when it counts.";

    #endregion
    
    #region Locom Shop

    public static string UnlocksTutorial = "You will find Locoms (the island's scrap traders) at key locations. They will equip your calsatias with the orichalcum and alloy packs you have collected and upgrade your EM and ZU modules.";

    #endregion

    #region Map

    /// <summary>
    /// Uses [action] tags around the two turn actions it names.
    /// </summary>
    public static string MapTutorial_Turns =
        "Each turn, you may [action]move[/action] one step in a direction using the movement buttons. You may also spend two turns [action]repairing[/action] using the repair button. Repairing while in the Locom Shop will heal you to full.";
    /// <summary>
    /// Mixes [danger], [action] and [divi] tags within one sentence.
    /// </summary>
    public static string MapTutorial_Shield =
        "When you have [danger]lost all life[/danger], you will have to flee into the sewers to [action]restore[/action] your form. You may carry an [divi]Internal[/divi] module and a [divi]Weapon[/divi] upgrade through. You will go back to level 1 when you return to this island.";
    /// <summary>
    /// Terrain words carry their own tags, here [sea], alongside [divi].
    /// </summary>
    public static string MapTutorial_EasyTerrain = "[sea]Ocean[/sea] is an easy terrain that can be easily traversed by most calsatias using their [divi]airborne[/divi] ability.";
    /// <summary>
    /// Uses [city] and [rock] tags for the terrain names and [action] for the jump.
    /// </summary>
    public static string MapTutorial_HardTerrain = "[city]Building[/city] and [rock]Mountain[/rock] terrain is more difficult to travel on. Enemies will be more effective here and you will need to [action]jump[/action] over larger obstacles.";
    /// <summary>
    /// Holds a single "\n", which starts a new line without a blank line between the two parts.
    /// </summary>
    public static string MapTutorial_ResistanceBar = "The Resistance Bar to the right of the map will fill up depending on the terrain you travel on and when you destroy enemies or terrain. \nWhen it's full, you will encounter a [danger]mini-boss[/danger] or a special event.";
    /// <summary>
    /// Tags character names with [player] and enemies with [danger].
    /// </summary>
    public static string MapTutorial_Cities = "[city]City[/city] is a familiar terrain that counts as Building terrain. [player]Masamune[/player] and [player]Calamity[/player] have infiltrated the panzer [danger]squads[/danger] hiding in this one, but they had to hide too. Rescue them to access bonus moves, orichalcum and scrap";
    public static string MapTutorial_Minibosses = "In the past, the ancient Bayle settlements were defended by massive Assault Sawblis. They are now remote-controlled through the [danger]Hive Control Unit[/danger].";
    public static string MapTutorial_Squads = "Most of the time, before these enemies show up, [danger]squads[/danger] of enemies will attack, have a little scavenge or just be on patrol wanting to fight. They're pretty easy to upset.";
    /// <summary>
    /// Combines [player], [action] and [danger] tags in one string.
    /// </summary>
    public static string MapBonusesTutorial = "[player]Masamune[/player] and [player]Calamity[/player] sometimes leave [action]useful pickups[/action] behind [player]allies[/player], [action]bountiful loot and scrap[/action] behind when you save them, and even [danger]troops[/danger] when they're attacked. They also provide useful [action]bonus moves[/action] to explore. Scavenge heavily before moving to the next map page.";
    public static string MapTutorial_ExtraHeart = "[action]Healing[/action] pickups can be found on the battlefield. They will extend your [action]Shield[/action] and allow you to travel further into battle.";
    public static string MapTutorial_FreeActiveModule = "[action]Active[/action] module pickups can be picked up and used for that level anywhere in battle. They serve a variety of uses and can further unlock the map.";
    public static string MapTutorial_FreePassiveModule = "[action]Passive[/action] module pickups can be installed directly and used for the whole run. They are typically worth using, unless you need the inventory space for something else.";
    /// <summary>
    /// Every highlighted phrase in this string uses the [action] tag.
    /// </summary>
    public static string MapExitTutorial = "You can see which way to travel by the [action]pathway symbols[/action]. Follow the dashed line to continue along that way, and check it's not a black path going the opposite direction. When you've reached the end, go to the next page to [action]continue[/action] to the next battle.";
    public static string MapExitTutorial_Spaceship = "[action]Thousand Sword[/action] has jumped down to help, but in return wants you to [danger]keep fighting[/danger]. You won't be able to make progress without scavenging enemies as well, so don't do too many missions.";
    /// <summary>
    /// Uses a [missiontext] tag.
    /// </summary>
    public static string HazardsTutorial_NewHazard = "New hazards may be marked on your map! Always carefully pay attention to the [missiontext]mission briefing[/missiontext] before continuing in a battle, it may include new instructions.";
    /// <summary>
    /// Uses a [system] tag.
    /// </summary>
    public static string HazardsTutorial_ReferToCodex = "If you haven't encountered these hazards before, check your [system]Codex/Submitted Reports[/system] where you've previously discovered things! There's a range of materials given out to new levels rather quickly.";

    #endregion

    #region Module

    /// <summary>
    /// The text opens with a tagged label followed by a colon, then continues as plain text.
    /// </summary>
    public static string UltimateTutorial =
        "[divi]Ultimate gauge[/divi]: Depletes when using abilities, regenerates automatically after killing enemies or attacking in Beast Form. While empty, you don't automatically go into Beast Form. When depleted, abilities will cost Life to use.";

    #endregion

    #region Module different types

    /// <summary>
    /// The assignment is split over two lines. It is still a single string literal.
    /// </summary>
    public static string ModuleTutorial_ModuleTypes =
        "[divi]Active Modules[/divi] allow you to access powerful support attacks with their secondary fire button. [divi]Passive Modules[/divi] provide passive [divi]improvements and upgrades[/divi] to your Beast Forms";

    public static string ModuleTutorial_ActiveModules =
        "Each module [divi]activation[/divi] takes a part of your ultimate gauge, causing excess damage to your Shield. When you have no ultimate gauge remaining, you'll take [danger]damage[/danger] when using your active module.";

    public static string ModuleTutorial_PassiveModules =
        "Many stats can be increased individually through [divi]alloy packs[/divi]: Each module slot has a unique upgrade. You can also [divi]exchange alloy packs[/divi] you already used for other packs of the same type.";

    public static string ModuleTutorial_Install =
        "Modules can be [action]installed[/action] once you have enough module slots. Some installed modules can be moved between slots, and some only occupy one if they have a larger size.";

    public static string ModuleTutorial_Storage =
        "You can [divi]save modules[/divi] you're not using in storage slots found throughout the map. They don't need to be powered on to be used in these slots. New modules can also be found around battlefields to add to your collection.";

    public static string ModuleTutorial_Proceed =
        "Make sure you [action]unlock[/action] all your module slots before reaching the other end of the [divi]left panel[/divi], as you can't unlock them at the [action]Locom Shop[/action]. Spend orichalcum on giving the cool machines more slots to play with!";

    #endregion

    #region Shop Tutorials

    /// <summary>
    /// Uses [action], [danger] and [divi] in one string.
    /// </summary>
    public static string ShopTutorial =
        "[action]Locoms[/action] are the scrap traders of Bayle. They have bought this village from the [danger]Panzer Division[/danger] and you can trade with this shop for [divi]Bayle scrap[/divi] or [divi]orichalcum[/divi]";
    public static string ShopTutorial_Buy = "You can buy items and healing pickups with the [action]scrap[/action] you've collected in battles. They can also sell you [action]Bayle scrap[/action], which you may trade back for extra scrap.";
    public static string ShopTutorial_Sell = "Alternatively, the [action]Locoms[/action] buy the valuable scrap you've collected in battles. Stock up as much [divi]orichalcum[/divi] as you can before continuing - it's needed to unlock [action]upgrade slots[/action] on your modules.";
    public static string ShopTutorial_Repair =
        "If you're feeling [danger]suspicious[/danger] or don't entirely trust the Locom shop not to have access to your data somehow, you can [divi]fully[/divi] repair your Shield here instead of on the map.";
    /// <summary>
    /// Plain text apart from one [action] tag.
    /// </summary>
    public static string ShopTutorial_Suspend = "If you need to take a break from the game, you may [action]suspend[/action] the game here and return at a later time. Note that you can only have one suspended session, and this will overwrite an existing suspended session.";

    #endregion

    #region Eject Tutorial
    
    public static string EjectTutorial = "When your [divi]Jorm controlling the Phoenix[/divi], you may [action]release[/action] at any point in battle to return to the island. [danger]Do not[/danger] use this action after saving your allies as it will cause their death.";
    public static string EjectTutorial_Reissue = "You can [action]resume the route[/action] after ending in the Locom Shop and no longer being chased.";
    public static string EjectTutorial_Cooldown = "Eject actions take a few turns to [action]reset[/action], which can prove dangerous for the time it takes. Exit battles [action]safely[/action] wherever you can.";

    #endregion

    public static string ObjectivesTutorial = "";

    #region Calsatia form tutorials

    public static string BeastFormTutorial1 = "These energy sources are what the islanders depend on for everything from lighting and cooking to waste removal. The monsters have already destroyed much of the station and you must [divi]destroy[/divi] them before repairs are interrupted.";
    public static string BeastFormTutorial2 = "While only being active can the [divi]Calsatias[/divi] fully activate their abilities. While dormant, they are limited to travel around the land and are unable to fight.";
    
    /// <summary>
    /// Contains no tags at all.
    /// </summary>
    public static string ClimbTutorial = "You can climb by pressing the direction against the wall near the ledges on mid-air. You can jump from any wall to another, but only after touching the ground.";
    public static string ClimbTutorial_Medusa = "Medusa can climb up the ledges. Upwards and Downwards allow her to move vertically, but will take Motion from her gauge while in use.";
    public static string ClimbTutorial_Ogmios = "Although [divi]Ogmios[/divi] can't climb, wall jumps allow him to travel vertically. He [divi]may[/divi] wall jump after jumping off a wall and stops at full fall speed near walls.";
    public static string ClimbTutorial_Isis = "[divi]Manticore[/divi] can protect and carry you up walls with his tail. He cannot carry anyone else, but at least you can crush some enemies with him.";

    public static string ControlsTutorial = "Pick up your gamepad or keyboard to look at the controls for Medusa - but use the appropriate supplies depending on which is possessing their form!";
    #endregion

    #region Movement tutorial pages

    public static string KeyboardControlsTutorial = "";
    public static string GamepadControlsTutorial = "";
    
    /// <summary>
    /// Three [action] tags in one sentence.
    /// </summary>
    public static string Movement = "The only movements you should use while Phoenix are [action]Right[/action], [action]Left[/action], and [action]Jump[/action] - but other stuff is called for using hand-to-hand and ranged.";
    public static string MeleeAttack = "You can grab opponents forwards (the equivalent for left), or somewhere above you. Hold down to release if they've already been pinned to the wall.";
    /// <summary>
    /// The button token [Alpha] sits inside an [action] tag pair.
    /// </summary>
    public static string RangedAttack = "Attacking still charges your ultimate ability if you're using a ranged weapon. [action][Alpha][/action] is the default ability button.";
    public static string Jump = "Wall jumps are executed towards the moving direction by default. To jump off walls, you can jump by holding towards the walls when in midair. Hold longer to do bigger hops upwards.";
    public static string Shapeshift =
        "If you don't have enough ultimate gauge remaining, or you're being hit too hard, Phoenix may go dormant. You'll have to wear the heat off by having Locom fix you before turning back on.";
    /// <summary>
    /// Nests the [Beta] token inside [action] tags, like the other button mentions.
    /// </summary>
    public static string LeftModule =
        "Bought [divi]Active Modules[/divi] can also be used. [action][Beta][/action] uses the module on the [divi]Left[/divi] of the Calsatia, which is also used for wall jumps on attack rockets. [divi]AW-Rocket[/divi] uses the Left module too.";
    /// <summary>
    /// Nests the [Omega] token inside [action] tags.
    /// </summary>
    public static string RightModule =
        "[action][Omega][/action] uses the module on the [divi]Right[/divi] of the Calsatia, if installed. [divi]ST-Claw[/divi] uses the right module on a [divi]hammer[/divi] aerial attack.";
    public static string UniversalControlsTutorial =
        "Of course, if you don't have Jorm there, you'd be better off fighting as the calsatias any way you can.";
    /// <summary>
    /// Nests the [Gamma] token inside [action] tags.
    /// </summary>
    public static string UniversalCommands =
        "You can [action]grab[/action] lower opponents with [action][Gamma][/action], and some abilities require you to [action]hold down[/action] or use the [action]animation[/action] as a window to hit them.";
    public static string CheckCalsatiaControls =
        "Check out Medusa's movements for a tutorial on some of the move properties, and the A-B-C buttons on the [divi]controller[/divi].";
    /// <summary>
    /// Same format and same two placeholders as PageCount.
    /// </summary>
    public static string CheckCalsatiaControls_NextPage = "Page {0} of {1}";

    #endregion
    #region Calsatia ability tutorial pages
    /// <summary>
    /// A short title-length string, unlike the sentence-length entries around it.
    /// </summary>
    public static string OgmiosTutorial = "Forcefield"; 
    /// <summary>
    /// Nests the [Alpha], [Forward] and [Omega] tokens inside [action] tags.
    /// </summary>
    public static string OgmiosControls = "Your [action][Alpha][/action] button acts like your [action][Forward][/action] attack in the first and last frame of an attack, and [action]charges[/action] the throwing attack when held. Press the [action][Omega][/action] button to use Forcefield. [divi]Sonic Shock[/divi] has wind-up, attack and cool-down frames to aim with";
    public static string ClimbingOgmiosControls = "Wall jumps are automatic towards the moving direction by default. [action]Look above [/action] and [action]behind[/action] you as wall jumps near walls do [danger]horizontal hits[/danger]. You'll also have a [action]small window[/action] to do another wall jump off a wall before full fall speed.";

    public static string ManticoreControls = "";
    public static string ClimbingManticoreControls = "";

    public static string MedusaTutorial = "Freeze Gaze";
    /// <summary>
    /// Nests the [Alpha] token inside [action] tags.
    /// </summary>
    public static string MedusaControls = "[action][Alpha][/action] uses [divi]Petrification Gaze[/divi] in its direction, for freezing enemies in the air, in their path, or as a shield when fighting [divi]ranged opponents[/divi].";

    public static string JormControls = "";
    public static string ClimbingJormControls = "";

    public static string IsisTutorial = "";
    /// <summary>
    /// Nests the [Alpha] token inside [action] tags.
    /// </summary>
    public static string IsisControls = "[action][Alpha][/action] hurls the [divi]Sarcophagus[/divi] in a slightly messy arc. Using the weapon with the D-pad- or Left control binds - switches its [action]direction[/action]. It returns to Isis after a few moments, or if the target hits something solid along its path.";
    /// <summary>
    /// Nests the [Omega] token inside [action] tags.
    /// </summary>
    public static string PhoenixControls = "[action][Omega][/action] uses the module on the [divi]Right[/divi] of the Calsatia, if any installed, and is the same as [divi]Last1[/divi] and [divi]last2[/divi] buttons. [action]Super jumps[/action] can be performed by charging a jump before falling once near a wall. [action]Head[/action]-bouncing reduces your fall, much like lowering both triggers.";

    #endregion

    /// <summary>
    /// Starts with no entries, since it is created without an initializer.
    /// </summary>
    public static MyDictionary<TutorialType, string> TutorialNames = new MyDictionary<TutorialType, string>();
}
