/*
 * Turns the WinForms PictureBox into a data-bound picture field that holds its picture either as a
 * path string (Value) or as PNG-encoded bytes (BinaryValue). While _dataTypes is None, the first
 * read or write of either property fixes the mode. A path either names an entry in the database
 * file store, which Api.IsPathForSqlFileView recognises, or a disk file; disk paths under the
 * directory from GetPictureDirectory are stored relative to it. The context menu, drag and drop,
 * the clipboard and camera capture all feed SetPicture, Value or BinaryValue, and each setter
 * raises PropertyChanged and its own changed event, then ends the current binding edit.
 * IEditableObject snapshots and restores both values around an edit.
 */
#pragma warning disable 1591 // Missing XML comment for publicly visible type or member
#pragma warning disable 0219 // Warning CS0219 is raised when a variable is assigned but its value is never used.

namespace RennoRio._BaseClasses
{
    using System;
    using System.Windows.Forms;
    using System.Drawing;
    using System.Drawing.Design;
    using System.ComponentModel;
    using System.IO;
    using System.Diagnostics;
    using System.Data;
    using System.Reflection;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Text.RegularExpressions;

    using MercatorApi;
    using RennoRio;
    using RennoRio.Interfaces;

    /// <summary>
    /// Hidden from the toolbox. Callers bind either Value or BinaryValue, and the menu, erase, drop
    /// and capture code below branch on whichever mode _dataTypes holds.
    /// </summary>
    [ToolboxItem(false)]
    [DesignerCategory("")]    
    [ComplexBindingProperties("DataSource", "DataMember")]
    public class MercatorPictureBox
        : PictureBox, INotifyPropertyChanged, System.ComponentModel.IEditableObject
    {
        /// <summary>
        /// Picture directory as last computed by GetPictureDirectory. The Value setter and
        /// OnCaptureClick recompute it before each use.
        /// </summary>
        private string _fullPathDir;
        /// <summary>
        /// Storage mode: None, String or Binary. The accessors of Value and BinaryValue move it out
        /// of None, so the first access decides how the menu, erase, drop and capture behave.
        /// </summary>
        private TorlevikPictureBoxDataTypes _dataTypes;
        /// <summary>
        /// Storage is read by OnLoadPictureClick to pick the picker. Any value other than Disk also
        /// lets DroppedFileName accept database file nodes.
        /// </summary>
        private BindableTextBoxFile.StorageEnum _storage;
        private bool _ReadOnly;
        /// <summary>
        /// Form hosting the control. GetPictureDirectory overwrites it with FindForm on every call,
        /// so it follows the control's current parent.
        /// </summary>
        internal System.Windows.Forms.Form hostForm;
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Current path as stored: relative to the picture directory when it lay under it,
        /// otherwise as given. An empty string means no path.
        /// </summary>
        private string _PropValue = "";

        #region Constructors
        /// <summary>
        /// Builds the ten-entry context menu. OnContextMenuPopup addresses entries by position: 0
        /// load, 1 erase, 2 open, 4 show path, 6 copy, 7 paste, 9 capture, with separators at 3, 5
        /// and 8. Reordering this array requires changing those indexes.
        /// </summary>
        public MercatorPictureBox()
        {
            InitializeComponent();

            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;

            var mnuMetaLoad = new Dialogs2.OwnerDrawMenuItem(_Divers.Iif_langue(Globals.Langue, "Load / Capture picture", "Charger / Capturer une image", "Charger / Capturer une image"), OnLoadPictureClick);
            var mnuMetaErase = new Dialogs2.OwnerDrawMenuItem(_Divers.Iif_langue(Globals.Langue, "Erase picture", "Effacer l'image", "Effacer l'image"), OnErasePictureClick, Dialogs2.Resources2.gomme);
            var mnuMetaOpenFile = new Dialogs2.OwnerDrawMenuItem(_Divers.Iif_langue(Globals.Langue, "Open file", "Ouvrir le fichier", "Ouvrir le fichier"), OnOpenFileClick);
            var mnuMetaSep1 = new Dialogs2.OwnerDrawMenuItem("-");
            var mnuMetaShowFileName = new Dialogs2.OwnerDrawMenuItem(_Divers.Iif_langue(Globals.Langue, "Show", "Montrer le path", "Montrer le path"), OnShowFileNameClick);
            var mnuMetaSep2 = new Dialogs2.OwnerDrawMenuItem("-");
            var mnuMetaCopyTo = new Dialogs2.OwnerDrawMenuItem(_Divers.Iif_langue(Globals.Langue, "Copy to clipboard", "Copier dans le presse-papier", "Copier dans le presse-papier"), OnCopyToClipboardClick);
            var mnuMetaPastFrom = new Dialogs2.OwnerDrawMenuItem(_Divers.Iif_langue(Globals.Langue, "Paste from clipboard", "Coller depuis le presse-papier", "Coller depuis le presse-papier"), OnPasteFromClipboardClick);
            var mnuMetaSep3 = new Dialogs2.OwnerDrawMenuItem("-");
            // Despite its caption, the Properties entry runs the camera capture in OnCaptureClick.
            var mnuMetaProperties = new Dialogs2.OwnerDrawMenuItem(_Divers.Iif_langue(Globals.Langue, "Properties...", "Propriétés...", "Propriétés..."), OnCaptureClick);

            this.ContextMenu = new ContextMenu(new MenuItem[] { 
                mnuMetaLoad, mnuMetaErase, mnuMetaOpenFile,
                mnuMetaSep1, mnuMetaShowFileName,
                mnuMetaSep2, mnuMetaCopyTo, mnuMetaPastFrom,
                mnuMetaSep3, mnuMetaProperties
            });
            // Enables or hides entries each time the menu opens, according to mode, read-only
            // state and the current picture.
            ContextMenu.Popup += OnContextMenuPopup;
            // _ReadOnly is still false here, so drops are accepted until ReadOnly is set.
            this.AllowDrop = !_ReadOnly;
        }

        /// <summary>
        /// Only records the host form. This constructor builds no context menu, so instances made
        /// this way have no popup handler.
        /// </summary>
        public MercatorPictureBox(System.Windows.Forms.Form form)
        {
            hostForm = form;
        }
        #endregion

        #region Properties

        /// <summary>
        /// Set this to choose the mode up front. If it is left None, the first access to Value or
        /// BinaryValue chooses the mode.
        /// </summary>
        [DefaultValue(typeof(TorlevikPictureBoxDataTypes), "None")]
        public TorlevikPictureBoxDataTypes DataType
        {
            get
            {
                return this._dataTypes;
            }
            set
            {
                this._dataTypes = value;
            }
        }

        /// <summary>
        /// Storage is consumed by OnLoadPictureClick and DroppedFileName; Ask, or any other
        /// non-Disk, non-Sql value, makes loading ask the user each time.
        /// </summary>
        [Description("Mercator : storage type : Disk, SQl or Ask")]
        [DefaultValue(typeof(BindableTextBoxFile.StorageEnum), "Disk")]
        [Category("Behavior")]
        public BindableTextBoxFile.StorageEnum Storage
        {
            get
            {
                return _storage;
            }
            set
            {
                _storage = value;
            }
        }

        #endregion

        #region ReadOnly
        
        /// <summary>
        /// Indique si le contrôle est en lecture seule.
        /// </summary>
        [DefaultValue(typeof(bool), "False")]
        public bool ReadOnly
        {
            get
            {
                return _ReadOnly;
            }
            set
            {
                // Keeps drag and drop in step with the flag; the menu reads _ReadOnly at popup
                // time instead.
                this._ReadOnly = value;
                this.AllowDrop = !_ReadOnly;
            }
        }
        #endregion

        #region String
        /// <summary>
        /// ValueChanged is raised after the Value setter loads a new path or clears a displayed
        /// picture.
        /// </summary>
        public event System.EventHandler ValueChanged;
        [DefaultValue(typeof(String), "")]
        public string Value
        {
            get
            {
                // Reading Value while the mode is None commits the control to String mode, as
                // happens when a binding reads it first.
                if (this._dataTypes == TorlevikPictureBoxDataTypes.None) this._dataTypes = TorlevikPictureBoxDataTypes.String;
                return this._PropValue;
            }
            set
            {
                if (this._dataTypes == TorlevikPictureBoxDataTypes.None) this._dataTypes = TorlevikPictureBoxDataTypes.String;

                // Null or empty clears the picture. Events fire only when an image was actually
                // displayed, so clearing an empty box is silent.
                if (value == null || value == "")
                {
                    if (Image != null)
                    {
                        this.Image = null;
                        this._PropValue = "";
                        this.OnPropertyChanged("Value");
                        if (this.ValueChanged != null)
                        {
                            this.ValueChanged(this, new System.EventArgs());
                        }
                    }
                    return;
                }

                // Strips the picture directory prefix, compared case-insensitively. With a
                // directory of D:\Pics\, the value d:\pics\cat.png is stored as cat.png.
                string Value2 = value;
                this._fullPathDir = GetPictureDirectory();
                if (Value2.ToUpper().StartsWith(this._fullPathDir.ToUpper()))
                {
                    Value2 = Value2.Substring(this._fullPathDir.Length, Value2.Length - this._fullPathDir.Length);
                }

                // An unchanged stored path means no reload and no events. Callers that want the
                // same path reloaded must set "" first, as OnCaptureClick does.
                if (this._PropValue == Value2) return;

                this._PropValue = Value2;

                try
                {
                    // Database store paths are read as bytes. A null result shows ErrorImage
                    // instead of throwing.
                    if (Api.IsPathForSqlFileView(Value2))
                    {
                        Byte[] File = Api.SqlFileToBytes(Value2);
                        if (File != null)
                        {
                            using (System.IO.MemoryStream ms = new System.IO.MemoryStream(File)) this.Image = System.Drawing.Image.FromStream(ms);
                        }
                        else
                            this.Image = ErrorImage;
                    }
                    else if (Value2.StartsWith(@"\\") || Value2.Length > 2 && (Value2.Substring(1, 2) == @".\" || Value2.Substring(1, 2) == @":\"))
                    {
                        // Paths are used as given when they start with \\ or when characters 1-2
                        // are .\ or :\, as in C:\x.png or ..\x.png. Anything else, such as
                        // sub\x.png, is joined to the picture directory.
                        Image = MercatorPictureBox.LoadImageFile(Value2);
                    }
                    else
                    {
                        Image = MercatorPictureBox.LoadImageFile(this._fullPathDir + Value2);
                    }
                }
                catch
                {
                    // Any load failure, such as a missing file or an undecodable image, shows the
                    // PictureBox ErrorImage while _PropValue keeps the new path.
                    Image = ErrorImage;
                }

                // Images that fit are shown centered at native size; larger ones are zoomed with
                // their aspect ratio kept. For example, in a 200x150 box a 100x80 image is
                // centered and a 300x80 image is zoomed.
                if (Image.Width <= this.Width && Image.Height <= this.Height)
                {
                    this.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
                }
                else
                {
                    this.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
                }
                // PropertyChanged goes first, which also ends the binding edit, then ValueChanged.
                this.OnPropertyChanged("Value");
                if (this.ValueChanged != null)
                {
                    this.ValueChanged(this, new System.EventArgs());
                }
            }
        }
        #endregion

        #region Image file

        /// <summary>
        /// Obtient une image à partir du fichier fileName. Fermera le fichier correctement.
        /// </summary>
        /// <param name="fileName">Nom et localisation du fichier</param>
        /// <returns>Retourne l'image</returns>
        internal static Image LoadImageFile(string fileName)
        {
            // Copies the decoded image into a new Bitmap so the file stream can be disposed at
            // once. An image from Image.FromStream needs its stream kept open, which would leave
            // the file locked.
            System.IO.FileStream file = new System.IO.FileStream(fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read);
            try
            {
                using (Image img = Image.FromStream(file))
                    return new Bitmap(img);
            }
            finally
            {
                // Runs even when decoding throws; the exception then reaches the caller, whose
                // catch shows ErrorImage.
                file.Dispose();
            }
        }

        #endregion

        #region Binary

        /// <summary>
        /// BinaryValueChanged is raised after BinaryValue stores new bytes or clears a displayed
        /// picture.
        /// </summary>
        public event System.EventHandler BinaryValueChanged;
        public object BinaryValue
        {
            get
            {
                // Reading BinaryValue while the mode is None commits the control to Binary mode.
                if (this._dataTypes == TorlevikPictureBoxDataTypes.None) this._dataTypes = TorlevikPictureBoxDataTypes.Binary;
                // An empty picture reads as a zero-length array rather than null, and the setter
                // in turn treats that as a clear.
                if (this.Image == null) return new byte[0];
                using (System.IO.MemoryStream stream = new System.IO.MemoryStream())
                {
                    // Encodes as PNG on every read, whatever format the picture came from, so each
                    // read allocates a new array.
                    this.Image.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
                    return stream.ToArray();
                }
            }
            set
            {
                if (this._dataTypes == TorlevikPictureBoxDataTypes.None) this._dataTypes = TorlevikPictureBoxDataTypes.Binary;
                // Null, DBNull from a database column, any object that is not byte[], and a
                // zero-length array all clear the picture.
                if (value == null || value == System.DBNull.Value || !(value is byte[]) || ((byte[])value).Length == 0)
                {
                    if (this.Image != null)
                    {
                        this.Image = null;
                        this.OnPropertyChanged("BinaryValue");
                        if (this.BinaryValueChanged != null)
                        {
                            this.BinaryValueChanged(this, new System.EventArgs());
                        }
                    }
                    return;
                }
                try
                {
                    // The decoded source is copied into a new Bitmap inside the using blocks, so
                    // both the stream and the source can be disposed while the copy stays valid.
                    using (System.IO.MemoryStream stream = new System.IO.MemoryStream((byte[])value))
                    using (System.Drawing.Image source = System.Drawing.Image.FromStream(stream))
                    {
                        System.Drawing.Image img = new Bitmap(source);
                        if (this.Image == img) return;
                        this.Image = img;
                    }
                }
                catch
                {
                    // Bytes that do not decode as an image show ErrorImage, and the events below
                    // still fire.
                    this.Image = this.ErrorImage;
                }

                // Same sizing rule as the Value setter: centered if the image fits both
                // dimensions, zoomed otherwise.
                if (this.Image.Width <= this.Width && this.Image.Height <= this.Height) this.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
                else this.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
                this.OnPropertyChanged("BinaryValue");
                if (this.BinaryValueChanged != null) this.BinaryValueChanged(this, new System.EventArgs());

            }
        }
        #endregion

        #region Liaison de données

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Notifies PropertyChanged listeners, then, when a binding context exists, ends the
        /// current edit on the binding manager it returns for the key 0.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null) this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            if (this.BindingContext != null) this.BindingContext[0].EndCurrentEdit();
        }
        #endregion

        #region Menu contextuel

        /// <summary>
        /// Resolves the picture directory in priority order. First, when parameter PathPicture is
        /// Iso and the host is a SigForm, it builds a per-record folder from the base path (the
        /// Picture Base Path parameter if non-empty, else Globals.RepData), then Pict, the module
        /// and the cleaned reference of the current row. Next comes PathPicture itself when
        /// non-empty. Otherwise it uses the bmp folder under RepData.
        /// </summary>
        private string GetPictureDirectory()
        {
            string path = null;
            // Refreshed on every call, so a control moved to another form resolves against its
            // current host.
            this.hostForm = this.FindForm();

            if (Globals.ParamsMap.ContainsKey("PathPicture"))
            {
                if (Globals.ParamsMap["PathPicture"] == "Iso" && this.hostForm != null && (this.hostForm is RennoRio.Forms.Sig.SigForm))
                {
                    var ff = (RennoRio.Forms.Sig.SigForm)this.hostForm;
                    // The reference is read from the column named Letter1 followed by _Reference,
                    // so each record gets its own subfolder.
                    var contextPath = Api.AddBS(Api.Iif(
                        Globals.Params.ContainsKey("Picture Base Path") && Globals.Params["Picture Base Path"] != "",
                        Globals.Params["Picture Base Path"],
                        Globals.RepData
                    )) + "Pict\\" + ff.SigData.Module.ToString()
                        + "\\" + Api.CleanRep(ff.DataSourceRow[ff.SigData.Letter1 + "_Reference"].ToString().Trim());
                    path = contextPath;
                }
            }

            if (path == null)
            {
                if (Globals.ParamsMap.ContainsKey("PathPicture") && Globals.ParamsMap["PathPicture"] != "")
                {
                    path = Api.AddBS(Globals.ParamsMap["PathPicture"]);
                }
                else
                {
                    path = Api.AddBS(Api.AddBS(Globals.RepData) + "bmp");
                }
            }

            try
            {
                // Creates the directory and any missing parents so the dialogs and file copies can
                // target it. Failures are ignored and the path is returned anyway.
                Directory.CreateDirectory(path);
            }
            catch { }

            return Api.AddBS(path);
        }

        /// <summary>
        /// Charger ... (Cf CadDialogEdiValues)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnLoadPictureClick(object sender, EventArgs e)
        {
            // Disk and Sql go straight to their pickers. Any other storage asks which one to use,
            // and an answer that is neither loads nothing.
            if (this.Storage == BindableTextBoxFile.StorageEnum.Disk)
            {
                this.LoadPictureFromDisk();
            }
            else if (this.Storage == BindableTextBoxFile.StorageEnum.Sql)
            {
                this.LoadPictureFromSql();
            }
            else
            {
                var drive = Dialogs.AskDriveType();
                if (drive == Dialogs.DrivesEnum.Disk) this.LoadPictureFromDisk();
                else if (drive == Dialogs.DrivesEnum.Sql) this.LoadPictureFromSql();
            }
        }

        private void LoadPictureFromDisk()
        {

            // The dialog starts in the picture directory. RestoreDirectory puts the process's
            // current directory back after the dialog closes.
            OpenFileDialog o = new System.Windows.Forms.OpenFileDialog();
            o.RestoreDirectory = true;
            o.InitialDirectory = GetPictureDirectory();
            // The filter offers jpg, gif and png files under one entry.
            o.Filter = _Divers.Iif_langue(Globals.Langue, "Image files (*.jpg,*.gif,*.png)", "Image files (*.jpg,*.gif,*.png)", "Image files (*.jpg,*.gif,*.png)") + "|*.jpg;*.gif;*.png"
                .Replace("|*", _Divers.Iif_langue(Globals.Langue, "|*", "|*", "|*"));

            if (o.ShowDialog(Globals.ScreenWindow) == System.Windows.Forms.DialogResult.OK)
            {
                this.SetPicture(o.FileName);
            }
        }

        private void LoadPictureFromSql()
        {
            // Opens the database file picker over all roots, with the listed entry names passed
            // along. A null or empty result leaves the picture unchanged.
            MercatorApi.Api.SqlFilePathRoots IdRoot = MercatorApi.Api.SqlFilePathRoots.All;
            string[] EntriesSoNotAll = new string[] {
                "Catalog",
                "Forms",
                "Parts",
                "Pictures",
                "Plans"
            };
            // Boite de dialogue Mercator Sql
            var path = Dialogs.GetSqlFile
            (
                    _Divers.Iif_langue(Globals.Langue, "Select a picture in the database", "Sélectionner une image dans la base de données", "Sélectionner une image dans la base de données"),
                    IdRoot,
                    EntriesSoNotAll);

            if (!string.IsNullOrEmpty(path)) this.SetPicture(path);
        }

        public event System.EventHandler PictureSelected;

        /// <summary>
        /// Routes a chosen path into the property that matches the mode. PictureSelected is raised
        /// only if nothing threw; any error is shown in a stop dialog instead of propagating.
        /// </summary>
        private void SetPicture(string path)
        {
            try
            {
                // For a database path with no bytes, the thrown message names the path and is
                // shown by the catch below.
                if (Api.IsPathForSqlFileView(path))
                {
                    Byte[] File = Api.SqlFileToBytes(path);
                    if (File != null)
                    {
                        using (System.IO.MemoryStream ms = new System.IO.MemoryStream(File))
                            this.Image = System.Drawing.Image.FromStream(ms);
                        // In Binary mode the bytes go to BinaryValue. Otherwise setting Value
                        // afterwards reads the file store again and raises the Value events.
                        if (this._dataTypes == TorlevikPictureBoxDataTypes.Binary) this.BinaryValue = File;
                        else this.Value = path;
                    }
                    else
                        throw new ApplicationException(_Divers.Iif_langue(Globals.Langue, "Impossible to read source file. ", "Impossible de lire le fichier source. ", "Impossible de lire le fichier source. ") + "\n\n" + path + ".");
                }
                else
                {
                    // Opening the file as a Bitmap validates it before anything is stored. In
                    // String mode Value then loads the file again by path; in Binary or None mode
                    // the PNG bytes go to BinaryValue, which moves None to Binary.
                    using (var bm = new Bitmap(path))
                    {
                        if (this._dataTypes == TorlevikPictureBoxDataTypes.String)
                        {
                            this.Value = path;
                        }
                        else
                        {
                            using (MemoryStream ms = new MemoryStream())
                            {
                                this.Image = bm;
                                this.Image.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
                                this.BinaryValue = ms.ToArray();
                            }
                        }
                    }
                }
                // Raised after the value setters have already raised their own events.
                if (this.PictureSelected != null) this.PictureSelected(this, new System.EventArgs());
            }
            catch (Exception ex)
            {
                Dialogs.Stop(ex.Message);
            }
        }

        /// <summary>
        /// Effacer ... (Cf CadDialogEdiValues)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnErasePictureClick(object sender, EventArgs e)
        {
            // String mode clears through Value. Binary and None modes pass null to BinaryValue,
            // which takes its clearing branch.
            if (this._dataTypes == TorlevikPictureBoxDataTypes.String)
            {
                this.Value = "";
                return;
            }
            this.BinaryValue = null;
        }

        /// <summary>
        /// Pastille : Afficher, ouvrir le fichier
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnOpenFileClick(object sender, EventArgs e)
        {
            string FileName;
            // Uses the same absolute-path rule as the Value setter; a relative stored path is
            // joined to the current picture directory before being handed to the shell to open.
            if (this._PropValue.StartsWith(@"\\") || this._PropValue.Length > 2 && (this._PropValue.Substring(1, 2) == @".\" || this._PropValue.Substring(1, 2) == @":\"))
                FileName = this._PropValue;
            else
                FileName = Api.AddBS(GetPictureDirectory()) + this._PropValue;

            try
            {
                Process.Start(FileName);
            }
            catch (Exception ex)
            {
                Dialogs.Stop(ex.Message);
            }
        }


        /// <summary>
        /// Afficher le chemin
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnShowFileNameClick(object sender, EventArgs e) { Dialogs.Stop(this._PropValue); }

        /// <summary>
        /// Copier dans le presse-papier
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnCopyToClipboardClick(object sender, EventArgs e)
        {
            try
            {
                // Bitmap format with auto-conversion lets other applications read compatible
                // formats. Passing true to SetDataObject keeps the data on the clipboard after
                // this application exits.
                System.Windows.Forms.DataObject clipData = new System.Windows.Forms.DataObject();
                clipData.SetData(System.Windows.Forms.DataFormats.Bitmap, true, this.Image);
                System.Windows.Forms.Clipboard.SetDataObject(clipData, true);
            }
            catch (Exception ex)
            {
                DialogResult dr = MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// Coller depuis le presse-papier
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnPasteFromClipboardClick(object sender, EventArgs e)
        {
            // The clipboard bitmap is re-encoded as PNG and stored through BinaryValue whatever
            // the mode, which is why the popup hides this entry in String mode.
            if (System.Windows.Forms.Clipboard.GetDataObject().GetDataPresent("System.Drawing.Bitmap"))
            {
                object obdata = System.Windows.Forms.Clipboard.GetDataObject().GetData("System.Drawing.Bitmap");
                if (obdata != null)
                {
                    using (MemoryStream ms = new MemoryStream())
                    {
                        ((System.Drawing.Image)obdata).Save(ms, System.Drawing.Imaging.ImageFormat.Png);
                        this.BinaryValue = ms.ToArray();
                    }
                }
            }
        }

        /// <summary>
        /// Captures a picture from a camera through an object created by reflection from another
        /// assembly and cast to ITwain. A null instance ends the method without a message.
        /// </summary>
        private void OnCaptureClick(object sender, EventArgs e)
        {
            string title = "Twain scanner - options";
            string cString = Globals.DatabaseNameValue;
            string CodeVerrou = "LOCK_CODE_PLACEHOLDER";
            // The key passed to the capture object hashes the title, the database name, a fixed
            // code and today's date in invariant yyyyMMdd form, so it differs per database and per
            // day.
            var theKey = MercatorApi.Api.Xsha1(title + cString + CodeVerrou + DateTime.Today.ToString(format: "yyyyMMdd", provider: DateTimeFormatInfo.InvariantInfo));
            object scantwain = _Divers.InstanciateObjectWithReflection("RennoRio.Twain.MercatorTwain", "Mercator.RennoRio.dll", new object[] { RennoRio.Twain.DeviceEnum.CAM, theKey });
            if (scantwain == null) return;
            var twain = (RennoRio.Interfaces.ITwain)scantwain;

            var scans = twain.AvailableSources();
            // With no sources the user is told no scanner was found; in a 64-bit process a second
            // message explains that 32-bit drivers cannot be used.
            if (scans == null || scans.Count == 0)
            {
                scans = new List<TorlevikComboItem>();
                scans.Add(new TorlevikComboItem("", 0));
                Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "No scanner found (Twain)", "Aucun scanner trouvé (Twain)", "No scanner found (Twain)"));
                if (Globals.IsMercator64bits)
                {
                    Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Note : Mercator 64bits does not work at this stage with scanner (only 32bits).\n\n"+
                "This is because many scanners are compiled and used with a 32 bits host (the calling software).\n\n"+
                "When Mercator 64-bit Windows 64 bits compatible, works with a scanner :\n\n"+
                "- 32-bit scanners will still not work with the 64 bits version of Mercator.\n" +
                "- You will need to have a 64 bits scanner, and a Twain driver for that scanner.\n\n"+
                "Using Mercator with 32-bit Windows requires 32-bits Mercator Framework version", 
                "Note : Le logiciel Mercator 64bits ne fonctionne pas encore avec les scanners (uniquement en 32bits).\n\n"+
                "La raison est que beaucoup de scanners sont compilés et utilisés avec un hôte 32-bits (le logiciel appelant).\n\n"+
                "Pour que le logiciel Mercator 64bits Windows 64 bits puisse lire les scanners :\n\n"+
                "- Les scanners 32-bit ne sont pas compatibles avec le Mercator 64 bits.\n" +
                "- Il faudra avoir un scanner 64 bits, et l'installer avec un driver Twain 64 bits.\n\n"+
                "Si vous voulez scanner avec Mercator 64bits, utilisez un scanner 64 bits et un driver Twain 64 bits.\n\n"+
                "Sous Windows 32-bits il aura besoin de la version 32-bits de Mercator Framework",
                "Note : Le logiciel Mercator 64bits ne fonctionne pas encore avec les scanners (uniquement en 32bits)."));
                }
                return;
            }
            // N is the source index: 0 when only one source exists, otherwise the NumericId of the
            // chosen option. Cancelling the choice returns without capturing.
            short N = 0;
            if (scans.Count > 1)
            {
                _Dialogs.DialogAskComboRet ret = Dialogs.AskRadioButtons
                (
                            _Divers.Iif_langue(Globals.Langue, "Please select the camera source :", "Sélectionnez la source caméra :", "Wählen Sie die Kameraquelle:"),
                            scans, 0);
                if (ret == null) return;
                N = ret.NumericId;
            }
            // With the mode still None, neither branch runs and nothing is captured. In Binary
            // mode, a null capture leaves the picture unchanged.
            if (this._dataTypes == TorlevikPictureBoxDataTypes.Binary)
            {
                byte[] bImg = twain.AcquireFromCamToBytes(N);
                if (bImg != null) this.BinaryValue = bImg;
            }
            else if (this._dataTypes == TorlevikPictureBoxDataTypes.String)
            {
                this._fullPathDir = GetPictureDirectory();
                // The save dialog starts in the picture directory. An empty answer cancels before
                // the camera is used.
                string sFile = Dialogs.PutFile
                (
                    _Divers.Iif_langue(Globals.Langue, "Image files (*.jpg,*.gif,*.png)", "Image files (*.jpg,*.gif,*.png)", "Image files (*.jpg,*.gif,*.png)") + "|*.jpg;*.gif;*.png".Replace("|*", _Divers.Iif_langue(Globals.Langue, "|*", "|*", "|*")),
                    _Divers.Iif_langue(Globals.Langue, "Properties...", "Propriétés...", "Propriétés...") + @" (PNG, BMP, JPG)", this._fullPathDir, "",
                    Globals.Langue, Globals.VersionNumber, "");

                if (String.IsNullOrEmpty(sFile)) return;

                // Normalises the extension to lower case without its dot, so SCAN.JPG gives jpg.
                string Ext = Api.JustExt(sFile).ToLower();
                if (Ext.StartsWith(".")) Ext = Ext.Substring(1);

                RennoRio.Twain.FormatEnum tfe;
                // Known extensions choose the capture format. Anything else is saved as PNG with
                // png appended: scan becomes scan.png, scan. becomes scan.png, and scan.gif
                // becomes scan.gif.png.
                if (Ext == "bmp") tfe = RennoRio.Twain.FormatEnum.Bmp;
                else if (Ext == "jpg" || Ext == "jpeg") tfe = RennoRio.Twain.FormatEnum.Jpg;
                else if (Ext == "tif" || Ext == "tiff") tfe = RennoRio.Twain.FormatEnum.Tiff;
                else if (Ext == "png") tfe = RennoRio.Twain.FormatEnum.Png;
                else
                {
                    // Ajoute un .png au nom sinon
                    if (!sFile.EndsWith("."))
                        sFile = sFile + ".png";
                    else
                        sFile += "png";
                    tfe = RennoRio.Twain.FormatEnum.Png;
                }

                if (twain.AcquireFromCamToFile(N, sFile, tfe))
                {
                    // Clears first when a path is already set, because the Value setter ignores an
                    // unchanged path and would keep showing the old image after the same file is
                    // overwritten.
                    if (!String.IsNullOrEmpty(this._PropValue))
                    {
                        this.Value = "";
                    }
                    this.Value = sFile;
                }
            }
        }
        #endregion
        #region Drag and drop
        private void OnContextMenuPopup(object sender, EventArgs e)
        {
            // String mode: erase, open, show path and copy need a stored path, open only for disk
            // paths, and paste is hidden because it always stores bytes.
            if (this._dataTypes == TorlevikPictureBoxDataTypes.String)
            {
                this.ContextMenu.MenuItems[0].Enabled = !_ReadOnly;
                this.ContextMenu.MenuItems[1].Enabled = !_ReadOnly && this._PropValue != "";
                this.ContextMenu.MenuItems[2].Enabled = this._PropValue != "" && !Api.IsPathForSqlFileView(this._PropValue);
                this.ContextMenu.MenuItems[4].Enabled = this._PropValue != "";
                this.ContextMenu.MenuItems[6].Enabled = this._PropValue != "";
                this.ContextMenu.MenuItems[7].Visible = false;
            }
            else
            {
                // Binary and None modes: erase and copy need a displayed image, and the path-based
                // entries are hidden.
                this.ContextMenu.MenuItems[0].Enabled = !_ReadOnly;
                this.ContextMenu.MenuItems[1].Enabled = !_ReadOnly && this.Image != null;
                this.ContextMenu.MenuItems[2].Visible = false;
                this.ContextMenu.MenuItems[3].Visible = false;
                this.ContextMenu.MenuItems[6].Enabled = this.Image != null;
                this.ContextMenu.MenuItems[4].Visible = false;
                // Paste is enabled only when the control is not read-only and the clipboard holds
                // a non-null bitmap.
                this.ContextMenu.MenuItems[7].Enabled = !_ReadOnly
                    && System.Windows.Forms.Clipboard.GetDataObject().GetDataPresent("System.Drawing.Bitmap")
                    && System.Windows.Forms.Clipboard.GetDataObject().GetData("System.Drawing.Bitmap") != null;
            }


            // Capture is allowed only when the control is not read-only.
            this.ContextMenu.MenuItems[9].Enabled = !_ReadOnly;
        }

        /// <summary>
        /// Shows the copy cursor only for drops that DroppedFileName would accept, so the user sees
        /// a refusal before releasing.
        /// </summary>
        protected override void OnDragEnter(DragEventArgs drgevent)
        {
            string fileName;
            if (DroppedFileName(out fileName, drgevent))
            {
                // Indication de la zone valide de DragDrop
                drgevent.Effect = DragDropEffects.Copy;
            }
            else
            {
                // Indication que l'action provoquera un Drop non valide
                drgevent.Effect = DragDropEffects.None;
            }
            base.OnDragEnter(drgevent);
        }

        protected override void OnDragDrop(DragEventArgs drgevent)
        {
            // The base handler runs first so DragDrop subscribers see the drop before the picture
            // changes.
            base.OnDragDrop(drgevent);
            string fileName;
            if (DroppedFileName(out fileName, drgevent))
            {
                // In String mode a dropped disk file is copied into the picture directory under
                // its own name, and that copy is what SetPicture stores. For example,
                // E:\photos\cat.png is copied to the directory as cat.png and stored as cat.png
                // once Value strips the prefix.
                if (this._dataTypes == TorlevikPictureBoxDataTypes.String)
                {
                    if (!Api.IsPathForSqlFileView(fileName))
                    {
                        string destination = Api.AddBS(GetPictureDirectory()) + Api.JustFName(fileName);
                        // An existing file of that name is never overwritten; the user is shown
                        // its path and the drop is ignored.
                        if (File.Exists(destination))
                        {
                            Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "File named : ", "Fichier : ", "Fichier : ") + destination + ".");
                            return;
                        }
                        try { File.Copy(fileName, destination); }
                        catch (Exception ex) { Dialogs.Stop(ex.Message); return; }

                        this.SetPicture(destination);
                        return;
                    }
                }
                // Database paths in any mode, and all drops in Binary or None mode, pass the
                // dropped path straight to SetPicture.
                this.SetPicture(fileName);
            }
        }

