/*
 * Creates the module-specific signature object for a module enum value, and seeds empty page and
 * list-column tables with default rows. InstanciateSig passes the same connection and control
 * table to whichever subclass matches the enum value. The two Initialize methods act only when the
 * table they receive has no rows, so a table that already holds rows is left untouched. Both build
 * row identifiers from the first letter of the enum name, and both expect the table to already
 * define every column they write. An unknown column name makes the DataRow indexer throw.
 */
using System;
using System.Data;
using MercatorApi;


namespace RennoRio.Sig
{
    internal static class SigFactory
    {
        /// <summary>
        /// dt_listes and dt_assemblies may be omitted; the signatures do not use them. Every enum value
        /// without a case throws, so a new module type needs its own case here.
        /// </summary>
        internal static SigBase InstanciateSig(_SigEnum sigEnum, MercatorSqlConnection conn, DataTable dt_ctl, DataTable dt_listes = null, DataTable dt_assemblies = null)
        {
            switch (sigEnum)
            {
                case _SigEnum.CLI:
                    SigCli sigCli = new SigCli(conn, dt_ctl);
                    return sigCli;
                case _SigEnum.FOU:
                    SigFou sigFou = new SigFou(conn, dt_ctl);
                    return sigFou;
                case _SigEnum.STOCK:
                    SigStock sigStock = new SigStock(conn, dt_ctl);
                    return sigStock;
                case _SigEnum.GEN:
                    SigGen sigGen = new SigGen(conn, dt_ctl);
                    return sigGen;
                case _SigEnum.ANA:
                    SigAnalysis sigAna = new SigAnalysis(conn, dt_ctl);
                    return sigAna;
                case _SigEnum.IMM:
                    SigImm sigImm = new SigImm(conn, dt_ctl);
                    return sigImm;
                case _SigEnum.PROJ:
                    SigProj sigProj = new SigProj(conn, dt_ctl);
                    return sigProj;
                case _SigEnum.DEST:
                    SigDest sigDest = new SigDest(conn, dt_ctl);
                    return sigDest;
                case _SigEnum.EMB:
                    SigEmb sigEmb = new SigEmb(conn, dt_ctl);
                    return sigEmb;
                case _SigEnum.TACT:
                    SigTact sigTact = new SigTact(conn, dt_ctl);
                    return sigTact;
                case _SigEnum.XLEAD:
                    SigXlead sigXlead = new SigXlead(conn, dt_ctl);
                    return sigXlead;
                case _SigEnum.YPREST:
                    SigYprest sigYprest = new SigYprest(conn, dt_ctl);
                    return sigYprest;
                case _SigEnum.MPLACE:
                    SigMplace sigMplace = new SigMplace(conn, dt_ctl);
                    return sigMplace;
                default:
                    throw new ApplicationException("InstanciateSig error : SIG not found in SigEnum !");
            }
        }

        /// <summary>
        /// Adds two tab rows, page 0 for data and page 1 for extra information, each with French,
        /// Dutch, English and German captions. Runs only on an empty table.
        /// </summary>
        internal static void InitializeSigPagesTable(DataTable dt_donnees, _SigEnum sigEnum)
        {
            if (dt_donnees.Rows.Count == 0)
            {
                //DONNEES
                DataRow drDONNEES = dt_donnees.NewRow();
                // The prefix is the first letter of the enum name, so STOCK gives S_DONNEES here
                // and S_COMPLEM below.
                drDONNEES["id"] = sigEnum.ToString().Substring(0, 1) + "_DONNEES";
                drDONNEES["page"] = 0;
                drDONNEES["libelleF"] = "Données";
                drDONNEES["libelleN"] = "Data";
                drDONNEES["libelleE"] = "Data";
                drDONNEES["libelleD"] = "Eingaben";
                dt_donnees.Rows.Add(drDONNEES);
                //COMPLEMENT
                DataRow drCOMPLEM = dt_donnees.NewRow();
                drCOMPLEM["id"] = sigEnum.ToString().Substring(0, 1) + "_COMPLEM";
                drCOMPLEM["page"] = 1;
                drCOMPLEM["libelleF"] = "Complément";
                drCOMPLEM["libelleN"] = "Extra Info";
                drCOMPLEM["libelleE"] = "Extra Info";
                drCOMPLEM["libelleD"] = "Beigabe";
                dt_donnees.Rows.Add(drCOMPLEM);
            }
       }

        /// <summary>
        /// Adds two default list columns, an identifier column 80 wide and a name column 200 wide,
        /// with ordre 1 and 2. Runs only on an empty table.
        /// </summary>
        internal static void InitializeSigListsTable(DataTable dt_listes, _SigEnum sigEnum)
        {
            if (dt_listes.Rows.Count == 0)
            {
                //COL1
                DataRow drCOL1 = dt_listes.NewRow();
				Api.DataRowResetContent(drCOL1);
                // The module is the full enum name after a dot, for example ".MPLACE"; the source
                // field uses only the first letter, giving M_ID.
                drCOL1["li_module"] = "." + sigEnum.ToString();
                drCOL1["li_source"] = sigEnum.ToString().Substring(0, 1) + "_ID";
                drCOL1["li_align"] = 0;
                drCOL1["li_width"] = 80;
                drCOL1["li_mask"] = "";
                drCOL1["li_capt_f"] = "ID";
                drCOL1["li_capt_n"] = "ID";
                drCOL1["li_capt_e"] = "ID";
                drCOL1["li_capt_d"] = "ID";
                drCOL1["ordre"] = 1;
                dt_listes.Rows.Add(drCOL1);
                
                //COL2
                DataRow drCOL2 = dt_listes.NewRow();
				Api.DataRowResetContent(drCOL2);
                drCOL2["li_module"] = "." + sigEnum.ToString();
                // STOCK lists S_MODELE instead of a name field; any other module uses its letter
                // plus _NOM, for example CLI gives C_NOM. The captions below follow the same
                // split.
                drCOL2["li_source"] = sigEnum == _SigEnum.STOCK ? "S_MODELE" : sigEnum.ToString().Substring(0, 1) + "_NOM";
                drCOL2["li_align"] = 0;
                drCOL2["li_width"] = 200;
                drCOL2["li_mask"] = "";
                if (sigEnum == _SigEnum.STOCK)
                {
                    drCOL2["li_capt_f"] = "Désignation";
                    drCOL2["li_capt_n"] = "Omschrijving";
                    drCOL2["li_capt_e"] = "Description";
                    drCOL2["li_capt_d"] = "Bezeichnung";
                }
                else
                {
                    drCOL2["li_capt_f"] = "Nom";
                    drCOL2["li_capt_n"] = "Naam";
                    drCOL2["li_capt_e"] = "Name";
                    drCOL2["li_capt_d"] = "Name";
                }
                drCOL2["ordre"] = 2;
                dt_listes.Rows.Add(drCOL2);
            }
        }
    }
}
