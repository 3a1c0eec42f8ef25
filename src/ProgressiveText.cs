/*
 * Types a message into a Text element over real time, either letter by letter or word by word. It
 * plays a beat for each step and a loud beat once the whole text is shown. With slowDownTime set,
 * it lowers the time scale as the text progresses and sets it to 0 at the end. Set textDisplay and
 * message first, then run DisplayCoroutine as a coroutine; each run restarts from an empty count.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ProgressiveText
{
	/// <summary>
	/// Waits use real time, so they keep running after the time scale drops to 0.
	/// </summary>
	private static readonly WaitForSecondsRealtime LetterWait = Managers.Time.WaitForSecondsRealtime(0.07f);
	private static readonly WaitForSecondsRealtime WordWait = Managers.Time.WaitForSecondsRealtime(0.4f);
	private static readonly WaitForSecondsRealtime SentenceWait = Managers.Time.WaitForSecondsRealtime(0.8f);

	public Text textDisplay;
	public string message;
	public bool wordByWord;
	public bool slowDownTime;

	private AudioManager _audioManager;
	private TimeManager _timeManager;

	private int _currentCount;

	public ProgressiveText()
	{
		_audioManager = Managers.Audio;
		_timeManager = Managers.Time;
	}

	public IEnumerator DisplayCoroutine()
	{
		textDisplay.SetGameObjectActive(true);
		_currentCount = 0;
		if (wordByWord)
		{
			yield return DisplayWordByWordCoroutine();
		}
		else
		{
			yield return DisplayLetterByLetterCoroutine();
		}
	}

	private IEnumerator DisplayLetterByLetterCoroutine()
	{
		// Each step reveals one more character. From the step where the count reaches the message
		// length, the full text is shown.
		for (var i = 0; i <= message.Length; i++)
		{
			AdvanceDisplay(1);
			yield return LetterWait;
		}
	}

	private IEnumerator DisplayWordByWordCoroutine()
	{
		string[] sentences = message.Split('\n');
		for (var i = 0; i < sentences.Length; i++)
		{
			string[] words = sentences[i].Split(' ');
			for (var j = 0; j < words.Length; j++)
			{
				// Every word after the very first also reveals the space or newline before it, so
				// the count stays aligned with the original string. For example, "Go now" advances
				// by 2 and then by 4.
				int separatorLength = i == 0 && j == 0 ? 0 : 1;
				AdvanceDisplay(words[j].Length + separatorLength);
				// The last word of each line waits longer than the words before it.
				yield return j == words.Length - 1 ? SentenceWait : WordWait;
			}
		}
	}

	private void AdvanceDisplay(int amount)
	{
		_currentCount += amount;
		if (_currentCount < message.Length)
		{
			textDisplay.text = message.Substring(0, _currentCount);
			_audioManager.PlayBeat();

			if (slowDownTime)
			{
				// The time scale falls linearly with progress. For example, 10 of 20 characters
				// gives 0.5.
				_timeManager.SetTimeScale(1f - Mathf.InverseLerp(0f, message.Length, _currentCount));
			}
		}
		else
		{
			textDisplay.text = message;
			_audioManager.PlayLoudBeat();

			if (slowDownTime)
			{
				_timeManager.SetTimeScale(0f);
			}
		}
	}
}
