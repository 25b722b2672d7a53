/*
 * Utility routines on the shared static helper class cover several areas: checking installed file
 * versions against a required minimum and launching an updater, importing zipped exchange data
 * sets, cycling tab-strip selection from the keyboard, playing a configured sound file (optionally
 * inside a modal dialog), reading and writing per-folder registry values, scaling images, locating
 * checked rows around the grid's current row, filling payment-term slots and listing remote
 * version information. Most methods read application-wide settings from Globals and report
 * problems through Dialogs.Stop rather than by throwing. The routines share no state apart from
 * Globals and do not depend on one another's call order.
 */
using System;
using System.Collections.Generic;
using System.Text;

using System.IO;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using MercatorZipper;
using System.Data;
using System.Diagnostics;
using Microsoft.Win32;
using RennoRio.MovableControls.Interfaces;
using DevComponents.DotNetBar;
using RennoRio.Forms.Gescom;
using RennoRio.Forms.Accounting.AccountingProcedures;
using System.Net;
using Dialogs2;

namespace RennoRio
{
    public static partial class _Divers
    {
        /// <summary>
        /// Compares the minimum versions listed in the XML value against the versions of files
        /// installed locally, and offers to run an updater executable if any file is older. A null
        /// or blank value does nothing.
        /// </summary>
        public static void CheckIfUpdateNeeded(string valeur_FORCE_UPD)
        {
            if (valeur_FORCE_UPD == null || valeur_FORCE_UPD.TrimEnd() == "") return;

            DataSet dsFichUpdVersions = MercatorApi.Api.DataSetFromXmlString(valeur_FORCE_UPD.TrimEnd());

            if (dsFichUpdVersions != null)
            {
                if (dsFichUpdVersions.Tables.Contains(StringPool.GetString(2283683)))
                {
                    string path;
                    // Files are looked up under PathOnC when it is set, otherwise under MainDir,
                    // so the stored file names must be relative to one of those folders.
                    if (Globals.PathOnC != "") path = Globals.PathOnC;
                    else path = Globals.MainDir;

                    bool versionsDifferent = false;
                    foreach (DataRow rowFichVersion in dsFichUpdVersions.Tables[0].Rows)
                    {
                        if (File.Exists(path + rowFichVersion[StringPool.GetString(270815)].ToString()))
                        {
                            Version minVersion = new Version(rowFichVersion[StringPool.GetString(63072)].ToString());

                            FileVersionInfo versionInfo = FileVersionInfo.GetVersionInfo(path + rowFichVersion[StringPool.GetString(270815)].ToString());
                            Version actualVersion = new Version(versionInfo.FileVersion);

                            if (actualVersion.CompareTo(minVersion) < 0)
                            {
                                versionsDifferent = true;
                                break;
                            }
                        }
                    }

                    if (versionsDifferent)
                    {
                        // When an update is needed but the updater executable is absent, or the
                        // session runs under VirtualUI, the user only gets a message and the
                        // method returns without prompting.
                        if (!File.Exists(Globals.MainDir + StringPool.GetString(2283712)) || Globals.VirtualUI != null)
                        {
                            Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(2283747), StringPool.GetString(2283828), StringPool.GetString(2283915)));
                            return;
                        }
                    }


                    if (versionsDifferent && File.Exists(Globals.MainDir + StringPool.GetString(2283712)))
                    {
                        if (Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(2284010), StringPool.GetString(2284152), StringPool.GetString(2284306))))
                        {
                            bool hasArror = false;
                            ProcessStartInfo ProcessInfo = new ProcessStartInfo();
                            // The updater is started by its bare name with MainDir as the working
                            // directory. The application exits only if Process.Start did not
                            // throw, so a failed launch leaves the program running after the error
                            // message.
                            ProcessInfo.FileName = StringPool.GetString(2283712);
                            ProcessInfo.WorkingDirectory = Globals.MainDir;
                            try { Process.Start(ProcessInfo); }
                            catch (Exception e)
                            {
                                Dialogs.Stop(StringPool.GetString(2284502) + e.Message);
                                hasArror = true;
                            }

                            if (!hasArror)
                                System.Windows.Forms.Application.Exit();
                        }
                    }
                }
            }
        }

        #region ExchangeReceive

        /// <summary>
        /// Asks the user to choose an exchange file. An empty result means the dialog was
        /// cancelled, and the method then returns without importing.
        /// </summary>
        public static void ExchangeReceive()
        {
            string file = Dialogs.GetFile(StringPool.GetString(2284555), _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1265951), StringPool.GetString(1265984), StringPool.GetString(1266021)).Replace(StringPool.GetString(9659), StringPool.GetString(2284646)), StringPool.GetString(9177), false, Globals.Langue, Globals.MercatorVersion, Globals.RepDataValue);
            if (file == "") return;
            ExchangeReceive(file);
        }

        /// <summary>
        /// Unzips the archive to a single temporary file, loads it as a DataSet and hands it to
        /// either the accounting import or the commercial import, depending on the type value in
        /// the first row of its header table.
        /// </summary>
        public static void ExchangeReceive(string fichier)
        {
            if (string.IsNullOrEmpty(fichier)) return;

            string fileToTreat = MercatorApi.Api.TmpFilename();
            if (!Unzipper.UnzipToOneFile(fichier, fileToTreat)) return;

            DataSet dsExchange = MercatorApi.Api.DataSetFromXmlFile(fileToTreat);
            // The temporary file is deleted as soon as the data set is loaded. A failed delete is
            // ignored so that it cannot block the import.
            try { File.Delete(fileToTreat); }
            catch { }

            if (dsExchange == null) return;
            // The data set is rejected unless its name matches, the header table exists and the
            // table has at least one row. Only after this check is Rows[0] safe to read.
            if (dsExchange.DataSetName != StringPool.GetString(138162) || !dsExchange.Tables.Contains(StringPool.GetString(138435)) || dsExchange.Tables[StringPool.GetString(138435)].Rows.Count == 0)
            {
                Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(525641), StringPool.GetString(525684), StringPool.GetString(15891)));
                return;
            }

            if (dsExchange.Tables[StringPool.GetString(138435)].Rows[0][StringPool.GetString(9782)].ToString() == StringPool.GetString(525542))
            {
                RennoRio.Forms.Accounting.AccountingProcedures.Procedures.ImportAccountingData(dsExchange);
                return;
            }
            else if (dsExchange.Tables[StringPool.GetString(138435)].Rows[0][StringPool.GetString(9782)].ToString() == StringPool.GetString(138516))
            {
                RennoRio.Forms.Gescom.GescomProcedures.Procedures.ImportExchangeReceive(dsExchange);
                return;
            }
            else
            {
                Dialogs.Stop(StringPool.GetString(2284655));
                return;
            }
        }

        #endregion

        #region Focus
        /// <summary>
        /// Moves to the next tab and wraps around. With 3 tabs and index 2 selected, the next tab
        /// is index 0. Setting e.Handled keeps the key from reaching any other handler.
        /// </summary>
        internal static void TabStripNextTabOnKey(TabStrip tabStrip, KeyEventArgs e)
        {
            TabItem tabItem;
            if (tabStrip.SelectedTabIndex < tabStrip.Tabs.Count - 1) tabItem = tabStrip.Tabs[tabStrip.SelectedTabIndex + 1];
            else tabItem = tabStrip.Tabs[0];

            SelectTabItem(tabItem, tabStrip);
            e.Handled = true;
        }

        /// <summary>
        /// Moves to the previous tab and wraps around. With 3 tabs and index 0 selected, the
        /// previous tab is index 2.
        /// </summary>
        internal static void TabStripPreviousTabOnKey(TabStrip tabStrip, KeyEventArgs e)
        {
            TabItem tabItem;
            if (tabStrip.SelectedTabIndex >= 1) tabItem = tabStrip.Tabs[tabStrip.SelectedTabIndex - 1];
            else tabItem = tabStrip.Tabs[tabStrip.Tabs.Count - 1];

            SelectTabItem(tabItem, tabStrip);
            e.Handled = true;
        }

        /// <summary>
        /// For GescomCashDepositBankRemittingForm the tab is only selected. On every other form
        /// PerformClick is used, so the tab's click handlers run as well.
        /// </summary>
        static void SelectTabItem(TabItem tabItem, TabStrip tabStrip)
        {
            if (tabStrip.FindForm() is GescomCashDepositBankRemittingForm) tabStrip.SelectedTab = tabItem;
            else tabItem.PerformClick();
        }
        #endregion

        #region Play multiMedia

        internal static void ShowDocumentPreview()
        {
            ShowDocumentPreview(false);
        }

        /// <summary>
        /// The configured parameter has three forms. One exact value means show the dialog without
        /// a sound. A value beginning with a known prefix means show the dialog and play the file
        /// named after its first five characters. Any other value is a file name to play with no
        /// dialog.
        /// </summary>
        internal static void ShowDocumentPreview(bool playFileOnly)
        {
            bool ravir = false;
            string file = null;

            if (Globals.ParamsMap[StringPool.GetString(2284708)] == "") return;

            if (Globals.ParamsMap[StringPool.GetString(2284708)] == StringPool.GetString(2284723)) ravir = true;
            else if (Globals.ParamsMap[StringPool.GetString(2284708)].StartsWith(StringPool.GetString(2284732))) { file = Globals.ParamsMap[StringPool.GetString(2284708)].Substring(5); ravir = true; }
            else file = Globals.ParamsMap[StringPool.GetString(2284708)];

            // playFileOnly suppresses the dialog and returns early when the parameter names no
            // file.
            if (playFileOnly)
            {
                if (string.IsNullOrEmpty(file)) return;
                ravir = false;
            }

            // The file is resolved first under RepDataValue, then through the API's own existence
            // check with a fixed prefix. If neither finds it, file becomes null and nothing is
            // played.
            if (File.Exists(Globals.RepDataValue + file)) file = Globals.RepDataValue + file;
            else if (MercatorApi.Api.FileExists(StringPool.GetString(24652) + file)) file = StringPool.GetString(24652) + file;
            else file = null;

            // With no dialog the sound plays synchronously, so this call blocks until playback
            // ends.
            if (!ravir && !string.IsNullOrEmpty(file)) PlaySoundFile(file);

            if (ravir)
            {
                using (MessageDialog fc = new MessageDialog(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(2229842), StringPool.GetString(2229875), StringPool.GetString(2229922)), MercatorApi.Api.Iif_langue(Globals.Langue, 1), null, null))
                {
                    fc.PendingMessage = file;
                    fc.KeyPreview = true;
                    fc.KeyHandlingEnabled = true;
                    // The sound starts from the Shown handler, so the dialog is already visible
                    // while PlaySync blocks. With no resolved file the handler is not attached and
                    // the dialog appears silent.
                    if (file != null) fc.Shown += new EventHandler(_Divers.OnDocumentPreviewShown);
                    fc.ShowDialog(Globals.iw);
                }
            }
        }

        /// <summary>
        /// Plays the file path stored in PendingMessage. It then detaches itself so that the dialog
        /// cannot trigger playback a second time.
        /// </summary>
        static void OnDocumentPreviewShown(object sender, EventArgs e)
        {
            MessageDialog dialog = (MessageDialog)sender;
            PlaySoundFile(dialog.PendingMessage);
            dialog.Shown -= new EventHandler(OnDocumentPreviewShown);
        }

        internal static void PlaySoundFile(string soundFile)
        {
            string tempFile = null;

            // Paths served by the SQL file view are first copied to a local temporary file,
            // because SoundPlayer is given an ordinary file path. If the copy fails, nothing is
            // played.
            if (MercatorApi.Api.IsPathForSqlFileView(soundFile))
            {
                tempFile = MercatorApi.Api.TmpFilename(StringPool.GetString(1592449));
                if (!MercatorApi.Api.FileCopy(soundFile, tempFile)) return;
            }

            try
            {
                // PlaySync blocks the calling thread until playback finishes. Load or playback
                // errors are shown to the user together with the file name.
                using (System.Media.SoundPlayer player = new System.Media.SoundPlayer(tempFile == null ? soundFile : tempFile))
                    player.PlaySync();
            }
            catch (Exception ex) { Dialogs.Stop(soundFile + StringPool.GetString(5496) + ex.Message + (ex.InnerException != null ? StringPool.GetString(5503) + ex.InnerException.Message : "")); }
            // The temporary copy is deleted only after playback has returned. A failed delete is
            // ignored.
            if (tempFile != null) { try { File.Delete(tempFile); } catch { } }
        }
        #endregion

        public static void SuperFocus(IMovableControl movableControl)
        {
            RennoRio.MovableControls.Tools.MovableStatic.SuperFocus(movableControl);
        }

        /// <summary>
        /// Returns the label of an option id in the current language by reading the column named
        /// with a prefix followed by Globals.Langue. If the resource is missing or has no matching
        /// row, a fixed fallback string is returned.
        /// </summary>
        public static string LibOption(string id)
        {
            DataSet dsOption = Globals.MainResourcesInstance.XmlToDataSet(StringPool.GetString(1508004));
            if (dsOption == null) return StringPool.GetString(10541);
            DataRow[] rowBies = dsOption.Tables[0].Select(string.Format(StringPool.GetString(727818), id));
            if (rowBies.Length == 0) return StringPool.GetString(10541);
            return rowBies[0][StringPool.GetString(1486141) + Globals.Langue.ToString()].ToString();
        }

        /// <summary>
        /// Reads a string value from a current-user registry key derived from the working
        /// directory. A missing key is created, and a missing value returns an empty string.
        /// </summary>
        public static string ReadCurrentUserKey(string keyName)
        {
            string chemin = RegistrySubKeyForFolder(Directory.GetCurrentDirectory());

            // When a multi-folder id is set, it is appended as one more path segment. Occurrences
            // of the joining string inside the id are replaced first, so the id adds exactly one
            // segment.
            if (!string.IsNullOrEmpty(Globals.MultiDossiersID)) chemin += StringPool.GetString(24849) + Globals.MultiDossiersID.Replace(StringPool.GetString(24849), StringPool.GetString(115331));

            RegistryKey localKey = Registry.CurrentUser.OpenSubKey(StringPool.GetString(2249872) + chemin, false);
            if (localKey == null) localKey = Registry.CurrentUser.CreateSubKey(StringPool.GetString(2249872) + chemin);

            string ret = localKey.GetValue(keyName, "").ToString();
            localKey.Close();

            return ret;
        }

        /// <summary>
        /// Writes under the same key path that ReadCurrentUserKey builds, so a value written here
        /// can be read back there. The key is opened writable and is created if it is absent.
        /// </summary>
        public static void WriteCurrentUserKey(string keyName, string valeur)
        {
            string chemin = RegistrySubKeyForFolder(Directory.GetCurrentDirectory());

            if (!string.IsNullOrEmpty(Globals.MultiDossiersID)) chemin += StringPool.GetString(24849) + Globals.MultiDossiersID.Replace(StringPool.GetString(24849), StringPool.GetString(115331));

            RegistryKey localKey = Registry.CurrentUser.OpenSubKey(StringPool.GetString(2249872) + chemin, true);
            if (localKey == null) localKey = Registry.CurrentUser.CreateSubKey(StringPool.GetString(2249872) + chemin);

            localKey.SetValue(keyName, valeur);
            localKey.Close();
            localKey = null;
        }

        #region Image

        /// <summary>
        /// Scales the image to fit inside size while keeping its aspect ratio, and centres it on a
        /// canvas of exactly size. For example, 400x200 into 100x100 gives factors 0.25 and 0.5.
        /// The smaller one is used, so the image is drawn at 100x50 at offset (0,25).
        /// </summary>
        public static System.Drawing.Image ResizeImage(System.Drawing.Image imgToResize, System.Drawing.Size size)
        {
            int sourceWidth = imgToResize.Width;
            int sourceHeight = imgToResize.Height;

            float nPercent = 0f;
            float nPercentW = 0f;
            float nPercentH = 0f;

            nPercentW = (float)size.Width / (float)sourceWidth;
            nPercentH = (float)size.Height / (float)sourceHeight;
            if (nPercentH < nPercentW) nPercent = nPercentH;
            else nPercent = nPercentW;

            int destWidth = (int)(sourceWidth * nPercent);
            int destHeight = (int)(sourceHeight * nPercent);

            Bitmap b = new Bitmap(size.Width, size.Height);
            Graphics g = Graphics.FromImage((System.Drawing.Image)b);
            g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            g.DrawImage(imgToResize, (size.Width - destWidth) / 2, (size.Height - destHeight) / 2, destWidth, destHeight);
            g.Dispose();
            // The source image is disposed here, so callers must not use imgToResize after this
            // call.
            imgToResize.Dispose();

            return b;
        }
        #endregion

        #region Premiere ligne a mouvementer

        /// <summary>
        /// Finds the nearest visible checked row above and below the current row, and returns both
        /// only when at least one visible unchecked row lies between them. Otherwise it returns
        /// null.
        /// </summary>
        internal static DataGridViewRow[] GetSurroundingCheckedRows(RennoRio.GridPro.DataGridViewXPro grid)
        {
            // A current row that is first or last cannot have checked rows on both sides, so null
            // is returned at once.
            if (grid.CurrentRow == null || grid.CurrentRow.Index == 0 || grid.CurrentRow.Index == grid.Rows.Count - 1) return null;

            DataGridViewRow rowPrevious = null;
            for (int i = grid.CurrentRow.Index - 1; i >= 0; i--)
            {
                if (grid.Rows[i].Visible)
                {
                    if (Convert.ToBoolean(grid.Rows[i].Cells[StringPool.GetString(25986)].Value))
                    {
                        rowPrevious = grid.Rows[i];
                        break;
                    }
                }
            }

            DataGridViewRow rowNext = null;
            for (int i = grid.CurrentRow.Index + 1; i < grid.Rows.Count; i++)
            {
                if (grid.Rows[i].Visible)
                {
                    if (Convert.ToBoolean(grid.Rows[i].Cells[StringPool.GetString(25986)].Value))
                    {
                        rowNext = grid.Rows[i];
                        break;
                    }
                }
            }

            //Compter
            int count = 0;
            bool started = false;
            foreach (DataGridViewRow functionCallerRow in grid.Rows)
            {
                if (!started && functionCallerRow == rowPrevious) { started = true; continue; }
                if (started && functionCallerRow == rowNext) break;

                if (started)
                {
                    if (functionCallerRow.Visible)
                    {
                        if (!Convert.ToBoolean(functionCallerRow.Cells[StringPool.GetString(25986)].Value)) count++;
                    }
                }
            }
            if (count == 0) return null;

            if (rowPrevious == null || rowNext == null) return null;

            return new System.Windows.Forms.DataGridViewRow[] { rowPrevious, rowNext };
        }

        #endregion

        #region Paiements multiple
        /// <summary>
        /// Stores the term in the first empty slot, PayTerm, then PayTerm2, then PayTerm3. Once all
        /// three slots are filled, a fourth call throws.
        /// </summary>
        public static void AddNewPayTermToGlobals(MercatorPayTerm.PayTerm payTerm)
        {
            if (Globals.PayTerm == null) { Globals.PayTerm = payTerm; return; }
            if (Globals.PayTerm2 == null) { Globals.PayTerm2 = payTerm; return; }
            if (Globals.PayTerm3 == null) { Globals.PayTerm3 = payTerm; return; }
            throw new ApplicationException(StringPool.GetString(2284743));
        }
        #endregion

        #region Majuro
        /// <summary>
        /// Downloads version XML from one of two addresses chosen by LicenseFileFlag. It then
        /// replaces each listed version with the installed file's version, or with an empty string
        /// when the file is absent, and returns the resulting table.
        /// </summary>
        public static System.Data.DataTable MajuroVersionsInfo()
        {
            byte[] data = null;
            try
            {
                WebClient client = new WebClient();
                if (Globals.LicenseFileFlag)
                {
                    data = client.DownloadData(new Uri(StringPool.GetString(2284842)));
                }
                else data = client.DownloadData(new Uri(StringPool.GetString(2284965)));
            }
            catch (Exception e1) { Dialogs.Stop(StringPool.GetString(2285082) + e1.Message + (e1.InnerException != null ? StringPool.GetString(5503) + e1.InnerException.Message : "")); return null; }

            // Any failure in the download returns null after a message, so a null result always
            // means the user has already been told.
            string xml = MercatorApi.Api.BytesToString(data);
            DataSet dsFichUpdVersions = MercatorApi.Api.DataSetFromXmlString(xml);
            if (dsFichUpdVersions == null || !dsFichUpdVersions.Tables.Contains(StringPool.GetString(2283683))) { Dialogs.Stop(StringPool.GetString(2285222)); return null; }

            // Two columns are removed before the rows are edited, so they do not appear in the
            // returned table.
            dsFichUpdVersions.Tables[0].Columns.Remove(StringPool.GetString(2285386));
            dsFichUpdVersions.Tables[0].Columns.Remove(StringPool.GetString(2285393));

            string path;
            if (Globals.PathOnC != "") path = Globals.PathOnC;
            else path = Globals.MainDir;

            foreach (DataRow rowFichVersion in dsFichUpdVersions.Tables[0].Rows)
            {
                if (File.Exists(path + rowFichVersion[StringPool.GetString(270815)].ToString()))
                {
                    FileVersionInfo versionInfo = FileVersionInfo.GetVersionInfo(path + rowFichVersion[StringPool.GetString(270815)].ToString());
                    rowFichVersion[StringPool.GetString(63072)] = versionInfo.FileVersion;
                }
                else rowFichVersion[StringPool.GetString(63072)] = "";
            }

            // Rows matching the filter are collected by Select before removal, which keeps Rows
            // from being modified while it is enumerated.
            foreach (DataRow rowFichVersion in dsFichUpdVersions.Tables[0].Select(StringPool.GetString(2285410)))//a supprimer
                dsFichUpdVersions.Tables[0].Rows.Remove(rowFichVersion);

            // When no rows remain, the user gets a message and null is returned instead of an
            // empty table.
            if (dsFichUpdVersions.Tables[0].Rows.Count == 0) { Dialogs.Stop(MercatorApi.Api.Iif_langue(Globals.Langue, 7)); return null; }

            return dsFichUpdVersions.Tables[0];
        }

        #endregion
    }
}