        /// <summary>
        /// Accepts a drop only when copying is allowed. It returns the path through filename, even
        /// when the drop is rejected.
        /// </summary>
        protected bool DroppedFileName(out string filename, DragEventArgs e)
        {
            bool retour = false;
            filename = string.Empty;
            if ((e.AllowedEffect & DragDropEffects.Copy) == DragDropEffects.Copy)
            {
                // With non-Disk storage, a database file node decides the result on its own. A
                // folder, an empty FilePath2 or a non-image extension is rejected, and the
                // explorer check below is skipped.
                if (this._storage != BindableTextBoxFile.StorageEnum.Disk)
                {
                    SqlFileView.SqlFileNode s = e.Data.GetData("MercatorApi.Api+SqlFileNode") as SqlFileView.SqlFileNode;
                    if (s != null && !s.IsFolder)
                    {
                        string ext = Api.JustExt(s.DisplayName).ToLower();
                        filename = s.FilePath2 + s.DisplayName;
                        if (!string.IsNullOrEmpty(s.FilePath2))
                        {
                            return ext == ".jpeg" || ext == ".bmp" || ext == ".png" || ext == ".jpg" || ext == ".png" || ext == ".gif";
                        }
                        return false;
                    }
                }

                // Draggin from file explorer
                string[] files = e.Data.GetData(System.Windows.Forms.DataFormats.FileDrop) as string[];
                if (files != null)
                {
                    // Exactly one dropped file is accepted; several files at once are rejected.
                    if (files.Length == 1)
                    {
                        if (files[0] is string)
                        {
                            filename = files[0];
                            // FileInfo.FullName turns the dropped name into a full path before the
                            // extension test.
                            filename = new System.IO.FileInfo(filename).FullName;
                            string ext = Api.JustExt(filename).ToLower();
                            // The extension is compared lower-cased with its dot, so PHOTO.JPG
                            // passes while .tif and .tiff are refused.
                            if (ext == ".jpeg" || ext == ".bmp" || ext == ".png" || ext == ".jpg" || ext == ".png" || ext == ".gif")
                            {
                                retour = true;
                            }
                        }
                    }
                }
            }

            return retour;
        }

