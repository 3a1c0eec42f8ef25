using System;
using System.Collections.Generic;

using UnityEngine;

public class SoundTestMenu : ScrollingMenu {

    public BaseMenuOption optionPrefab;

    public AudioClip[] sounds;

    protected override void Initialize() {
        base.Initialize();

        Dictionary<string, AudioClip> toAdd = new Dictionary<string, AudioClip>();
        for (int i = 0; i < sounds.Length; i++) {
            string name = sounds[i].name;
            // Clips named "Unused" are skipped and the "(Retro) " prefix is removed. Of two clips
            // that end up with the same name, the later one is listed.
            if (name.Contains("Unused")) {
                continue;
            }
            if (name.Contains("(Retro) ")) {
                name = name.Replace("(Retro) ", "");
            }
            toAdd[name] = sounds[i];
        }

        List<string> soundNames = new List<string>();
        soundNames.AddRange(toAdd.Keys);
        // The list is sorted by cleaned name, so the order does not depend on the order of the
        // serialized array.
        soundNames.Sort();

        for (int i = 0; i < soundNames.Count; i++) {
            AddSound(soundNames[i], toAdd[soundNames[i]]);
        }

        AddBackOption(optionPrefab, true);
    }

    private void AddSound(string soundName, AudioClip sound) {
        AddOptionFromPrefab(optionPrefab, new PlaySoundCommand(soundName, sound), false);
    }

    public override MenuTypeEnum GetMenuType() {
        return MenuTypeEnum.SoundTest;
    }
}
