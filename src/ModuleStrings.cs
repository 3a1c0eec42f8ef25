/*
 * Stores module names and descriptions per module and per form. LocalizeModule files both strings
 * through AddModuleString, and GetModuleName and GetModuleDescription read them back through
 * GetModuleString. A form with no entry falls back to the FormType.None entry.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public static class ModuleStrings
{
	public static string UnlockModuleDescriptionTitle;
	public static string UnlockModuleConfirmation;
	
	public static string BuyModuleDescriptionTitle;
	public static string BuyModuleConfirmation;
	
	public static string SellModuleDescriptionTitle;
	public static string SellModuleDescription;
	public static string SellModuleDescriptionSpecific;
	public static string SellModuleConfirmation;
	
	public static string EmptySlotTitle_PlayerActive;
	public static string EmptySlotDescription_PlayerActive;
	public static string EmptySlotTitle_PlayerPassive;
	public static string EmptySlotDescription_PlayerPassive;
	
	public static string EmptySlotDescription_Storage;
	
	public static string Buy;
	public static string Sell;
	public static string Storage;
	public static string Navigation;
	
	public static string SelectActiveModule;
	public static string SelectPassiveModule;
	
	public static string LockedModuleDescription;
	public static string UnseenModuleDescription;
	
	public static void LocalizeModule(ModuleEnum module, FormType form, string name, string description)
	{
		AddModuleString(ModuleNames, module, name, form);
		AddModuleString(ModuleDescriptions, module, description, form);
	}
	private static void AddModuleString(Dictionary<ModuleEnum, Dictionary<FormType, string>> dict, ModuleEnum module, string str, FormType form)
	{
		Dictionary<FormType, string> info;
		if (!dict.TryGetValue(module, out info))
		{
			info = new Dictionary<FormType, string>();
			dict.Add(module, info);
		}
		// Dictionary.Add throws if this module already has a string for this form, so registering
		// the same pair twice fails instead of overwriting.
		info.Add(form, str);
	}
	public static string GetModuleName(ModuleEnum module, FormType form = FormType.None)
	{
		return GetModuleString(ModuleNames, module, form);
	}
	public static string GetModuleDescription(ModuleEnum module, FormType form = FormType.None)
	{
		return GetModuleString(ModuleDescriptions, module, form);
	}
	private static string GetModuleString(Dictionary<ModuleEnum, Dictionary<FormType, string>> dict, ModuleEnum module, FormType form)
	{
		string result = null;
		Dictionary<FormType, string> info;
		if (dict.TryGetValue(module, out info))
		{
			// Example: a module registered only under FormType.None and asked for another form
			// misses here and recurses once with None; that call cannot recurse again.
			if (!info.TryGetValue(form, out result))
			{
				if (form != FormType.None)
				{
					result = GetModuleString(dict, module, FormType.None);
				}
			}
		}
		// A null result means no entry for the module, or none for both the form and None. It is
		// logged and still returned to the caller.
		if (result == null)
		{
	        Log.Err("Name or description missing for module '" + module.ToString() + "' form '" + form.ToString() + "'");
		}
		return result;
	}
	
	public static Dictionary<ModuleEnum, Dictionary<FormType, string>> ModuleNames = new Dictionary<ModuleEnum, Dictionary<FormType, string>>();
	public static Dictionary<ModuleEnum, Dictionary<FormType, string>> ModuleDescriptions = new Dictionary<ModuleEnum, Dictionary<FormType, string>>();
}
