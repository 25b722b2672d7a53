/*
 * Declares two enums for the Mcd client: keys naming each block of base data, split into an In
 * group and an Out group, and the two protocol choices. The Out group repeats the In names in the
 * same order, except that InVat and InExtGen have no Out counterpart.
 */
using System.Linq;

namespace RennoRio.McdClient.McdClientClasses
{
    /// <summary>
    /// Members carry implicit sequential values, so OutUsers is numbered right after InExtGen, and
    /// inserting any member renumbers every member after it.
    /// </summary>
    public enum McdBaseDicoKeyEnum
    {
        //Data to Mcd
        InUsers,
        InDevises,
        InModesPaiement,
        InCondit,
        InVat,
        InReps,
        InRFS,
        InMagasins,
        InTarifs,
        InGammes,
        /// <summary>
        /// Each Cat, Sig and Script row holds one key for each code CLI through YPREST, in the same
        /// order as _SigEnum after _none.
        /// </summary>
        InCatCLI, InCatFOU, InCatSTOCK, InCatGEN, InCatANA, InCatIMM, InCatPROJ, InCatDEST, InCatEMB, InCatTACT, InCatXLEAD, InCatYPREST,
         InSigCLI, InSigFOU,InSigSTOCK,  InSigGEN, InSigANA, InSigIMM, InSigPROJ, InSigDEST, InSigEMB, InSigTACT, InSigXLEAD, InSigYPREST,
         InScriptCLI, InScriptFOU, InScriptSTOCK, InScriptGEN, InScriptANA, InScriptIMM, InScriptPROJ, InScriptDEST, InScriptEMB, InScriptTACT, InScriptXLEAD, InScriptYPREST,
        InArtLiens,
        InArtFou,
        InDispoAll,
        InDispoDef,
        InTarCli,
        InBaremes,
        InDir,
        InV1, InV2, InV3, InV4, InV5, InV6, InV7, InA1, InA2, InA3, InA4, InA5, InA6, InA7,
        InCash,
        InMisc,
        InExtGen,

        //Data from Mcd
        OutUsers,
        OutDevises,
        OutModesPaiement,
        OutCondit,
        OutReps,
        OutRFS,
        OutMagasins,
        OutTarifs,
        OutGammes,
        OutCatCLI,OutCatFOU,OutCatSTOCK,OutCatGEN,OutCatANA,OutCatIMM,OutCatPROJ,OutCatDEST,OutCatEMB,OutCatTACT,OutCatXLEAD,OutCatYPREST,
         OutSigCLI, OutSigFOU,OutSigSTOCK,  OutSigGEN, OutSigANA, OutSigIMM, OutSigPROJ, OutSigDEST, OutSigEMB, OutSigTACT, OutSigXLEAD, OutSigYPREST,
         OutScriptCLI, OutScriptFOU,OutScriptSTOCK,  OutScriptGEN, OutScriptANA, OutScriptIMM, OutScriptPROJ, OutScriptDEST, OutScriptEMB, OutScriptTACT, OutScriptXLEAD, OutScriptYPREST,
        OutArtLiens,
        OutArtFou,
        OutDispoAll,
        OutDispoDef,
        OutTarCli,
        OutBaremes,
        OutDir,
        OutV1, OutV2, OutV3, OutV4, OutV5, OutV6, OutV7, OutA1, OutA2, OutA3, OutA4, OutA5, OutA6, OutA7,
        OutCash,
        OutMisc
    }

    /// <summary>
    /// Values start at 1, so the default value 0 of this type matches no named member.
    /// </summary>
    internal enum McdProtocolEnum
    {
        Base64Envelope = 1,
        DataSet = 2
    }
}
