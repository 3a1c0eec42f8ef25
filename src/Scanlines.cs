/*
 * Picks a scanline overlay sprite and brightness from the configured settings, based on a
 * multiplier and the CRT mode preference, and passes the brightness to the camera. It runs again
 * when the CRT mode preference changes or SetMultiplier is called.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Scanlines : SafeBehaviour
{
	[Serializable]
	public class ScanlineSettings
	{
		public int multiplier;
		public Sprite sprite;
		public float brightness;
	}

	[ArrayElementTitle("multiplier")]
	public ScanlineSettings[] scanlineSettings;
	public Image scanlinesImage;
	
	private PreferencesManager _preferencesManager;
	/// <summary>
	/// Stays 1 until SetMultiplier supplies another value.
	/// </summary>
	private int _multiplier = 1;

	protected override void Initialize()
	{
		base.Initialize();
		_preferencesManager = Managers.Preferences;
		UpdateScanlines();
		Managers.Event.onPreferenceChanged += OnPreferenceChanged;
	}

	private void OnPreferenceChanged(PreferenceEnum preference)
	{
		if (preference == PreferenceEnum.CRTMode)
		{
			UpdateScanlines();
		}
	}

	public void SetMultiplier(int multiplier)
	{
		_multiplier = multiplier;
		UpdateScanlines();
	}

	private void UpdateScanlines()
	{
		// SetMultiplier may be called before initialization, so the preferences reference is
		// ensured first.
		EnsureInitialized();

		ScanlineSettings settings = null;
		if (_preferencesManager.GetCRTMode().HasScanlines())
		{
			// The nearest multiplier wins, and ties keep the earlier entry. For example, entries 2
			// and 4 with multiplier 3 pick 2.
			int closestDifference = int.MaxValue;
			for (var i = 0; i < scanlineSettings.Length; i++)
			{
				int currentDifference = Mathf.Abs(scanlineSettings[i].multiplier - _multiplier);
				if (currentDifference < closestDifference)
				{
					closestDifference = currentDifference;
					settings = scanlineSettings[i];
				}
			}
		}

		// A CRT mode without scanlines, an empty settings array, or a matched setting with no
		// sprite all hide the overlay and reset the brightness to 1.
		if (settings == null || settings.sprite == null)
		{
			scanlinesImage.enabled = false;
			scanlinesImage.sprite = null;
			Managers.Camera.SetScanlinesBrightness(1f);
		}
		else
		{
			scanlinesImage.enabled = true;
			scanlinesImage.sprite = settings.sprite;
			Managers.Camera.SetScanlinesBrightness(settings.brightness);
		}
	}
}
