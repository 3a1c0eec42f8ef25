/*
 * Holds hazard display text in static fields, plus two dictionaries keyed by HazardEnum for names
 * and descriptions.
 */
using UnityEngine;
using Rewired;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class HazardStrings
{
	public static string Hazards;
	
	public static MyDictionary<HazardEnum, string> HazardNames = new MyDictionary<HazardEnum, string>();
	public static MyDictionary<HazardEnum, string> HazardDescriptions = new MyDictionary<HazardEnum, string>();
	
	public static string UnknownHazardDescription;
	
	/// <summary>
	/// Six frequency words, each null until assigned.
	/// </summary>
	public static string Rarely;
	public static string Infrequently;
	public static string Occasionally;
	public static string Frequently;
	public static string VeryFrequently;
	public static string Constantly;
}
