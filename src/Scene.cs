/*
 * Holds inspector settings for one stage scene and has no behaviour of its own beyond
 * SafeBehaviour, so other code reads these public fields directly.
 */
using UnityEngine;

/// <summary>
/// Scene acts as an interface for a Unity scene: it holds generic scripts and settings, and exposes
/// accessors to quickly configure certain level properties.
/// </summary>

public class Scene : SafeBehaviour
{
	[Tooltip("Name of the actual Unity scene that corresponds to this Scene object.")]
	public string sceneName;
	
	[Tooltip("Can the players pause during this scene?")]
	public bool enablePause = true;
	
	[Tooltip("Use the background manager to generate foreground and background.")]
	public bool enableBackgroundManager = true;
	
	[Tooltip("Can the camera move to follow the player in this scene?")]
	public bool enableScrolling = true;
	
	[Tooltip("If true, players and enemies will take platforms into account to calculate their spawn height.")]
	public bool platformsAreGround = false;
	
	[Tooltip("Time limit to complete the stage (0 = unlimited).")]
	public float timeLimit = 0;
	
	[Tooltip("Can this scene have hills?")]
	public bool enableHills = false;
	
	[Tooltip("Does completing this scene make the end credits roll?")]
	public bool isFinalBoss = false;
	
	[Tooltip("Type of this stage.")]
	public StageTypeEnum defaultDebugStageType;
	
	[Tooltip("Time elapsed between objective completion and victory coroutine.")]
	public float victoryDelay;
	
	[Tooltip("Width of the level in game units.")]
	public float levelWidth;
	
	[Tooltip("Proportional starting anchor of the camera (and thus player). (.5, .5) = center of the stage.")]
	public Vector2 cameraAnchor;
}
