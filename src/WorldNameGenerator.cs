using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// Makes up planet names from syllables that sound like the world type: soft ones for forest worlds,
/// hard ones for ice, dry ones for desert and fiery ones for lava. It draws from UnityEngine.Random, so
/// the same random state gives the same name.
/// </summary>
public static class WorldNameGenerator
{
    private class Syllables
    {
        public string[] first;
        public string[] middle;
        public string[] last;

        public Syllables(string[] first, string[] middle, string[] last)
        {
            this.first = first;
            this.middle = middle;
            this.last = last;
        }
    }

    private static readonly Syllables GenericSyllables = new Syllables(
        new[] { "Ar", "Bel", "Cor", "Del", "Gal", "Ker", "Lun", "Mor", "Ner", "Tal" },
        new[] { "a", "e", "i", "o", "u", "an", "el", "or" },
        new[] { "da", "ion", "is", "on", "us", "ar", "eth", "ia" });

    private static readonly Dictionary<WorldType, Syllables> SyllablesByType = new Dictionary<WorldType, Syllables>()
    {
        { WorldType.Eden, new Syllables(
            new[] { "Syl", "Ver", "Fen", "Lu", "Ela", "Myr", "Thal", "Ar", "Wil", "Lo" },
            new[] { "va", "de", "li", "ne", "ma", "ri", "la", "o" },
            new[] { "ria", "na", "lis", "wen", "dra", "lia", "ne", "thea" }) },
        { WorldType.Ice, new Syllables(
            new[] { "Kry", "Gla", "Bor", "Fros", "Nix", "Hel", "Tun", "Skad", "Rim", "Vin" },
            new[] { "o", "ci", "e", "ka", "dru", "ni", "ve", "ha" },
            new[] { "sk", "heim", "gard", "dra", "frost", "ka", "nor", "ys" }) },
        { WorldType.Desert, new Syllables(
            new[] { "Sa", "Dun", "Kha", "Zar", "Qa", "Ta", "Ash", "Mer", "Ha", "Ser" },
            new[] { "ha", "ar", "mi", "ra", "si", "ze", "ka", "ba" },
            new[] { "rak", "mir", "sim", "ra", "bad", "nar", "dun", "zir" }) },
        { WorldType.Lava, new Syllables(
            new[] { "Vul", "Ig", "Pyr", "Mag", "Kra", "Cin", "Brim", "Ash", "Ember", "Sur" },
            new[] { "ca", "ni", "ro", "ma", "to", "de", "gu", "ra" },
            new[] { "nis", "tos", "rax", "mos", "gor", "thrax", "dor", "ka" }) },
    };

    private static readonly string[] Numerals = { "II", "III", "IV", "V", "VI", "VII" };

    /// <summary>
    /// First syllable, up to two middle ones and a last one, e.g. "Kryoheim"; one name in four also
    /// gets a numeral, e.g. "Vulcanis IV". Types without syllables of their own use generic ones.
    /// </summary>
    public static string GeneratePlanetName(WorldType type)
    {
        Syllables syllables;
        if (!SyllablesByType.TryGetValue(type, out syllables))
        {
            syllables = GenericSyllables;
        }

        StringBuilder name = new StringBuilder();
        name.Append(Pick(syllables.first));
        int middleCount = Random.Range(0, 3);
        for (int i = 0; i < middleCount; i++)
        {
            name.Append(Pick(syllables.middle));
        }
        name.Append(Pick(syllables.last));

        if (Random.Range(0, 4) == 0)
        {
            name.Append(' ').Append(Pick(Numerals));
        }
        return name.ToString();
    }

    private static string Pick(string[] options)
    {
        return options[Random.Range(0, options.Length)];
    }
}
