/*
 * Loads and runs script assemblies stored as binary data in the SIG and SIGFID tables for the
 * current module. It also works out the next tag number from the MODIFTAG data and collects the
 * e-mail addresses a document can be sent to. RunSigAssembly and RunFreedelityAssembly follow the
 * same order of steps: a 64-bit check, an optional confirmation in search mode, a wait window,
 * fetching the row, loading the assembly, calling its static StoredProc method by reflection, and
 * clearing the wait window. Everything keys on the instance's Letter1 prefix, moduleKind and
 * _fieldList, and on the Globals parameter maps. GetNextTagNumber combines the highest stored code
 * with the value from ModifTagCurrent.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using System.Text;
using MercatorApi;
using MercatorFreedelity;
using RennoRio.Engine.Gescom;
using RennoRio.Forms.Sig;
using RennoRio.Sig.Tools;
using RennoRio.Wait;

namespace RennoRio.Sig
{
    /// <summary>
    /// Méthodes spécifiques d'un module
    /// </summary>
    public abstract partial class SigBase
    {
        /// <summary>
        /// Runs the SIG script for this module against the form's current row. Every early exit
        /// after the wait window opens clears it first, so no wait window is left on screen.
        /// </summary>
        internal void RunSigAssembly(SigForm calledForm)
        {
            if (Globals.IsMercator64bits)
            {
                // On a 64-bit install, a missing CPUArch entry stops the call, and so does any
                // value other than x64 in whatever letter case.
                if (!Globals.ParamPosMap.ContainsKey("CPUArch") ||
                    Globals.ParamPosMap["CPUArch"].ToUpper() != "X64")
                {
                    Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Torlevik est installé en 64 bits. ", "Torlevik is installed in 64 bits. ",
                        "Torlevik se instala en 64 bits. ") +
                        _Divers.Iif_langue(Globals.Langue, "Vous ne pouvez pas ajouter de nouvelles lignes sur une installation de ce type.",
                        "You cannot add new lines in such a system.",
                        "No puede añadir lìneas nuevas en un sistema como este.") +
                        _Divers.Iif_langue(Globals.Langue, "Vous ne pouvez pas gérer la fidelisation sur une installation de ce type.",
                        "You cannot manage fidelity in such a system.",
                        "No puede gestionar la fidelizaciòn en un sistema como este."));
                    return;
                }
            }
            // The stock module keeps its label in FLSTOCK, and the other modules keep it in their
            // prefixed FLLIB column. An empty label skips the confirmation question.
            string LibCodeName = calledForm.DataSourceRow[moduleKind == _SigEnum.STOCK ? "FLSTOCK" : Letter1 + "FLLIB"].ToString().Trim();
            if (LibCodeName != "")
            {
                // The confirmation is asked only in search mode, and answering No cancels the run.
                // In other modes the script runs without a question.
                if (calledForm.Mode == Forms.Sig.SigClasses.SigFormMode.Search)
                {
                    if (
                        !Dialogs.AnswerYesNo(string.Format(_Divers.Iif_langue(Globals.Langue, "Rétro-ingénierer le module '{0}'?", "Reverse-engineer the '{0}' module?", "¿Extraer la ingeniería del módulo {0}?"),
                                             LibCodeName)))
                    {
                        return;
                    }
                }
            }
            WaitStatic.WaitWindow(
                _Divers.Iif_langue(Globals.Langue, "Recherche de la procédure stockée", "Searching for stored procedure", "Buscando procedimiento"));
            // Only the first matching row is used, even if several rows share the same FLTYPE.
            DataSet ds = MercatorApi.Api.Zselect(Globals.RepData, "SELECT DATA, PROCNAME FROM SIG WHERE FLTYPE = @fltype", new MercatorSqlParam("fltype", moduleKind, SqlDbType.Char));
            // A null result ends the call without any message. Empty rows, a null DATA value and
            // zero bytes each show their own stop message.
            if (ds == null)
            {
                WaitStatic.WaitClear();
                return;
            }

            if (ds.Tables[0].Rows.Count == 0)
            {
                WaitStatic.WaitClear();
                Dialogs.Stop("Entrée SIG non trouvée. Code=" + MercatorApi.Api.Iif_langue(Globals.Langue, 7));
                return;
            }
            if (ds.Tables[0].Rows[0]["DATA"] == DBNull.Value)
            {
                WaitStatic.WaitClear();
                Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Impossible de charger la procédure stockée",
                    "Unable to load stored procedure", "No es posible cargar el procedimiento") + " - DATA == DBNull.Value");
                return;
            }
            byte[] assemblyBytes = (byte[]) ds.Tables[0].Rows[0]["DATA"];
            string className = ds.Tables[0].Rows[0]["PROCNAME"].ToString();

            if (assemblyBytes.Length == 0)
            {
                WaitStatic.WaitClear();
                Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Impossible de charger la procédure stockée",
                    "Unable to load stored procedure", "No es posible cargar el procedimiento") + " - assemblyBytes.Length == 0");
                return;
            }
            try
            {
                // The assembly is loaded straight from the byte array read from the DATA column,
                // so nothing is read from disk.
                Assembly oAssembly = Assembly.Load(assemblyBytes);
                // The class must live in the TorlevikScript namespace, and the lookup is
                // case-sensitive. With throwOnError set to true, a missing class is reported
                // through the catch below instead of failing later on a null type.
                Type oType = oAssembly.GetType("TorlevikScript." + className, true, false);
                // StoredProc is called with a null target, so it has to be a public static method
                // that takes the row and a string.
                MethodInfo oMethodInfo = oType.GetMethod("StoredProc");
                // The CPUArch parameter value is passed to the script as its target path, or an
                // empty string when the entry is missing.
                string TargetPath = Globals.ParamPosMap.ContainsKey("CPUArch")
                                        ? Globals.ParamPosMap["CPUArch"]
                                        : "";

                // A path starting with two backslashes is refused when VersionNumber is below 810,
                // and the script is not called. The wait window is still cleared at the end of the
                // method.
                if (TargetPath.ToUpper().StartsWith(@"\\") && Globals.VersionNumber < 810)
                {
                    Dialogs.Stop("Les chemins UNC ne sont pas supportés sauf en version 810.\r\nImpossible d'exécuter ce script.");
                }
                else
                {
                    // Exceptions thrown inside the script come back from Invoke wrapped in
                    // TargetInvocationException. That is why the catch block appends the inner
                    // exception's message.
                    oMethodInfo.Invoke(null, new object[] { calledForm.DataSourceRow, TargetPath });
                }
            }
            catch (Exception ex)
            {
                WaitStatic.WaitClear();
                Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Impossible de charger la procédure stockée",
                    "Unable to load stored procedure", "No es posible cargar el procedimiento") + " - " + ex.Message + (ex.InnerException != null ? " - " + ex.InnerException.Message : ""));
                return;
            }
            WaitStatic.WaitClear();
        }

        /// <summary>
        /// Runs the loyalty script stored in SIGFID for this module. The script can replace the
        /// customer record held by the form.
        /// </summary>
        internal void RunFreedelityAssembly(SigForm calledForm)
        {
            string idGesCom = Globals.ParamPosMap.ContainsKey("CPUArch") ? Globals.ParamPosMap["CPUArch"] : "";

            if (Globals.IsMercator64bits)
            {
                // This check compares against lower-case "x64" exactly, unlike RunSigAssembly,
                // which upper-cases the value first. Here "X64" on a 64-bit install stops the
                // call.
                if (idGesCom != "x64")
                {
                    Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Torlevik est installé en 64 bits. ", "Torlevik is installed in 64 bits. ",
                        "Torlevik se instala en 64 bits. ") + " " +
                        _Divers.Iif_langue(Globals.Langue, "Vous ne pouvez pas gérer la fidelisation sur une installation de ce type.",
                        "You cannot manage fidelity in such a system.",
                        "No puede gestionar la fidelizaciòn en un sistema como este."));
                    return;
                }
            }
            string LibCodeName = calledForm.DataSourceRow[moduleKind == _SigEnum.STOCK ? "FLSTOCK" : Letter1 + "FLLIB"].ToString().Trim();
            if (LibCodeName != "")
            {
                if (calledForm.Mode == Forms.Sig.SigClasses.SigFormMode.Search)
                {
                    if (
                        !Dialogs.AnswerYesNo(string.Format(_Divers.Iif_langue(Globals.Langue, "Rétro-ingénierer le module '{0}'?", "Reverse-engineer the '{0}' module?", "¿Extraer la ingeniería del módulo {0}?"),
                                             LibCodeName)))
                    {
                        return;
                    }
                }
            }
            WaitStatic.WaitWindow(
                _Divers.Iif_langue(Globals.Langue, "Recherche de la ligne fidélité", "Searching for fidelity line", "Buscando linea de fidelización"));
            // All columns are selected, but only DATA and PROCNAME of the first row are read
            // below.
            DataSet dsFid = MercatorApi.Api.Zselect(Globals.RepData, "SELECT * FROM SIGFID WHERE FDFLTYPE = @fltype", new MercatorSqlParam("fltype", moduleKind, SqlDbType.Char));
            if (dsFid == null)
            {
                WaitStatic.WaitClear();
                return;
            }

            if (dsFid.Tables[0].Rows.Count == 0)
            {
                WaitStatic.WaitClear();
                Dialogs.Stop("Entrée SIG non trouvée. Code=" + MercatorApi.Api.Iif_langue(Globals.Langue, 7));
                return;
            }
            if (dsFid.Tables[0].Rows[0]["DATA"] == DBNull.Value)
            {
                WaitStatic.WaitClear();
                Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Impossible de charger la procédure stockée",
                    "Unable to load stored procedure", "No es posible cargar el procedimiento") + " - DATA == DBNull.Value");
                return;
            }

            byte[] assemblyBytes = (byte[])dsFid.Tables[0].Rows[0]["DATA"];
            string className = dsFid.Tables[0].Rows[0]["PROCNAME"].ToString();

            if (assemblyBytes.Length == 0)
            {
                WaitStatic.WaitClear();
                Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Impossible de charger la procédure stockée",
                    "Unable to load stored procedure", "No es posible cargar el procedimiento") + " - assemblyBytes.Length == 0");
                return;
            }
            try
            {
                Assembly oAssembly = Assembly.Load(assemblyBytes);
                Type oType = oAssembly.GetType("TorlevikScript." + className, true, false);
                MethodInfo oMethodInfo1 = oType.GetMethod("StoredProc");
                // The API keys come from ParamsMap, not ParamPosMap, and each falls back to an
                // empty string when it is absent.
                string APIKey = Globals.ParamsMap.ContainsKey("FDCLEAPI") ? Globals.ParamsMap["FDCLEAPI"] : "";
                string APIExtranetKey = Globals.ParamsMap.ContainsKey("FDCLEAPIEXTRANET") ? Globals.ParamsMap["FDCLEAPIEXTRANET"] : "";
                string torlevikFrontId = "";

                // Argument order is the row, the customer record, the prefixed FLGUID value as
                // Int64, the two API keys and an empty front id. A DBNull or non-numeric FLGUID
                // makes Convert throw, and the catch below reports it.
                object[] ObjectList = new object[] { calledForm.DataSourceRow, calledForm.CustomerRecord, Convert.ToInt64(calledForm.DataSourceRow[Letter1 + "FLGUID"]), APIKey, APIExtranetKey, torlevikFrontId };

                oMethodInfo1.Invoke(null, ObjectList);
                // After Invoke, reflection copies the values of by-ref parameters back into the
                // argument array. Reading slot 1 therefore picks up any customer record the script
                // assigned.
                calledForm.CustomerRecord = (retFreedelityCustomer)ObjectList[1];
            }
            catch (Exception ex)
            {
                WaitStatic.WaitClear();
                Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Impossible de charger la procédure stockée",
                    "Unable to load stored procedure", "No es posible cargar el procedimiento") + " - " + ex.Message + (ex.InnerException != null ? " - " + ex.InnerException.Message : ""));
                return;
            }
            WaitStatic.WaitClear();
        }

        /// <summary>
        /// Returns one more than the larger of the highest stored code and the current out-tag. It
        /// returns 0 when the query gives no DataSet.
        /// </summary>
        internal long GetNextTagNumber()
        {
            DataSet ds = MercatorApi.Api.Zselect(Globals.RepDataValue, string.Format("SELECT MAX({0}CODE) FROM SIG WHERE FLTYPE = @fltype", Letter1, moduleKind));
            if (ds == null)
            {
                return 0;
            }

            long maxCode = Convert.ToInt64(ds.Tables[0].Rows[0]["MaxCode"]);
            long NewTagCurrent = ModifTagCurrent(true);
            // For example, a highest code of 120 with a tag of 150 gives 151, and a highest code
            // of 200 with a tag of 150 gives 201.
            if (maxCode < NewTagCurrent)
            {
                maxCode = NewTagCurrent;
            }
            return maxCode + 1;
        }
        /// <summary>
        /// Reads the TAG value for this module's letter. Passing true selects out-tags (SIGTYPE O)
        /// and false selects D rows. Any missing source, missing row or unparsable value gives 0.
        /// </summary>
        public long ModifTagCurrent(bool forTagOut)
        {
            // When neither the Majuro flag nor the Starter flag is set, the tag is read from the
            // MODIFTAG.DBF file. In every other case it comes from the MODIFTAG table through
            // Zselect.
            if (!Globals.IsMajuroFlag)
            {
                if (!Globals.StarterFlag)
                {
                    if (!System.IO.File.Exists(Globals.RepDataValue + "MODIFTAG.DBF"))
                    {
                        return 0;
                    }
                    DataTable dt = MercatorApi.Api.DataTableFromDbf(Globals.RepDataValue + "MODIFTAG.DBF");
                    if (dt == null)
                    {
                        return 0;
                    }
                    MercatorApi.Api.TrimEndDataTable(dt);
                    // Rows are matched on SIGTYPE and on the first character of SIGLET equalling
                    // Letter1, after TrimEndDataTable has removed the trailing padding.
                    DataRow[] rows = dt.Select(string.Format("SIGTYPE = '{0}' AND LEFT(SIGLET, 1)='{1}'", forTagOut ? "O" : "D", Letter1));
                    if (rows.Length == 0)
                    {
                        return 0;
                    }
                    long ret = 0;
                    // Only the first matching row is used, and a failed TryParse leaves ret at 0.
                    long.TryParse(rows[0]["TAG"].ToString(), out ret);
                    return ret;
                }
            }

            // The same filter as the DBF branch, but run as SQL, and TAG is trimmed before
            // parsing.
            DataSet ds = MercatorApi.Api.Zselect(Globals.RepDataValue, string.Format("SELECT TAG FROM MODIFTAG WHERE SIGTYPE = '{0}' AND LEFT(SIGLET, 1) = '{1}'", forTagOut ? "O" : "D", Letter1));
            if (ds == null || ds.Tables[0].Rows.Count == 0)
            {
                return 0;
            }
            long tag = 0;
            long.TryParse(ds.Tables[0].Rows[0]["TAG"].ToString().Trim(), out tag);
            return tag;
        }
        /// <summary>
        /// Upper-cases a function call text and removes its EXEC DBO. wrapper and its prefixed _FN
        /// suffix. The result is always upper case.
        /// </summary>
        internal string StripSignatureWrapper(string strFuncName)
        {
            strFuncName = strFuncName.ToUpper();
            if (strFuncName.StartsWith("EXEC DBO."))
            {
                // The first 15 characters and the last character are dropped. An input under 16
                // characters that still starts with the prefix makes Substring throw.
                strFuncName = strFuncName.Substring(15, strFuncName.Length - 16);
            }
            if (strFuncName.EndsWith("_" + Letter1 + "_FN"))
            {
                // When the text ends with an underscore, Letter1 and _FN, the final five
                // characters are removed.
                strFuncName = strFuncName.Substring(0, strFuncName.Length - 5);
            }
            return strFuncName;
        }

        /// <summary>
        /// Offers every address found on the module row alone and always shows the choice list.
        /// </summary>
        public string getMail(DataRow drSig)
        {
            return getMail(drSig, null, false);
        }
        /// <summary>
        /// Adds the document footer's contacts and billing engine hook, and still asks even when
        /// several addresses are found.
        /// </summary>
        public string getMail(DataRow drSig, DataRow drPieds)
        {
            return getMail(drSig, drPieds, false);
        }
        //Récupère les emails contact des Tiers / STTiers du PIED, s'il y en a. Si plusieurs adresses trouvees, proposer la liste
        public string getMail(DataRow drSig, DataRow drPieds, bool takeFirstIfMultiple)
        {
            // Collects candidate addresses into a NAME/Email table and returns one of them, or an
            // empty string when none is found. Both columns hold the same address, and duplicates
            // are kept.
            if (drSig == null)
            {
                return "";
            }

            DataTable dt = new DataTable();
            DataColumn dCColl = dt.Columns.Add("NAME", typeof(string));
            DataColumn dCColl2 = dt.Columns.Add("Email", typeof(string));

            foreach (string key in _fieldList.Keys)
            {
                // Every field in this module whose name starts with the prefixed EMAIL is checked.
                // A value counts as an address only if it contains @.
                if (key.StartsWith(Letter1 + "EMAIL"))
                {
                    if (drSig[key].ToString().Contains("@"))
                    {
                        dt.Rows.Add(drSig[key], drSig[key]);
                    }
                }
            }
            // Contact addresses are added only when the SIGTACT option is on, a footer row is
            // given, and this module has the prefixed OPFLCODERTENT field.
            if (Globals.OptionsValue.Contains("\\SIGTACT") && drPieds != null)
            {
                if (_fieldList.ContainsKey(Letter1 + "OPFLCODERTENT"))
                {
                    StringBuilder sb = new StringBuilder();
                    // Up to nine footer columns, SIGTACTCODE1 to SIGTACTCODE9, are checked, and
                    // absent or empty ones are skipped.
                    for (int i = 1; i <= 9; i++)
                    {
                        if (drPieds.Table.Columns.Contains("SIGTACTCODE" + i))
                        {
                            if (drPieds["SIGTACTCODE" + i].ToString() != "")
                            {
                                sb.AppendFormat("(SNTGTIERS = '{0}') OR ", MercatorApi.Api.UnquoteSql(drPieds["SIGTACTCODE" + i].ToString()));
                            }
                        }
                    }
                    if (sb.Length > 0)
                    {
                        // Removes the trailing " OR ". For example, codes A and B give (SNTGTIERS
                        // = 'A') OR (SNTGTIERS = 'B').
                        sb = sb.Remove(sb.Length - 4, 4);
                        DataSet ds = MercatorApi.Api.Zselect(Globals.RepDataValue, "SELECT * FROM SIGTACT WHERE " + sb.ToString());
                        if (ds != null)
                        {
                            // Contact rows are scanned with the TACT module's own field list,
                            // using the fixed TBEMAIL prefix instead of Letter1.
                            SigBase tactSig = _SigsStatic.SigByModule(_SigEnum.TACT);
                            foreach (DataRow tmpDr in ds.Tables[0].Rows)
                            {
                                foreach (string key in tactSig._fieldList.Keys)
                                {
                                    if (key.StartsWith("TBEMAIL"))
                                    {
                                        if (tmpDr[key].ToString().Contains("@"))
                                        {
                                            DataRow row = dt.Rows.Add(tmpDr[key], tmpDr[key]);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            if (drPieds != null)
            {
                if (drPieds.Table != null)
                {
                    if (drPieds.Table.DataSet != null)
                    {
                        // When the footer's DataSet carries a BillingEngine under
                        // ObjBillingEngine, OnSendingMail receives the table before any choice is
                        // made.
                        if (drPieds.Table.DataSet.ExtendedProperties["ObjBillingEngine"] != null)
                        {
                            BillingEngine sigMainEngine = (BillingEngine)drPieds.Table.DataSet.ExtendedProperties["ObjBillingEngine"];
                            sigMainEngine.OnSendingMail(dt);
                        }
                    }
                }
            }

            if (dt.Rows.Count == 0)
            {
                return "";
            }

            // The first address is returned directly only when there is more than one. A single
            // address still goes through the list dialog.
            if (takeFirstIfMultiple)
            {
                if (dt.Rows.Count > 1)
                {
                    return dt.Rows[0]["Email"].ToString();
                }
            }


            // The dialog title includes the row's label, taken from LIBSTOCK for the stock module
            // and from the FLLIB field otherwise. The first address is the default choice.
            return Dialogs.AskList(_Divers.Iif_langue(Globals.Langue, "Email document",
                                                                             "Document email", "Correos del Documento") + " - " + drSig[Letter1 + (moduleKind == _SigEnum.STOCK ? "LIBSTOCK" : "FLLIB")].ToString(), string.Empty, Globals.Langue.ToString(), dt.Rows[0]["Email"].ToString(), null, dt, false, false, true);
        }
    }
}
