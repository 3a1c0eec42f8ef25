/*
 * Keeps the display resolution, full-screen mode, refresh rate, vsync and frame-rate cap in step
 * with the player's choices. Initialize filters the display's resolutions, finds the entry nearest
 * the current one at the current refresh rate, picks a frame-cap list that depends on vsync, and
 * applies the cap. The Cycle methods step an index with wraparound and apply the change at once.
 * Resolution changes are broadcast through the event manager, and Update broadcasts too when the
 * screen size changes by other means. The chosen frame cap is written back to preferences.
 */
using System.Collections.Generic;
using UnityEngine;

public class ScreenManager : BaseManager
{
    private const int MinResolutionRefreshRate = 60;
    private const float ResolutionMinAspectRatio = 16 / 10f;
    
    /// <summary>
    /// Filled in Initialize with half and then the full monitor refresh rate, so 144 Hz gives {72,
    /// 144}; static, so every instance shares it.
    /// </summary>
    private static int[] VSyncFramerateCaps = new int[2];
    /// <summary>
    /// The last entry, -1, is reached when the stored cap is negative; with vsync off it goes
    /// straight to Application.targetFrameRate, where Unity reads it as the platform default rate.
    /// </summary>
    private static readonly int[] StandardFramerateCaps = { 30, 60, 120, -1 };
        
    private EventManager _eventManager;
    private List<Resolution> _resolutions = new List<Resolution>();
    private Vector2i _resolution;
    private FullScreenMode _fullScreenMode;
    private int _refreshRate;
    private int _resolutionIndex;
    private int[] _framerateCaps;
    private int _fpsIndex;

    protected override void Initialize()
    {
        base.Initialize();
        
        _eventManager = Managers.Event;

        VSyncFramerateCaps[0] = RetrieveRefreshRate() / 2;
        VSyncFramerateCaps[1] = RetrieveRefreshRate();
        
        for (int i = 0; i < Screen.resolutions.Length; i++)
        {
            if (IsValidResolution(Screen.resolutions[i]))
            {
                _resolutions.Add(Screen.resolutions[i]);
            }
        }

        _resolution = SystemUtils.GetResolution();
        _refreshRate = RetrieveRefreshRate();
        _fullScreenMode = Screen.fullScreenMode;
        
        // If no kept resolution has exactly the current refresh rate, the index stays at 0.
        SelectClosestResolution(_resolution, _refreshRate);
        SelectValidFPSCap();
        UpdateVSyncAndFPS();
    }
    
    /// <summary>
    /// Polled every frame so that a change made outside this class, such as a window resize, is
    /// still broadcast.
    /// </summary>
    private void Update()
    {
        if (_resolution != SystemUtils.GetResolution())
        {
            _resolution = SystemUtils.GetResolution();
            _eventManager.OnResolutionChanged(_resolution);
        }
    }

    /// <summary>
    /// Example: 1920x1080 at 60 Hz passes with a ratio of about 1.78; 1280x1024 fails at 1.25; any
    /// mode under 60 Hz fails before the ratio is checked.
    /// </summary>
    private bool IsValidResolution(Resolution resolution)
    {
        bool isValid = resolution.refreshRate >= MinResolutionRefreshRate;
        if (isValid)
        {
            isValid = ((float)resolution.width) / resolution.height >= ResolutionMinAspectRatio;
        }

        return isValid;
    }

    private void SelectClosestResolution(Vector2i resolution, int refreshRate)
    {
        // Compares squared pixel distance, and only among entries whose refresh rate matches
        // exactly: from 1900x1080, 1920x1080 (distance 400) beats 1600x900.
        float smallestDistance = int.MaxValue;
        _resolutionIndex = 0;

        for (int i = 0; i < _resolutions.Count; i++)
        {
            if (refreshRate == _resolutions[i].refreshRate)
            {
                Vector2i difference = new Vector2i(resolution.x - _resolutions[i].width, resolution.y - _resolutions[i].height);
                float distance = difference.sqrMagnitude;
                if (distance < smallestDistance)
                {
                    smallestDistance = distance;
                    _resolutionIndex = i;
                }
            }
        }
    }

