/*
 * Keeps a licence check and a reflection-based loader for classes in external assemblies on the
 * Main partial class. A tunnel string passed to CheckLicence fills shared Globals and has its
 * checksum compared. On a match, eight licence fields are stored in the secureParts array. Later
 * calls compare the live Globals against that stored copy and test the subscription expiry.
 * VerifyLicenceHash then rebuilds a dashed key from the first seven fields and compares it with
 * the eighth, the installation code, while CheckLicenceStatic runs the same key comparison on
 * fields read straight from a string and shares the static failure counter.
 * InstanciateExternalClass loads an assembly from a path, creates the named type with up to nine
 * constructor arguments and records the instance in Globals.ExternalObjectsMap; the
 * ShowExternalForm overloads pack their arguments into an array the same way.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Security;
using System.Windows.Forms;
using System.Text;

using MercatorController;
using System.Globalization;
using System.Runtime.InteropServices;

namespace RennoRio
{
    public partial class Main : IMainRennoRio, IDisposable
    {
        #region Licence

        // Encrypt all information relating to the access code,
        // to avoid it been found with memory browser.
        private SecureString[] secureParts;

        /// <summary>
        /// Copies the eight current licence Globals into secureParts in a fixed order. CheckLicence
        /// and VerifyLicenceHash read the entries by position (0 the name through 7 the
        /// installation code), and CheckLicenceStatic builds its own array in the same order. When
        /// IsMajuroFlag is false it then runs CheckLicence with an empty string, which compares
        /// Globals against the entries just created and runs the key check; that call can raise the
        /// failure counter and show the countdown dialog.
        /// </summary>
        private void LoadSecureParts()
        {
            secureParts = new SecureString[]
            {
                ToSecureString(Globals.NomUtilValue),
                ToSecureString(Globals.ApplicationKind.ToString()),
                ToSecureString(Globals.UserId),
                ToSecureString(Globals.LegacyVersionValue),
                ToSecureString(Globals.UserEmail),
                ToSecureString(Globals.NomSiteValue),
                ToSecureString(Globals.OptionsValue),
                ToSecureString(Globals.MercatorInstallPath)
                // see static method CheckLicenceStatic()
                // when modifying this array !!                
            };

            // Position counter over the array: only the entries at positions 0 to 6 are frozen, so
            // this relies on the array keeping exactly the order above.
            int iCount = 0;
            foreach (SecureString ss in secureParts)
            {
                if(iCount < 7)
                {
                    // Installation code is the last value and
                    // should not be make read only.
                    ss.MakeReadOnly();
                }
                iCount += 1;
            }

            if (Globals.IsMajuroFlag == false)
            {
                bool b = CheckLicence("");
            }
        }

        /// <summary>
        /// Copies a string into a new SecureString one character at a time. An empty string gives
        /// an empty SecureString, and a null string throws when enumerated, so every Globals value
        /// read by LoadSecureParts must be non-null.
        /// </summary>
        private static SecureString ToSecureString(string s)
        {
            SecureString ss = new SecureString();
            foreach (char c in s)
            {
                ss.AppendChar(c);
            }
            return ss;
        }

        /// <summary>
        /// Reverses ToSecureString. The secure content is copied into an unmanaged BSTR and turned
        /// into an ordinary managed string, and the BSTR is zeroed and freed before returning, so
        /// the unmanaged copy does not outlive the call.
        /// </summary>
        private static string ToPlainString(SecureString ss)
        {
            IntPtr ip = Marshal.SecureStringToBSTR(ss);
            string conv = Marshal.PtrToStringBSTR(ip);
            Marshal.ZeroFreeBSTR(ip);
            return conv;
        }

        /// <summary>
        /// Returns true only when the state ends as Checked. Two fixed rules (a required site name
        /// for "Local" options and a minimum version for SQL Azure) return false before any Globals
        /// are touched. A non-empty s is read as a tunnel: its attributes are written into Globals,
        /// its Check attribute is compared with an Xsha1 of some of them, and on a match
        /// secureParts is reloaded. With s empty, only the comparison against the stored entries,
        /// the expiry test and the key check run.
        /// </summary>
        public bool CheckLicence(string s)
        {
            #region Check the installation code for courses, header contains "Local"

            // Options containing "Local" are accepted only for one fixed site name; any other site
            // fails at once.
            if (Globals.OptionsValue.Contains("Local") == true)
            {
                if (Globals.NomSiteValue != "Augmented Human")
                {
                    return false;
                }
            }

            #endregion

            #region Check minimum version

            // VersionNumber holds major * 100 + minor, so 850 corresponds to 8.5. Below that, a
            // SQL Azure setup fails.
            if (Globals.IsSqlAzureFlag == true && Globals.VersionNumber < 850)
            {
                return false;
            }

            #endregion

            // Indeterminate means no stage has failed yet. Any detected problem sets Unchecked,
            // and only the final hash check can set Checked.
            CheckState chkLicenceOk = CheckState.Indeterminate;

            // Saved so that the tunnel values written below can be put back at the end when s
            // carries a MercatorApp attribute.
            string old1 = Globals.NomUtilValue;
            MercatorAppl old2 = Globals.ApplicationKind;
            string old3 = Globals.UserId;
            string old4 = Globals.LegacyVersionValue;
            int old5 = Globals.VersionNumber;
            string old6 = Globals.UserEmail;
            string old7 = Globals.NomSiteValue;
            string old8 = Globals.OptionsValue;
            string old9 = Globals.MercatorInstallPath;

            // Requires either existing secured entries or a tunnel string. With neither, the user
            // is told how the program must be started and the check fails.
            if (secureParts != null || s.Contains("Tunnel"))
            {
                // An empty s, as passed from LoadSecureParts, skips extraction and checks the
                // existing secured entries.
                if (string.IsNullOrEmpty(s) == false)
                {
                    // Extract the information in tunnel
                    Globals.NomUtilValue = MercatorApi.Api.StrExtract(s, "FirstName=\"", "\" ");
                    try
                    {
                        // An unknown or missing application name makes Enum.Parse throw; the
                        // exception is swallowed, which leaves ApplicationKind at its previous
                        // value.
                        Globals.ApplicationKind =
                            (MercatorAppl)Enum.Parse(typeof(MercatorAppl), MercatorApi.Api.StrExtract(s, "MercatorApp=\"", "\" "));
                    }
                    catch { }
                    Globals.UserIdValue = MercatorApi.Api.StrExtract(s, "UserId=\"", "\" ");
                    Globals.LegacyVersionValue = MercatorApi.Api.StrExtract(s, "UserCompany=\"", "\" ");
                    // Assume StrExtract returns the text between the first start marker and the
                    // next end marker. A LegacyVersionValue of "8.5" then gives ".8.5" → "8" →
                    // 800, and "8.5." → "5", padded to "50". VersionNumber is therefore 850, and
                    // "8.12" would give 812.
                    Globals.VersionNumber = MercatorApi.Api.ValSafeInt(MercatorApi.Api.StrExtract("." + Globals.LegacyVersionValue, ".", ".")) * 100 +
                        MercatorApi.Api.ValSafeInt(MercatorApi.Api.StrExtract(Globals.LegacyVersionValue + ".", ".", ".").PadRight(2, '0'));
                    Globals.UserEmail = MercatorApi.Api.StrExtract(s, "UserEmail=\"", "\" ");
                    Globals.NomSiteValue = MercatorApi.Api.StrExtract(s, "LicenceCode=\"", "\" ");
                    Globals.OptionsValue = MercatorApi.Api.StrExtract(s, "LicenceDescription=\"", "\" ");
                    Globals.MercatorInstallPath = MercatorApi.Api.StrExtract(s, "InstallCode=\"", "\" ");
                    string s1 = MercatorApi.Api.StrExtract(s, "Check=\"", "\" ");

                    // The signed text is name, user id, options, site and email, concatenated in
                    // that order with no separators; the empty-string parts add nothing. Version,
                    // application kind and installation code are not covered by this checksum.
                    string sslic = Globals.NomUtilValue + "" + Globals.UserId + "" +
                        Globals.OptionsValue + Globals.NomSiteValue + Globals.UserEmail + "";

                    // Only a tunnel whose Check attribute equals this hash reloads secureParts. On
                    // a mismatch secureParts keeps its previous entries, and the later stages run
                    // against them.
                    if (s1 == MercatorApi.Api.Xsha1(sslic))
                    {
                        // Caller must be correct
                        if (Assembly.GetCallingAssembly().FullName !=
                            "MercatorController, Version=1.0.0.0, Culture=neutral, PublicKeyToken=ae34f8838126fabe")
                        {
                            throw new SecurityException("RennoRio: Illegal caller of CheckLicence method");
                        }
                        // Replaces secureParts with the tunnel values now in Globals. If
                        // IsMajuroFlag is false, this runs a nested CheckLicence("") before the
                        // current call continues.
                        LoadSecureParts();
                        // As secureParts is defined, CheckLicence() will be called again to check
                    }
                }
                // Skipped for tunnel strings, whose values were just written into Globals. For
                // other calls, any difference between a Globals value and its secured copy marks
                // the check as failed.
                if (!s.Contains("Tunnel"))
                {
                    // Detect values modified since they were secured
                    if (Globals.NomUtilValue != ToPlainString(secureParts[0]) ||
                        Globals.ApplicationKind.ToString() != ToPlainString(secureParts[1]) ||
                        Globals.UserId != ToPlainString(secureParts[2]) ||
                        Globals.LegacyVersionValue != ToPlainString(secureParts[3]) ||
                        Globals.UserEmail != ToPlainString(secureParts[4]) ||
                        Globals.NomSiteValue != ToPlainString(secureParts[5]) ||
                        Globals.OptionsValue != ToPlainString(secureParts[6]) ||
                        Globals.MercatorInstallPath != ToPlainString(secureParts[7]))
                    {
                        chkLicenceOk = CheckState.Unchecked;
                    }
                }
                // An empty UserId skips the expiry test entirely.
                if (Globals.UserId != "")
                {
                    #region Check valid subscription

                    // The subscription expiration date
                    string expiresOn = MercatorApi.Api.DecryptStr(Globals.UserId.PadRight(10), "");
                    // Starts at MaxValue, so a value that does not decrypt to a valid yyyyMMdd
                    // date counts as never expiring.
                    DateTime actExpires = DateTime.MaxValue;
                    try
                    {
                        actExpires = DateTime.ParseExact(expiresOn, "yyyyMMdd", DateTimeFormatInfo.InvariantInfo);
                    }
                    catch { }
                    // DateTime.Today is midnight of the current day, so the expiry day itself
                    // still passes; only dates strictly before today fail.
                    if (actExpires < DateTime.Today)
                    {
                        chkLicenceOk = CheckState.Unchecked;
                    }

                    #endregion
                }
                // Still Indeterminate only if neither the comparison nor the expiry test failed.
                // The hash check then decides between Checked and Unchecked, without pipeline
                // mode.
                if (chkLicenceOk == CheckState.Indeterminate)
                {
                    // Not detected as modified in Tunnel
                    chkLicenceOk = VerifyLicenceHash(secureParts, false) ? CheckState.Checked : CheckState.Unchecked;
                }
            }
            else
            {
                // secureParts == null and no tunnel information was given
                Dialogs.Stop("Augmented Human must be launched via a *.augumentedHumanXML or *.OnceAHurl file");
                chkLicenceOk = CheckState.Unchecked;
            }

            // Restore
            if (s.Contains("MercatorApp=\""))
            {
                // Restores Globals only when s had a MercatorApp attribute, so tunnel values stay
                // in Globals only for the duration of the call. secureParts, if reloaded above,
                // keeps the tunnel values. UserId is saved from UserId but restored through
                // UserIdValue.
                Globals.NomUtilValue = old1;
                Globals.ApplicationKind = old2;
                Globals.UserIdValue = old3;
                Globals.LegacyVersionValue = old4;
                Globals.VersionNumber = old5;
                Globals.UserEmail = old6;
                Globals.NomSiteValue = old7;
                Globals.OptionsValue = old8;
                Globals.MercatorInstallPath = old9;
            }
            return (chkLicenceOk == CheckState.Checked);
        }

        /// <summary>
        /// Checks a licence string without touching Globals or secureParts. An Expiration
        /// attribute, when present, is decrypted and must not be in the past. It also fills
        /// position 2 of the array, where the instance check uses UserId. The other positions
        /// follow the LoadSecureParts order, and the InstallCode attribute is the value the built
        /// key must match.
        /// </summary>
        public static bool CheckLicenceStatic(string s)
        {
            string expiresIn = MercatorApi.Api.StrExtract(s, "Expiration=\"", "\"");
            if (expiresIn != "")
            {
                string expiresOn = MercatorApi.Api.DecryptStr(expiresIn.PadRight(10), "");
                // A value that fails to parse leaves MaxValue, so it never counts as expired.
                DateTime actExpires = DateTime.MaxValue;
                try
                {
                    actExpires = DateTime.ParseExact(expiresOn, "yyyyMMdd", DateTimeFormatInfo.InvariantInfo);
                }
                catch { }
                // This compares with DateTime.Now, not Today as CheckLicence does, so a licence
                // fails from the first moment of its expiry day, while the instance check still
                // accepts that day.
                if (actExpires < DateTime.Now)
                {
                    return false;
                }
            }
            SecureString[] arrSsL = new SecureString[]
            {
                ToSecureString(MercatorApi.Api.StrExtract(s, "FirstName=\"", "\" ")),
                ToSecureString(MercatorApi.Api.StrExtract(s, "MercatorApp=\"", "\" ")),
                ToSecureString(expiresIn),
                ToSecureString(MercatorApi.Api.StrExtract(s, "UserCompany=\"", "\" ")),
                ToSecureString(MercatorApi.Api.StrExtract(s, "UserEmail=\"", "\" ")),
                ToSecureString(MercatorApi.Api.StrExtract(s, "LicenceCode=\"", "\" ")),
                ToSecureString(MercatorApi.Api.StrExtract(s, "LicenceDescription=\"", "\" ")),
                ToSecureString(MercatorApi.Api.StrExtract(s, "InstallCode=\"", "\" ")),
            };

            // Pipeline mode needs both "pipeline" in the description and the LicenceCode attribute
            // placed before UserEmail in s. If both attributes are absent, IndexOf returns -1 for
            // each and the test is false. The mode only suppresses the countdown dialog on
            // failure.
            bool pipeLine = MercatorApi.Api.StrExtract(s, "LicenceDescription=\"", "\" ").Contains("pipeline") &&
                            s.IndexOf("LicenceCode=\"") < s.IndexOf("UserEmail=\"");
            return VerifyLicenceHash(arrSsL, pipeLine);
        }

        /// <summary>
        /// Static, so it is shared by CheckLicence and CheckLicenceStatic across all instances.
        /// Only a successful check resets it, and once it exceeds 99 no check can succeed again in
        /// this process.
        /// </summary>
        private static int failedAttempts = 0;  // Incremented every time the licence check fails

        // pipeLine true when the licence description contains "pipeline"
        private static bool VerifyLicenceHash(SecureString[] arrSsLicence, bool pipeLine)
        {
            // Builds a string from the first seven entries, hashes it with Xsha1 and shapes the
            // hash into five dash-separated groups of five characters. That key is then compared
            // with entry 7, the installation code, so the array must have at least eight entries.
            StringBuilder arrString = new StringBuilder();
            int iCount = 0;

            foreach (SecureString ss in arrSsLicence)
            {
                if (iCount == 7)
                {
                    // Exclude installation code (iCount = 7)
                    break;
                }

                // Each piece is the plain value, its length in decimal and then the marker
                // ##|11|##, so even an empty value adds nine characters. Only index 0 is appended:
                // after it the builder holds at least nine characters, so indexes 1 to 6 never lie
                // past its end.
                if (iCount > arrString.Length - 1)
                {
                    // arrString has less characters than ss
                    arrString.Append(ToPlainString(ss) + ss.Length.ToString() + "##|11|##");
                }
                else
                {
                    // Inserts at character offset iCount, inside the text already built, not at
                    // the end. Example: with value 0 "A" the builder holds "A1##|11|##"; inserting
                    // value 1 "B" as "B1##|11|##" at offset 1 gives "AB1##|11|##1##|11|##".
                    arrString.Insert(iCount, ToPlainString(ss) + ss.Length.ToString() + "##|11|##");
                }
                iCount += 1;
            }

            {
                StringBuilder arrString2 = new StringBuilder(MercatorApi.Api.Xsha1(arrString.ToString()));
                // Replace edits the builder in place and returns it, so arrString3a is the same
                // object as arrString2, now without dashes.
                StringBuilder arrString3a = arrString2.Replace("-", "");

                arrString2.Replace("##|11|##", "");

                // Hash text shorter than 25 characters is extended with the hash of the marker
                // string, and longer text is cut, so the key is built from 25 characters.
                if (arrString2.Length < 25)
                {
                    StringBuilder arrString9 = arrString2.Append(MercatorApi.Api.Xsha1("##|11|##"));
                }
                if (arrString2.Length > 25)
                {
                    arrString2.Remove(25, arrString2.Length - 25);
                }

                // Dashes are inserted from the right-most position down, so each insert leaves the
                // smaller offsets unchanged. The 25 characters become five groups of five joined
                // by four dashes, 29 in all, such as abcde-fghij-klmno-pqrst-uvwxy.
                arrString2.Insert(20, "-");
                arrString2.Insert(15, "-");
                StringBuilder arrString5 = arrString2.Insert(10, "-");
                arrString2.Insert(5, "-");

                // Clears the built input text once the hash exists; arrString7 is the same
                // builder.
                StringBuilder arrString7 = arrString.Remove(0, arrString.Length);
                arrString = null;

                {
                    bool b;

                    // The comparison is an exact, case-sensitive string match with the plain
                    // installation code. It is not even attempted once the count has passed 99.
                    if (failedAttempts <= 99 && ToPlainString(arrSsLicence[7]) == arrString2.ToString())
                    {
                        failedAttempts = 0;  // Restart count
                        b = true;
                    }
                    else
                    {
                        // Every time the licence check fails count how many times.
                        failedAttempts += 1;
                        // From the fourth consecutive failure on, unless in pipeline mode, a modal
                        // countdown form receives the failure count and is shown owned by
                        // Globals.iw. The call blocks until the form closes.
                        if (failedAttempts > 3 && !pipeLine)
                        {
                            using (Dialogs2.CountdownForm facTrainingInfo =
                                new Dialogs2.CountdownForm(failedAttempts))
                            {
                                DialogResult dr = facTrainingInfo.ShowDialog(Globals.iw);
                            }
                        }
                        b = false;
                    }

                    // Clears the key text before returning on either path.
                    StringBuilder arrString8 = arrString2.Remove(0, arrString2.Length);
                    arrString2 = null;

                    return (b);
                }
            }
        }

        #endregion


        /// <summary>
        /// Keeps Globals.MercatorInstallPath and secureParts[7] equal, so the comparison in
        /// CheckLicence accepts the new code and VerifyLicenceHash tests the key against it. A new
        /// SecureString replaces the entry instead of editing it. secureParts must already be
        /// loaded, or indexing it throws.
        /// </summary>
        public void UpdateInstallCode(string s)
        {
            Globals.MercatorInstallPath = s;
            secureParts[7] = ToSecureString(Globals.MercatorInstallPath);
        }

        // InstanciateExternalClass uses Assembly.LoadFrom() to load a dll and create an object instance
        // according to the number and nature of the parameters.

        // An AssemblyResolve event handler is temporarily set to allow resolving what content to load in the event
        // of a demand for a dll that is not currently loaded, and removed again at the end of each call.

        #region Instancing a dll class

        public object InstanciateExternalClass(string AssemblyPath, string ClassFullName)
        {
            // A null argument array makes CreateInstance use the parameterless constructor.
            return InstanciateExternalClass(AssemblyPath, ClassFullName, (object[])null);
        }

        public object InstanciateExternalClass(string AssemblyPath, string ClassFullName,
    object Param1)
        {
            // Each overload below packs its arguments, in order, into an array for the array
            // overload. A null argument still counts as one element, so constructor matching sees
            // the full count.
            return InstanciateExternalClass(AssemblyPath, ClassFullName, new object[] { Param1 });
        }

        public object InstanciateExternalClass(string AssemblyPath, string ClassFullName,
            object Param1, object Param2)
        {
            return InstanciateExternalClass(AssemblyPath, ClassFullName, new object[] { Param1, Param2 });
        }

        public object InstanciateExternalClass(string AssemblyPath, string ClassFullName,
            object Param1, object Param2, object Param3)
        {
            return InstanciateExternalClass(AssemblyPath, ClassFullName, new object[] { Param1, Param2, Param3 });
        }

        public object InstanciateExternalClass(string AssemblyPath, string ClassFullName,
            object Param1, object Param2, object Param3, object Param4)
        {
            return InstanciateExternalClass(AssemblyPath, ClassFullName, new object[] { Param1, Param2, Param3, Param4 });
        }

        public object InstanciateExternalClass(string AssemblyPath, string ClassFullName,
            object Param1, object Param2, object Param3, object Param4, object Param5)
        {
            object o = InstanciateExternalClass(AssemblyPath, ClassFullName,
                new object[] { Param1, Param2, Param3, Param4, Param5 });
            return o;
        }

        public object InstanciateExternalClass(string AssemblyPath, string ClassFullName,
            object Param1, object Param2, object Param3, object Param4, object Param5, object Param6)
        {
            object o = InstanciateExternalClass(AssemblyPath, ClassFullName,
                new object[] { Param1, Param2, Param3, Param4, Param5, Param6 });
            return o;
        }

        public object InstanciateExternalClass(string AssemblyPath, string ClassFullName,
            object Param1, object Param2, object Param3, object Param4, object Param5, object Param6, object Param7)
        {
            object o = InstanciateExternalClass(AssemblyPath, ClassFullName,
                new object[] { Param1, Param2, Param3, Param4, Param5, Param6, Param7 });
            return o;
        }

        public object InstanciateExternalClass(string AssemblyPath, string ClassFullName,
            object Param1, object Param2, object Param3, object Param4, object Param5, object Param6, object Param7,
            object Param8)
        {
            object o = InstanciateExternalClass(AssemblyPath, ClassFullName,
                new object[] { Param1, Param2, Param3, Param4, Param5, Param6, Param7, Param8 });
            return o;
        }

        public object InstanciateExternalClass(string AssemblyPath, string ClassFullName,
            object Param1, object Param2, object Param3, object Param4, object Param5, object Param6, object Param7,
            object Param8,
            object Param9)
        {
            object o = InstanciateExternalClass(AssemblyPath, ClassFullName,
                new object[] { Param1, Param2, Param3, Param4, Param5, Param6, Param7, Param8, Param9 });
            return o;
        }

        /// <summary>
        /// Resolves the path, loads the assembly, creates ClassFullName with the constructor
        /// matching arrTemp and records the result. It shows a message and returns null when the
        /// file is missing, when loading or construction throws, or when no instance is produced.
        /// </summary>
        public object InstanciateExternalClass(string AssemblyPath, string ClassFullName, object[] arrTemp)
        {
            // When a configured path exists, the assembly is searched there first.
            if (Globals.IsMajuroFlag)
            {
                // PathOnC is prefixed by plain string concatenation, and only when IsMajuroFlag is
                // set, PathOnCValue is non-empty and the combined file exists; otherwise
                // AssemblyPath is used as given.
                if (string.IsNullOrEmpty(Globals.PathOnCValue) == false)
                {
                    if (File.Exists(Globals.PathOnC + AssemblyPath))
                    {
                        AssemblyPath = Globals.PathOnC + AssemblyPath;
                    }
                }
            }
            if (File.Exists(AssemblyPath) == false)
            {
                Dialogs.Stop("Unable to find \"" + AssemblyPath + "\" for instancing an external class");
                return null;
            }

            // Each of the three exits below calls AssemblyResolveRemove before returning; any new
            // exit path must do the same, or the handler stays attached.
            _Divers.AssemblyResolveSet();

            object oAssembly = null;

            try
            {
                // ignoreCase is true, so the class name matches regardless of case. The default
                // binder picks the constructor from the runtime types of arrTemp's elements, and
                // any conversions use the invariant culture.
                Assembly aFrom = Assembly.LoadFrom(AssemblyPath);

                // see: https://msdn.microsoft.com/en-us/library/wcxyzt4d(v=vs.110).aspx
                oAssembly = aFrom.CreateInstance(ClassFullName, true, BindingFlags.CreateInstance,
                    null, arrTemp, CultureInfo.InvariantCulture, null);
            }
            catch (Exception e)
            {
                // Exceptions thrown inside the constructor arrive wrapped by reflection, so the
                // inner message is added on a new line when present.
                _Divers.AssemblyResolveRemove();
                string s = AssemblyPath + ":" + ClassFullName + ":" + e.Message + 
                    (e.InnerException == null ? "" : "\n" + e.InnerException.Message);
                MercatorApi.Api.Stop(s);
                return null;
            }

            // CreateInstance returns null when no type of that name is found; that case is
            // reported here.
            if (oAssembly == null)
            {
                _Divers.AssemblyResolveRemove();
                MercatorApi.Api.Stop(AssemblyPath + ":" + ClassFullName + " returned null from InstanciateExternalClass");
                return null;
            }

            #region "Keep instances for finding a dll object later

            // Keyed by class name only, so a later instance of the same class, even one loaded
            // from another path, replaces the earlier entry.
            if (Globals.ExternalObjectsMap.ContainsKey(ClassFullName))
            {
                Globals.ExternalObjectsMap[ClassFullName] = oAssembly;
            }
            else
            {
                Globals.ExternalObjectsMap.Add(ClassFullName, oAssembly);
            }

            #endregion

            _Divers.AssemblyResolveRemove();

            return oAssembly;
        }
        #endregion
        #region Displaying a dll form

        public void ShowExternalForm(string AssemblyPath, string ClassFullName,
            string FormNameForUniqueInstance)
        {
            // Forwards with a null array and passes FormNameForUniqueInstance unchanged. Each
            // overload below packs its arguments in order into an array for the array overload.
            ShowExternalForm(AssemblyPath, ClassFullName, FormNameForUniqueInstance, (object[])null);
        }

        public void ShowExternalForm(string AssemblyPath, string ClassFullName,
            string FormNameForUniqueInstance, object Param1)
        {
            ShowExternalForm(AssemblyPath, ClassFullName, FormNameForUniqueInstance, new object[] { Param1 });
        }

        public void ShowExternalForm(string AssemblyPath, string ClassFullName,
            string FormNameForUniqueInstance, object Param1, object Param2)
        {
            ShowExternalForm(AssemblyPath, ClassFullName, FormNameForUniqueInstance, new object[] { Param1, Param2 });
        }

        public void ShowExternalForm(string AssemblyPath, string ClassFullName,
            string FormNameForUniqueInstance, object Param1, object Param2, object Param3)
        {
            ShowExternalForm(AssemblyPath, ClassFullName, FormNameForUniqueInstance,
                new object[] { Param1, Param2, Param3 });
        }

        public void ShowExternalForm(string AssemblyPath, string ClassFullName,
            string FormNameForUniqueInstance, object Param1, object Param2, object Param3, object Param4)
        {
            ShowExternalForm(AssemblyPath, ClassFullName, FormNameForUniqueInstance,
                new object[] { Param1, Param2, Param3, Param4 });
        }

        public void ShowExternalForm(string AssemblyPath, string ClassFullName,
            string FormNameForUniqueInstance, object Param1, object Param2, object Param3, object Param4, object Param5)
        {
            ShowExternalForm(AssemblyPath, ClassFullName, FormNameForUniqueInstance,
                new object[] { Param1, Param2, Param3, Param4, Param5 });
        }

        public void ShowExternalForm(string AssemblyPath, string ClassFullName,
            string FormNameForUniqueInstance, object Param1, object Param2, object Param3, object Param4, object Param5,
            object Param6)
        {
            ShowExternalForm(AssemblyPath, ClassFullName, FormNameForUniqueInstance,
                new object[] { Param1, Param2, Param3, Param4, Param5, Param6 });
        }

        public void ShowExternalForm(string AssemblyPath, string ClassFullName,
            string FormNameForUniqueInstance, object Param1, object Param2, object Param3, object Param4, object Param5,
            object Param6, object Param7)
        {
            ShowExternalForm(AssemblyPath, ClassFullName, FormNameForUniqueInstance,
                new object[] { Param1, Param2, Param3, Param4, Param5, Param6, Param7 });
        }

        public void ShowExternalForm(string AssemblyPath, string ClassFullName,
            string FormNameForUniqueInstance, object Param1, object Param2, object Param3, object Param4, object Param5,
            object Param6, object Param7, object Param8)
        {
            ShowExternalForm(AssemblyPath, ClassFullName, FormNameForUniqueInstance,
                new object[] { Param1, Param2, Param3, Param4, Param5, Param6, Param7, Param8 });
        }

        public void ShowExternalForm(string AssemblyPath, string ClassFullName,
            string FormNameForUniqueInstance, object Param1, object Param2, object Param3, object Param4, object Param5,
            object Param6,
            object Param7, object Param8, object Param9)
        {
            ShowExternalForm(AssemblyPath, ClassFullName, FormNameForUniqueInstance,
                new object[] { Param1, Param2, Param3, Param4, Param5, Param6, Param7, Param8, Param9 });
        }
        #endregion
    }
}
