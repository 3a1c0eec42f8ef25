using System;
using UnityEngine;
using UnityEngine.UI;

public class CalsatiaColorUnlockOption : CommandMenuOption
{
    public Image calsatiaIcon;

    public CalsatiaColorUnlockIcon[] icons;

    public void Initialize(ICommand command, CalsatiaType calsatia)
    {
        base.Initialize(command);
        calsatiaIcon.sprite = GetIcon(calsatia);

        // This option expects a CalsatiaColorUnlockCommand; any other command type throws on the
        // cast.
        var calsatiaColorUnlockCommand = (CalsatiaColorUnlockCommand)command;
        calsatiaIcon.material = calsatiaColorUnlockCommand.GetPaletteMaterial();
    }
    /// <summary>
    /// Returns the first matching icon, or null if the calsatia has no entry.
    /// </summary>
    private Sprite GetIcon(CalsatiaType calsatia)
    {
        Sprite sprite = null;

        for (var i = 0; i < icons.Length && sprite == null; i++)
        {
            if (icons[i].calsatia == calsatia)
                sprite = icons[i].icon;
        }

        return sprite;
    }

    [Serializable]
    public class CalsatiaColorUnlockIcon
    {
        public CalsatiaType calsatia;
        public Sprite icon;
    }
}
