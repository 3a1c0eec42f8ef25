/*
 * Slides a banner in from below, holds it, and slides it out again for each achievement waiting in
 * a queue, then hides the banner. Callers add achievements with EnqueueAchievement and start
 * ShowAchievementsCoroutine. IsShowingAchievements reports whether that loop is still running.
 * Initialize records the shown position and parks the banner 60 units lower, so it must run before
 * the first show.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AchievementUnlockedDisplay : SafeBehaviour
{
    private const float TransitionDuration = 0.5f;
    private const float DisplayDuration = 2.5f;
    /// <summary>
    /// Added to the shown position to get the parked position, so the banner rises 60 units when it
    /// appears.
    /// </summary>
    private static readonly Vector2 HiddenOffset = new Vector2(0f, -60f);

    public Text achievementUnlockedText;
    public Text achievementNameText;
    public Image icon;

    private Vector2 _shownPosition;
    private Vector2 _hiddenPosition;
    /// <summary>
    /// Set for the whole run of the coroutine, including the 2.5 s hold between the slide-in and
    /// slide-out.
    /// </summary>
    private bool _showingAchievements;

    protected override void Initialize()
    {
        base.Initialize();

        _shownPosition = transform.localPosition;
        _hiddenPosition = _shownPosition + HiddenOffset;
        transform.localPosition = _hiddenPosition;
    }

    public IEnumerator ShowAchievementsCoroutine()
    {
        _showingAchievements = true;
        // This holds the same Queue object as the field, because Queue is a reference type.
        // Achievements enqueued while the banner is up are still shown in this run, since Count is
        // checked again after each one.
        Queue<AchievementEnum> achievementQueue = _achievementQueue;

        while (achievementQueue.Count > 0)
        {
            AchievementEnum achievement = achievementQueue.Dequeue();
            WaitForEndOfFrame waitFrame = new WaitForEndOfFrame();

            achievementUnlockedText.text = AchievementStrings.AchievementUnlocked;
            achievementNameText.text = Managers.Achievements.GetAchievementName(achievement, true);
            icon.sprite = Managers.Achievements.GetAchievementIcon(achievement, true);
            // The filter mode is changed on the sprite's texture itself, not on the Image. It is
            // put back to Point once this achievement has slid out.
            icon.sprite.texture.filterMode = FilterMode.Bilinear;
            gameObject.SetActive(true);

            float time = 0f;
            // Unscaled delta time and WaitForSecondsRealtime keep the animation running when
            // Time.timeScale is 0.
            while (time <= TransitionDuration)
            {
                transform.localPosition = Vector2.Lerp(_hiddenPosition, _shownPosition, time / TransitionDuration);
                yield return waitFrame;
                time += Time.unscaledDeltaTime;
            }
            // The loop stops at whatever frame passes 0.5 s, so the last lerp can fall short of t
            // = 1. Snapping here makes the banner land exactly in place.
            transform.localPosition = _shownPosition;

            yield return new WaitForSecondsRealtime(DisplayDuration);

            time = 0f;
            while (time <= TransitionDuration)
            {
                transform.localPosition = Vector2.Lerp(_shownPosition, _hiddenPosition, time / TransitionDuration);
                yield return waitFrame;
                time += Time.unscaledDeltaTime;
            }
            transform.localPosition = _hiddenPosition;

            icon.sprite.texture.filterMode = FilterMode.Point;
        }

        // Deactivated only once the queue is empty, so consecutive achievements reuse the banner
        // without hiding it between them.
        gameObject.SetActive(false);
        _showingAchievements = false;
    }

    public bool IsShowingAchievements()
    {
        return _showingAchievements;
    }

    public void EnqueueAchievement(AchievementEnum achievement)
    {
        _achievementQueue.Enqueue(achievement);
    }

    private Queue<AchievementEnum> _achievementQueue = new Queue<AchievementEnum>();
}
