/*
 * Saves a PNG of the screen into a Screenshots folder under Unity's persistent data path, naming
 * each file by the local time down to the millisecond.
 */
using System;
using System.IO;
using UnityEngine;

public static class ScreenshotUtils
{
	private const string DateFormat = "yyyy-MM-dd HH-mm-ss-fff";
	private const string ScreenshotsFolder = "Screenshots";
	private const string ScreenshotName = "Calsatias {0}.png";

	private static string _screenshotsPath = Application.persistentDataPath + Path.DirectorySeparatorChar + ScreenshotsFolder;
	private static string _screenshotPath = _screenshotsPath + Path.DirectorySeparatorChar + ScreenshotName;

	public static string TakeScreenshot()
	{
		// Creating a directory that already exists does nothing, so this runs before every
		// capture.
		Directory.CreateDirectory(_screenshotsPath);
		string path = string.Format(_screenshotPath, DateTime.Now.ToString(DateFormat));
		UnityEngine.ScreenCapture.CaptureScreenshot(path);
		// Returns the full file path Unity was asked to write.
		return path;
	}
}
