using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Codex entry for the shield generator. While it is highlighted and unlocked, one ball per
/// connector fires lightning in turn.
/// </summary>
public class EnemyCodexShieldGeneratorOption : EnemyCodexOption
{
    #region Constants
    /// <summary>
    /// The generator balls tag
    /// </summary>
    const string GeneratorBallsTag = "GeneratorBalls";
    #endregion

    #region Public fields
    /// <summary>
    /// The connectors display
    /// </summary>
    public Image[] connectors;
    /// <summary>
    /// The first shot delay
    /// </summary>
    public float firstShootDelay = 0.5f;
    /// <summary>
    /// The inter shot delay
    /// </summary>
    public float interShootDelay = 2f;
    /// <summary>
    /// The ball prefab
    /// </summary>
    public CodexShieldGeneratorBall ballPrefab;
    #endregion

    #region Private fields
    /// <summary>
    /// The balls to shoot
    /// </summary>
    private List<CodexShieldGeneratorBall> _balls = new List<CodexShieldGeneratorBall>();

    /// <summary>
    /// The selected coroutine
    /// </summary>
    private Coroutine _selectedCoroutine;
    #endregion

    #region Initialize methods
    /// <summary>
    /// Initializes this instance.
    /// </summary>
    protected override void Initialize()
    {
        base.Initialize();
        // Each connector gets one pooled ball parented under it. This happens once per option
        // lifetime, not on every entry assignment.
        for (int i = 0; i < connectors.Length; i++) _balls.Add(Managers.Pool.PopFromPool<CodexShieldGeneratorBall>(ballPrefab, connectors[i].transform));
    }

    /// <summary>
    /// Initializes a entry in the codex menu
    /// </summary>
    /// <param name="command">The command.</param>
    /// <param name="entry">The entry asset.</param>
    /// <param name="unlocked">Whether the entry is unlocked</param>
    public override void Initialize(ICommand command, EnemyCodexEntry entry, bool unlocked)
    {
        base.Initialize(command, entry, unlocked);
        // This runs after base initialisation, so the balls pick up the icon material that the
        // command refresh applied.
        for (int i = 0; i < _balls.Count; i++) _balls[i].GetComponent<Image>().material = iconImage.material;
    }
    #endregion

    #region Animation methods

    /// <summary>
    /// Toggles the selected state of the entry.
    /// </summary>
    /// <param name="highlighted">Whether the option is currently selected</param>
    /// <param name="playerSlot">The player slot that's highlighting the option (if any)</param>
    public override void OnHighlighted(bool highlighted, int playerSlot)
    {
        base.OnHighlighted(highlighted, playerSlot);
        // Highlighting a locked entry never starts shooting.
        if (highlighted && _unlocked)
        {
            _selectedCoroutine = StartCoroutine(ShootLightningCoroutine());
        }
        else
        {
            // Balls are only told to stop when a shooting coroutine actually ran.
            if (_selectedCoroutine != null)
            {
                StopCoroutine(_selectedCoroutine);
                _selectedCoroutine = null;
                for (int i = 0; i < _balls.Count; i++) _balls[i].StopShooting();
            }
        }
    }

    /// <summary>
    /// Shoots lightning.
    /// </summary>
    /// <returns></returns>
    private IEnumerator ShootLightningCoroutine()
    {
        // Uses realtime waits so shooting keeps its rhythm while the game is paused.
        yield return new WaitForSecondsRealtime(firstShootDelay);
        WaitForSecondsRealtime interShotWait = new WaitForSecondsRealtime(interShootDelay);
        while (true)
        {
            // The tag keys the no-repeat history, so the same ball is not picked twice in a row.
            RandomUtils.RandomElementNoRepeat(GeneratorBallsTag, _balls).Shoot();
            yield return interShotWait;
        }
    }
    #endregion
}
