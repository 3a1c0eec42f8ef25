// Stand-in for the Rewired input plug-in (Rewired.UserDataStore, kept in player prefs): saves each
// player's controller maps and gives them back when the controller is given to the player again.
// One PlayerPrefs string per player, controller hardware type, map category and layout.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

namespace Rewired
{
    public sealed class UserDataStore
    {
        const string KeyPrefix = "ReInput.ControllerMap.";

        internal UserDataStore()
        {
        }

        public void Save()
        {
            foreach (Player player in ReInput.AllPlayers)
            {
                foreach (ControllerMap map in player.controllers.maps.all)
                    PlayerPrefs.SetString(Key(player, map), Serialize(map));
            }
            PlayerPrefs.Save();
        }

        /// <summary>Puts the saved maps back on every player's controllers; maps never saved stay as they are.</summary>
        public void Load()
        {
            foreach (Player player in ReInput.AllPlayers)
            {
                foreach (ControllerMap map in player.controllers.maps.all)
                    LoadInto(player, map);
            }
        }

        internal void LoadInto(Player player, ControllerMap map)
        {
            string key = Key(player, map);
            if (!PlayerPrefs.HasKey(key))
                return;
            List<ActionElementMap> loaded = Deserialize(map.controller, PlayerPrefs.GetString(key));
            if (loaded == null)
            {
                Debug.LogWarning("Saved controller map " + key + " could not be read; keeping the current one.");
                return;
            }
            map.Clear();
            foreach (ActionElementMap elementMap in loaded)
                map.Add(elementMap);
        }

        static string Key(Player player, ControllerMap map)
        {
            Controller controller = map.controller;
            string hardware = controller.hardwareTypeGuid != Guid.Empty ? controller.hardwareTypeGuid.ToString("N") : controller.hardwareName;
            return KeyPrefix + player.id + "." + controller.type + "." + hardware + "." + map.categoryId + "." + map.layoutId;
        }

        // One binding per entry, "actionId,elementId,axisRange,pole", entries joined by ';'.
        static string Serialize(ControllerMap map)
        {
            StringBuilder text = new StringBuilder();
            foreach (ActionElementMap elementMap in map.elementMaps)
            {
                if (text.Length > 0)
                    text.Append(';');
                text.Append(elementMap.actionId.ToString(CultureInfo.InvariantCulture)).Append(',')
                    .Append(elementMap.elementIdentifierId.ToString(CultureInfo.InvariantCulture)).Append(',')
                    .Append((int)elementMap.axisRange).Append(',')
                    .Append((int)elementMap.axisContribution);
            }
            return text.ToString();
        }

        static List<ActionElementMap> Deserialize(Controller controller, string text)
        {
            List<ActionElementMap> result = new List<ActionElementMap>();
            if (string.IsNullOrEmpty(text))
                return result;
            foreach (string entry in text.Split(';'))
            {
                string[] parts = entry.Split(',');
                if (parts.Length != 4
                    || !int.TryParse(parts[0], NumberStyles.Integer, CultureInfo.InvariantCulture, out int actionId)
                    || !int.TryParse(parts[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out int elementId)
                    || !int.TryParse(parts[2], NumberStyles.Integer, CultureInfo.InvariantCulture, out int range)
                    || !int.TryParse(parts[3], NumberStyles.Integer, CultureInfo.InvariantCulture, out int pole))
                    return null;
                ControllerElement element = controller.GetElement(elementId);
                if (element == null)
                    return null;
                result.Add(new ActionElementMap(actionId, element, (AxisRange)range, (Pole)pole));
            }
            return result;
        }
    }
}