    private void SelectValidFPSCap()
    {
        bool vSyncFrameCaps = IsVSyncEnabled();
        _framerateCaps = vSyncFrameCaps ? VSyncFramerateCaps : StandardFramerateCaps;
        
        // A negative stored cap selects the last entry of the list: -1 in the standard list, or
        // the full refresh rate in the vsync list.
        int frameCap = Managers.Preferences.GetFPSCap();
        if (frameCap < 0)
        {
            _fpsIndex = _framerateCaps.Length - 1;
        }
        else
        {
            SelectClosestFPSCap(frameCap);
        }
    }

    /// <summary>
    /// Ties keep the earlier entry because only a strictly smaller distance replaces it: a target
    /// of 45 is 15 from both 30 and 60 in the standard list, so 30 wins.
    /// </summary>
    private void SelectClosestFPSCap(int targetFPS)
    {
        int smallestDistance = int.MaxValue;
        _fpsIndex = 0;
        for (int i = 0; i < _framerateCaps.Length; i++)
        {
            int distance = Mathf.Abs(_framerateCaps[i] - targetFPS);
            if (distance < smallestDistance)
            {
                smallestDistance = distance;
                _fpsIndex = i;
            }
        }
    }

    public void UpdateFullScreenAndResolution()
    {
        Screen.SetResolution(_resolution.x, _resolution.y, _fullScreenMode, _refreshRate);
        _eventManager.OnResolutionChanged(_resolution);
    }

    public void UpdateVSyncAndFPS()
    {
        int fpsCap = _framerateCaps[_fpsIndex];
        if (Managers.Preferences.IsVSyncEnabled())
        {
            // With vsync the cap becomes a divisor of the refresh rate: at 60 Hz a cap of 30 gives
            // vSyncCount 2 and a cap of 60 gives 1.
            QualitySettings.vSyncCount = RetrieveRefreshRate() / fpsCap;
        }
        else
        {
            // vSyncCount has to be 0 for targetFrameRate to take effect.
            QualitySettings.vSyncCount = 0;
            Application.targetFrameRate = fpsCap;
        }
    }

    public void CycleFullScreenMode(int direction)
    {
        _fullScreenMode = _fullScreenMode.Skip(direction);
        UpdateFullScreenAndResolution();
    }

    public string GetFullScreenModeName()
    {
        // Stays empty for any mode outside the four cases.
        string name = string.Empty;
        switch (_fullScreenMode)
        {
            case FullScreenMode.ExclusiveFullScreen:
                name = MenuStrings.ExclusiveFullScreen;
                break;
            case FullScreenMode.FullScreenWindow:
                name = MenuStrings.FullScreenWindow;
                break;
            case FullScreenMode.MaximizedWindow:
                name = MenuStrings.MaximizedWindow;
                break;
            case FullScreenMode.Windowed:
                name = MenuStrings.Windowed;
                break;
        }

        return name;
    }

    public void CycleResolution(int direction)
    {
        // The refresh rate is taken from the same entry, so SetResolution receives a matching size
        // and rate.
        _resolutionIndex = (_resolutionIndex + direction).Loop(_resolutions.Count);
        Resolution resolution = _resolutions[_resolutionIndex];
        _resolution = new Vector2i(resolution.width, resolution.height);
        _refreshRate = resolution.refreshRate;
        
        UpdateFullScreenAndResolution();
    }
    
    public Vector2i GetResolution()
    {
        return _resolution;
    }

    public int GetRefreshRate()
    {
        return _refreshRate;
    }

    public void CycleFPS(int direction)
    {
        _fpsIndex += direction;
        _fpsIndex = _fpsIndex.Loop(_framerateCaps.Length);
        UpdateVSyncAndFPS();
        
        // Saved after it is applied; a saved -1 maps back to the last entry through
        // SelectValidFPSCap.
        Managers.Preferences.SetFPSCap(_framerateCaps[_fpsIndex]);
    }

    public int GetFPSCap()
    {
        return _framerateCaps[_fpsIndex];
    }

    public void SetVSyncEnabled(bool enabled)
    {
        Managers.Preferences.EnableVSync(enabled);
        // Turning vsync on or off swaps the cap list, so the index is chosen again against the
        // stored cap before the setting is reapplied.
        SelectValidFPSCap();
        UpdateVSyncAndFPS();
    }

    public bool IsVSyncEnabled()
    {
        return Managers.Preferences.IsVSyncEnabled();
    }

    private int RetrieveRefreshRate()
    {
        return Screen.currentResolution.refreshRate;
    }
}
