using System.Collections;
using UnityEngine;
using UnityEngine.UI;

// The credits roll in the game credits scene
public class GameCredits : PoolObject
{
	// Inspector variables
	public GameCreditsSection sectionPrefab; // Prefab for credits sections

	public float normalScrollSpeed; // Scroll speed of the credits
	public float fastScrollSpeed; // Scroll speed when holding the attack button

	private CreditsSceneManager _creditsScene; // Cached reference to the scene manager
	private float _textHeight; // Height of the item
	private AllInputs _allInputs;

	// -------
	// Initialization
	protected override void Initialize()
	{
		base.Initialize();

		_allInputs = Managers.Input.GetAllInputs();

		_creditsScene = (CreditsSceneManager)Managers.Scene;

		var nativeHeight = SpaceConstants.NativeResolution.y;

		// The margin is a tenth of the native height. Half of it is the offset of the first
		// section, and the full amount is added again at the bottom.
		float margin = nativeHeight * 0.1f;

		_textHeight = margin / 2f;

		// Create a section for each enum value
		foreach (var type in System.Enum.GetValues(typeof(GameCreditsSectionEnum)))
		{
			var item = Managers.Pool.PopFromPool<GameCreditsSection>(sectionPrefab, transform, true, true);
			// Each section is placed at the running height, which then grows by that section's
			// height.
			item.Initialize((GameCreditsSectionEnum)type, _textHeight);

			_textHeight += item.GetHeight();
		}
		
		// Part of the separation that follows the last section is trimmed off.
		_textHeight -= sectionPrefab.interSectionSeparation * 0.1f;

		// Leave some more space at the bottom
		_textHeight += margin;
	}

	// -------
	// Public functions

	// Coroutine used to roll the credits
	public IEnumerator RollCreditsCoroutine()
	{
		var wait = new WaitForEndOfFrame();

		// Scrolling stops once the container has risen past the total credits height. Holding any
		// button switches to the fast speed.
		while (transform.position.y < _textHeight)
		{
			transform.position += Vector3.up * Time.deltaTime * (_allInputs.IsAnyButtonHeld() ? fastScrollSpeed : normalScrollSpeed);
			yield return wait;
		}
	}
}
