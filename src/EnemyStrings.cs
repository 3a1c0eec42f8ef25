/// <summary>
/// Display names for enemy units, built from a unit code and a nickname registered in the static
/// constructor, unless an override full name exists. GetFullName prefers the override table and
/// otherwise formats code and nickname, adding a suffix for elite units. SetFullName lets localized
/// text replace a name at run time.
/// </summary>
public static class EnemyStrings
{
    /// <summary>
    /// All three tables are keyed by entity; Register writes Codes and Nicknames together, and
    /// OverrideFullNames only when an override is given.
    /// </summary>
    private static readonly MyDictionary<EntityEnum, string> Codes;
    private static readonly MyDictionary<EntityEnum, string> Nicknames;
    private static readonly MyDictionary<EntityEnum, string> OverrideFullNames;

    static EnemyStrings()
    {
        Codes = new MyDictionary<EntityEnum, string>();
        Nicknames = new MyDictionary<EntityEnum, string>();
        OverrideFullNames = new MyDictionary<EntityEnum, string>();

        Register(EntityEnum.APC, "APC-03", "Trojan");
        Register(EntityEnum.ConvoyHelicopter, "AT-03", "Bumblebee");
        Register(EntityEnum.ConvoyTruck, "LT-02", "Ox");
        Register(EntityEnum.Driller, "DT-14", "Ratel");
        Register(EntityEnum.DrillerRobot, "VDT-27", "Maulwurf");
        Register(EntityEnum.MissileTruck, "MP-03", "Fire Ant");
        Register(EntityEnum.Tank, "MA-05", "Rook");
        Register(EntityEnum.TankRobot, "VMA-15", "Feuerburg");

        Register(EntityEnum.Bomber, "SB-04", "Ghost");
        Register(EntityEnum.BomberRobot, "VSB-21", "Schwertsturm");
        Register(EntityEnum.Fighter, "SF-08", "Kestrel");
        Register(EntityEnum.FighterRobot, "VSF-19", "Streitflegel");
        Register(EntityEnum.Helicopter, "SA-02", "Hornet");
        Register(EntityEnum.HelicopterRobot, "VSA-12", "Dolchritter");

        Register(EntityEnum.Gunboat, "NS-03", "Archerfish");
        Register(EntityEnum.Submarine, "UV-08", "Barracuda");

        Register(EntityEnum.BipedMecha, "BR-06", "Walker");
        Register(EntityEnum.TreadMecha, "TR-03", "Roller");

        // These entries register an empty nickname and rely on an override full name, since the
        // formatted form would print empty quotes, such as "NP ''".
        Register(EntityEnum.Battleship, "NP", string.Empty, "NP-X 'Kraken/Charybdis/Leviathan'");
        Register(EntityEnum.Supertank, "AP", string.Empty, "AP-X 'Goliath/Jotun/Titan'");
        Register(EntityEnum.ShieldGenerator, "SG", string.Empty, "SG-X 'Aegis/Spartan/Bulwark'");

        Register(EntityEnum.KnightRobotPrototype, "SR-01", "Wundarbot");
        // Has an empty code but a nickname; without the override, GetFullName would print only the
        // quoted nickname with a leading space.
        Register(EntityEnum.KnightRobot, string.Empty, "Wundanius W", "Wundanius W");
    }

    private static void Register(EntityEnum entity, string unitCode, string unitNickname, string overrideFullName = null)
    {
        Codes.AddOrSet(entity, unitCode);
        Nicknames.AddOrSet(entity, unitNickname);

        if (overrideFullName != null)
        {
            SetFullName(entity, overrideFullName);
        }
    }

    public static void SetFullName(EntityEnum entity, string localizedName)
    {
        OverrideFullNames.AddOrSet(entity, localizedName);
    }

    /// <summary>
    /// Example: Tank with elite gives "MA-05C 'Rook Command'", without elite "MA-05 'Rook'". An
    /// override ignores the elite flag. UIStrings.Unknown is returned only when the code or
    /// nickname is null; empty strings still get formatted.
    /// </summary>
    public static string GetFullName(EntityEnum entity, bool elite = false)
    {
        string fullName;

        if (!OverrideFullNames.TryGetValue(entity, out fullName))
        {
            var code = GetCode(entity);
            var nickname = GetNickname(entity);

            fullName = code == null || nickname == null
                ? UIStrings.Unknown
                : $"{code}{(elite ? "C" : string.Empty)} '{nickname}{(elite ? " Command" : string.Empty)}'";
        }

        return fullName;
    }

    public static string GetCode(EntityEnum entity)
    {
        string code;
        // The out value is returned whether or not the lookup succeeded.
        Codes.TryGetValue(entity, out code);
        return code;
    }

    public static string GetNickname(EntityEnum entity)
    {
        string nickname;
        Nicknames.TryGetValue(entity, out nickname);
        return nickname;
    }
}
