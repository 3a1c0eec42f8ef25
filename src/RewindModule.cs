/*
 * Active module that rewinds the entity through its recorded history. It loops the module sound on
 * the entity during the rewind and starts the cooldown only once the rewind finishes.
 */
using System.Collections;

public class RewindModule : ActiveModule {

    private EntityHistory _history;

    public override void SetPlayerForm(PlayerFormModuleHandler moduleHandler, PlayerForm character, int moduleIndex, bool isPassive = false) {
        base.SetPlayerForm(moduleHandler, character, moduleIndex, isPassive);

        _history = _entity.GetHistory();
    }

    protected override void Activate() {
        _entity.StartCoroutine(RewindCoroutine());
    }

    private IEnumerator RewindCoroutine() {
        Managers.Audio.Play(sound, _entity.gameObject, true);
        yield return _history.RewindCoroutine();
        Managers.Audio.Stop(sound, _entity.gameObject);
        SetCooldown(cooldown);
    }
}
