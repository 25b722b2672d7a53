/*
 * Checks a value entered for a named control, and maps control names to the module whose IDs they
 * hold. Validate matches the name case-insensitively: one name only requires a non-blank value,
 * while names that TargetModuleByControl resolves to a module have the value looked up in that
 * module's ID column. Every other name passes. On failure Validate returns false and puts a
 * language-dependent message in msg.
 */
using System;
using MercatorApi;
using MercatorController;
using RennoRio;

namespace RennoRio.Validators;

public static class QuickValidator
{
    public static bool Validate(string source, ref object value, string inputMask, out string msg)
    {
        msg = null;
        source = source.ToUpper();

        if (source == "S_MODELE")
        {
            if (value.ToString().TrimEnd() == string.Empty)
            {
                msg = _Divers.Iif_langue(Globals.Langue, "The item description may not be empty !", "Het artikel model mag niet leeg zijn !", "Le modèle d'article ne peut être vide !");
                return false;
            }
        }
        else if (QuickValidator.TargetModuleByControl(source) != 0)
        {
            Sig._SigEnum sigEnum = QuickValidator.TargetModuleByControl(source);
            Sig.SigBase sig = Sig._SigsStatic.SigByModule(sigEnum);

            // Empty values pass. Otherwise the table is named after the enum value and the ID
            // column is its first letter plus "_ID", e.g. CLI looks in table CLI, column C_ID; an
            // empty lookup result means the ID is unknown.
            if (value.ToString() != string.Empty && xFunctions.xLookUpString(sigEnum.ToString(), sigEnum.ToString().Substring(0, 1) + "_ID", value.ToString(), sigEnum.ToString().Substring(0, 1) + "_ID") == string.Empty)
            {
                msg = sig.Caption[Globals.Langue] + " : " + Api.Iif_langue(Globals.Langue, IifLangueEnum.IdNotFound);
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Returns _none when no rule matches; rules are tried in order, so the exact names above the
    /// pattern rules win, and the Compta, PREST and SAV rules apply only when those options are
    /// available.
    /// </summary>
    public static Sig._SigEnum TargetModuleByControl(string source)
    {
        source = source.ToUpper();

        if (source == "C_IDCOMPTA") return Sig._SigEnum.CLI;
        if (source == "F_IDCOMPTA") return Sig._SigEnum.FOU;
        if (source == "LINE|ID_ARTICLE") return Sig._SigEnum.STOCK;
        if (source == "LINE|ID_ART") return Sig._SigEnum.STOCK;
        if (source == "LINE|ID_DESTIN") return Sig._SigEnum.DEST;
        if (source == "LINE|ID_PROJET") return Sig._SigEnum.PROJ;
        // The remaining rules test the name without its "LINE|" prefix, e.g. "LINE|ID_CLI" is
        // handled as "ID_CLI".
        if (source.StartsWith("LINE|")) source = source.Substring(5);

        if (Globals.MercatorComptaAvailable)
        {
            string[] list2 = ["I_GEN_INV", "I_GEN_AMO9", "I_GEN_DOT9", "I_GEN_AMO8", "I_GEN_DOT8", "F_COMPTEA", "F_CENTRAL", "C_COMPTEV", "C_CENTRAL", "S_COMPTEV", "S_COMPTEA"];

            if (Api.StringArrayContains(list2, source)) return Sig._SigEnum.GEN;
            if (source.Length == 10 && source.StartsWith("I_ANA") && (source.EndsWith("_AMO") || source.EndsWith("_DOT"))) return Sig._SigEnum.ANA;
        }

        if (Globals.MercatorOptions.Contains("PREST"))
        {
            if (source.Length == 10 && source.Substring(1, 8) == "_ID_YPRE") return Sig._SigEnum.YPREST;
        }

        // Matches names with one leading character before "_ID_"; trailing digits are stripped and
        // ART becomes STOCK, e.g. "C_ID_ART2" gives "ART", then "STOCK", returning STOCK when that
        // name exists in the enum.
        if (source.Length >= 8 && source.Substring(1, 4) == "_ID_")
        {
            string temp = source.Substring(5);
            while (temp != string.Empty && Api.IsNumeric(temp.Substring(temp.Length - 1))) temp = temp.Substring(0, temp.Length - 1);
            temp = temp.Replace("ART", "STOCK");
            if (temp != string.Empty && Enum.IsDefined(typeof(Sig._SigEnum), temp)) return (Sig._SigEnum)Enum.Parse(typeof(Sig._SigEnum), temp);
        }

        // Same reduction for names starting with "ID_", e.g. "ID_CLI2" becomes "CLI"; a reduced
        // name not defined in the enum falls through to the rules below.
        if (source.Length >= 6 && source.Substring(0, 3) == "ID_")
        {
            string temp = source.Substring(3);
            while (temp != string.Empty && Api.IsNumeric(temp.Substring(temp.Length - 1))) temp = temp.Substring(0, temp.Length - 1);
            temp = temp.Replace("ART", "STOCK");
            if (temp != string.Empty && Enum.IsDefined(typeof(Sig._SigEnum), temp)) return (Sig._SigEnum)Enum.Parse(typeof(Sig._SigEnum), temp);
        }

        if (source == "CUSTOMER" || source == "ID_CLI" || source == "ID_CLI_LIV") return Sig._SigEnum.CLI;
        if (source == "SUPPLIER" || source == "ID_FOU" ) return Sig._SigEnum.FOU;

        if (Globals.MercatorOptions.Contains("SAV"))
        {
            if (source == "SAV_ID_CLI") return Sig._SigEnum.CLI;
            if (source == "SAV_ID_FOU") return Sig._SigEnum.FOU;
            if (source == "SAV_ID_ART") return Sig._SigEnum.STOCK;
            if (Globals.MercatorOptions.Contains("DEST") && source == "SAV_ID_DES") return Sig._SigEnum.DEST;
        }

        return Sig._SigEnum._none;
    }
}
