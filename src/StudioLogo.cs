using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class StudioLogo : PoolObject
{
    public Image logo;
    public float logoDuration;
    public AudioClip[] clangSounds;
    public AudioClip[] helloSounds;
    public AudioClip[] byeSounds;

    private AudioManager _audioManager;
    private MainMenuManager _mainMenuManager;
    private AllInputs _allInputs;

    private bool _isIntroPlaying;

    protected override void Initialize()
    {
        base.Initialize();
        _audioManager = Managers.Audio;
        _allInputs = Managers.Input.GetAllInputs();
        _mainMenuManager = (MainMenuManager)Managers.Scene;
    }

    private void Update()
    {
        // Skip
        if (_isIntroPlaying && _allInputs.IsAnyButtonDown())
        {
            _isIntroPlaying = false;
            StopAllCoroutines();
            StartCoroutine(EndIntroCoroutine());
        }
    }

    public IEnumerator LogoCoroutine()
    {
        _isIntroPlaying = true;
        #if !UNITY_EDITOR
        logo.SetGameObjectActive(true);
        #endif
        yield return new WaitForSeconds(logoDuration);
        #if !UNITY_EDITOR
        logo.SetGameObjectActive(false);
        #endif
        StartCoroutine(EndIntroCoroutine());
    }
    
    private IEnumerator EndIntroCoroutine()
    {
        _isIntroPlaying = false;
        yield return new WaitForEndOfFrame();
        _allInputs.ClearQueue();
        _mainMenuManager.NextMainMenuStep();
        SetGameObjectActive(false);
    }

    private void PlayHello()
    {
        _audioManager.PlayUI(helloSounds.RandomElement(), false);
    }

    private void PlayBye()
    {
        _audioManager.PlayUI(byeSounds.RandomElement(), false);
    }

    private void PlayClang(int index)
    {
        _audioManager.PlayUI(clangSounds[index], false);
    }
}
