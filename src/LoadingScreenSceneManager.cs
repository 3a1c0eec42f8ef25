/*
 * Loads the main menu scene in the background while filling a loading bar. It then fades the
 * screen to black and lets the loaded scene activate.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadingScreenSceneManager : MonoBehaviour
{
    public SpriteBar loadingBar;
    public SpriteRenderer darkFilter;
    private const float MaxStoppedProgress = 0.9f;
    public float fadeToBlackLength = 1f;

    // Used only for debug purposes.
    public float debugDelay = 10f;

	private void Start()
	{
        Cursor.visible = false;
        StartCoroutine(LoadMainMenuCoroutine());
    }

    private IEnumerator LoadMainMenuCoroutine()
    {
        bool isEditor = Application.isEditor;

        AsyncOperation asyncLoad = SceneManager.LoadSceneAsync(GameFlowManager.SceneName_MainMenu);
        // With activation held back, Unity stops progress at 0.9. That is why the loop below ends
        // at MaxStoppedProgress, and why the bar in builds tops out there.
        asyncLoad.allowSceneActivation = false;

        while (asyncLoad.progress < MaxStoppedProgress)
        {
            if (!isEditor)
                loadingBar.SetValue(asyncLoad.progress);

            yield return null;
        }

        // In the editor the bar ignores real progress and instead fills from 0 to 1 over
        // debugDelay seconds.
        if (isEditor)
            yield return TimeUtils.TransitionCoroutine_TimeStep(delegate (float x)
            {
                loadingBar.SetValue(x);
            }, debugDelay);

        yield return TimeUtils.TransitionCoroutine_TimeStep(delegate (float x)
        {
            darkFilter.color = Color.Lerp(Colors.Transparent, Colors.Black, x);
        }, fadeToBlackLength);

        // Activation is released only after the fade, so the menu replaces the loading screen once
        // it is fully black.
        asyncLoad.allowSceneActivation = true;
    }
}
