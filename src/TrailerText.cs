/*
 * Loads text from trailerText.txt in the persistent data folder into this Text component, writing
 * an error message into it instead when the file is missing or reading fails. A coroutine then
 * keeps the text hidden for initialWait seconds. After that it runs a zoom, a fade-in, a sound and
 * a full-screen flash together, timing the last two against the zoom length.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using System.IO;

/// <summary>
/// Used during game pitch to load printed text from a file in the persistent data folder 
/// (both trailer text and real time footage text)
/// </summary>
public class TrailerText : SafeBehaviour
{
    public float initialWait = 2f;
    public float textZoomDuration = 0.5f;
    public float textFadeInDuration = 0.5f;
    public float soundTimingOffset = -0.1f;
    public Color flashColor = Colors.White;
    public float flashDuration = 0.5f;
    public float flashTimingOffset = -0.1f;
    public AudioClip appearSound;

    CanvasManager _canvasManager;
    Text _textComponent;

    protected override void Initialize()
    {
        base.Initialize();
        _canvasManager = Managers.Canvas;
        _textComponent = GetComponent<Text>();
        string fileName = Application.persistentDataPath + "/trailerText.txt";
        try
        {
            if (File.Exists(fileName))
            {
                using (StreamReader sr = new StreamReader(fileName))
                {
                    // Only trailing '\n' characters are trimmed, so a trailing '\r' stays.
                    _textComponent.text = sr.ReadToEnd().TrimEnd('\n');
                }
            }
            else
            {
                _textComponent.text = "File not found: " + fileName;
            }
        }
        catch (System.Exception e)
        {
            _textComponent.text = "Exception while loading trailer text: " + e.Message;
        }

        StartCoroutine(TrailerTextCoroutine());
    }

    private IEnumerator TrailerTextCoroutine()
    {
        // make flash cover
        _canvasManager.fullScreenFilter.SetZ(0);
            
        // hide text
        _textComponent.color = Colors.Transparent;

        yield return new WaitForSeconds(initialWait);

        
        StartCoroutine(TimeUtils.TransitionCoroutine_Frame(delegate (float f)
        {
            // Scale is 40 × (1.1 − f): f = 0 gives 44 and f = 1 gives 4.
            _textComponent.SetScale(40f * (1.1f - f));
        },
        textZoomDuration));
        StartCoroutine(TimeUtils.TransitionCoroutine_Frame(delegate (float f)
        {
            _textComponent.color = Colors.White.SetAlpha(f);
        },
        textFadeInDuration));

        // With the defaults the sound fires 0.5 − 0.1 = 0.4 seconds after the zoom starts.
        StartCoroutine(TimeUtils.DoAfterSeconds(delegate() { Managers.Audio.PlayUI(appearSound); },
            textZoomDuration + soundTimingOffset));

        StartCoroutine(FlashCoroutine());
    }

    private IEnumerator FlashCoroutine()
    {
        yield return new WaitForSeconds(textZoomDuration + flashTimingOffset);

        // Half of flashDuration shows the filter and half hides it, 0.25 seconds each with the
        // defaults.
        yield return _canvasManager.ShowFullScreenFilterCoroutine(flashColor, flashDuration/2);
        yield return _canvasManager.HideFullScreenFilterCoroutine(flashDuration/2);
    }
}