        #endregion

        #region IEditableObject Members


        /// <summary>
        /// Snapshots both values; repeated BeginEdit calls are ignored until EndEdit or CancelEdit.
        /// Reading the getters here can move a None mode to String.
        /// </summary>
        void System.ComponentModel.IEditableObject.BeginEdit()
        {
            if (!this.inEdit)
            {
                this.backupData = this.Value;
                this.backupBinaryData = this.BinaryValue;
                this.inEdit = true;
            }
        }

        /// <summary>
        /// Restores both snapshots through the setters, so their change events and binding edits
        /// run again. Restoring a Value equal to the current one does nothing because of the
        /// setter's early return.
        /// </summary>
        void System.ComponentModel.IEditableObject.CancelEdit()
        {
            if (this.inEdit)
            {
                this.Value = this.backupData;
                this.BinaryValue = this.backupBinaryData;
                this.inEdit = false;
            }
        }

        /// <summary>
        /// Commits by discarding the snapshots; the current values stay as they are.
        /// </summary>
        void System.ComponentModel.IEditableObject.EndEdit()
        {
            if (this.inEdit)
            {
                this.backupData = "";
                this.backupBinaryData = null;
                this.inEdit = false;
            }
        }

        /// <summary>
        /// backupData and backupBinaryData hold the values from BeginEdit, and inEdit guards
        /// against nested edits.
        /// </summary>
        private string backupData;
        private object backupBinaryData;
        private bool inEdit;

        #endregion

        /// <summary>
        /// Releases the designer component container before the base PictureBox cleanup.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
        #endregion
        }
}
#pragma warning restore 1591
// Fin du 'MercatorPictureBox.cs'
