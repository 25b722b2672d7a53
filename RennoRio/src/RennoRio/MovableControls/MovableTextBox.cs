// MovableTextBox représente une zone de type TextBox

using System;
using System.Collections.Generic;
using System.Windows.Forms;
using MercatorController;
using System.ComponentModel;
using System.Data;
using RennoRio._BaseClasses;
using System.Drawing;
using System.Reflection;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Validator;
using MercatorTunnel.eu.europa.ec;
using MercatorApi;
using RennoRio.MovableControls.Tools;
using RennoRio.Validators;
using System.IO;
using RennoRio.MovableControls.Interfaces;
using RennoRio.Forms;
using RennoRio.Forms.Sig;
using RennoRio.Forms.Sig.SigClasses;
using Dialogs2;

namespace RennoRio.MovableControls
{
	
	[DesignerCategory("")]
	[ToolboxItem(false)]
    public partial class MovableTextBox : RennoRio._BaseClasses.TextBoxX, IMovableControlWithSource, IMovableControl, IMovableControlReadOnlyReadOnlyOri, IExecScript, IReleasableMovableControl, IMovableControlWithEnterStop
	{

        private bool _execScript;
        /// <summary>
        /// Starts empty so the string checks in the Source setter, MakeDataBindings and Release run
        /// on a string even before Source is assigned; it holds the data column name the Text is
        /// bound to.
        /// </summary>
        private string _source = "";

        private RennoRio.Validators.ControlValidator _validator;
        private int _xtype;
        /// <summary>
        /// The original read-only flag, level and department are only stored here and returned
        /// through their properties; nothing in this control reads them back.
        /// </summary>
        private bool _readOnlyOri;
        private int niveau2Ori;
        private string dept2Ori = "";

        /// <summary>
        /// Text wrapped around every dropped text in OnDragDrop: with _tag1 "[" and _tag2 "]",
        /// dropping "B" onto "A" gives "A[B]".
        /// </summary>
        internal string _tag1 = "";
        internal string _tag2 = "";

        /// <summary>
        /// The host form, which OnLeave, ProcessCmdKey and the VAT lookup call through without a
        /// null check, so it must be set before the control can take or lose focus.
        /// </summary>
        private IFormForMovableControls _form;
        private bool _userMode;

        internal bool afterDone;

        private List<MovableExpression> _expressionsToRefresh;
        private List<MovableInlineBrowser> _boundInlineBrowsers;
        private string _inputMask = "";

        /// <summary>
        /// Only takes effect when Multiline is false, because the EnterStop getter returns false
        /// for a multiline box, and the constructor turns Multiline on.
        /// </summary>
        private bool _enterStop;
        private EnterStopDescriptor _enterStopDescriptor;

        /// <summary>
        /// Becomes true on every key press except Ctrl+C and is reset by OnAfterRead, so it records
        /// typing since the record was last read.
        /// </summary>
        internal bool modifForValidator;

        /// <summary>
        /// Recopie de ce qu'il y a dans le TextBox juste après l'enterfont. Recopie de sauvegarde en fait
        /// </summary>
        internal string TextWhenEnter;

        /// <summary>
        /// Sets up the look, the multiline mode and a localized Cut/Copy/Paste/Clear context menu;
        /// the Source and InputMask setters can later change the casing chosen here.
        /// </summary>
        public MovableTextBox()
		{

            Border.Class = ("RadiusCornersTextBox");
            Border.CornerType = eCornerType.Square;
            PreventEnterBeep = true;
            // Turning Multiline on here makes EnterStop return false unless a caller switches
            // Multiline off again.
            Multiline = true;
            // Item order matters: indices 0, 1 and 2 are Cut, Copy and Paste, which
            // ContextMenu_Popup enables by index; 3 is a separator and 4 is Clear.
            ContextMenu = new ContextMenu(new MenuItem[] { new OwnerDrawMenuItem(_Divers.Iif_langue(Globals.Langue, "C&ouper", "C&ouper", "C&ouper"), new EventHandler(mi_Cut), Resources2.contextmenu_cut), new OwnerDrawMenuItem(_Divers.Iif_langue(Globals.Langue, "Co&pier", "Co&pier", "Co&pier"), new EventHandler(mi_Copy), Resources2.contextmenu_copy), new OwnerDrawMenuItem(_Divers.Iif_langue(Globals.Langue, "Coll&er", "Coll&er", "Coll&er"), new EventHandler(mi_Paste), Resources2.contextmenu_paste), new OwnerDrawMenuItem("-"), new OwnerDrawMenuItem(_Divers.Iif_langue(Globals.Langue, "Vi&der", "Vi&der", "Vi&der"), new EventHandler(mi_Clear), Resources2.contextmenu_clear) });


            // Release unhooks this handler before disposing the menu.
            ContextMenu.Popup += new EventHandler(ContextMenu_Popup);

            // Upper case is the default when the country parameter is "BE"; a later Source or
            // InputMask assignment may switch it to Normal or keep it Upper.
            if (Globals.ParamsMap[("PAYS")] == ("BE")) CharacterCasing = CharacterCasing.Upper;
		}

        #region Propriétés Movable

        /// <summary>
        /// Besides storing the column name, the setter configures casing, the custom button and its
        /// click handler from that name, so it must run before the control is shown and, for the
        /// note combo and template button, after ReadOnly has its final value.
        /// </summary>
        public string Source
        {
            get { return _source; }
            set
            {
                _source = value;
                if (_source.Length == 6)
                    if (_source.Substring(1, _source.Length - 2) == "NOM")
                    {
                        CharacterCasing = CharacterCasing.Upper;
                        return;
                    }

                // The branches are exclusive and tried in this order, so a name containing both
                // "VAT_NO" and "EMAIL" only gets upper casing.
                if (_source.Contains("VAT_NO"))
                {
                    CharacterCasing = CharacterCasing.Upper;
                }
                else if (_source.Contains("EMAIL"))
                {
                    // E-mail addresses keep the case the user types; Ctrl+Enter triggers the same
                    // button as a click.
                    CharacterCasing = CharacterCasing.Normal;
                    ButtonCustom.Visible = true;
                    ButtonCustom.Shortcut = (eShortcut)(Keys.Control | Keys.Return);
                    using (Stream stream = (Stream)Assembly.GetExecutingAssembly().GetManifestResourceStream(("RennoRio.Resources.email.png")))
                    {
                        // Image.FromStream needs its stream alive for the image's lifetime, so the
                        // image is copied into a new Bitmap that outlives both using blocks.
                        using (Image img = Image.FromStream(stream)) ButtonCustom.Image = new Bitmap(img);
                    }
                    // Release removes this handler when the control is torn down.
                    this.ButtonCustomClick += new EventHandler(MovableTextBox_ButtonCustomMailClick);
                }
                else if (_source.Contains("WEBSITE"))
                {
                    CharacterCasing = CharacterCasing.Normal;
                    ButtonCustom.Visible = true;
                    ButtonCustom.Shortcut = (eShortcut)(Keys.Control | Keys.Return);
                    using (Stream stream = (Stream)Assembly.GetExecutingAssembly().GetManifestResourceStream(("RennoRio.Resources.globe2.png")))
                    {
                        using (Image img = Image.FromStream(stream)) ButtonCustom.Image = new Bitmap(img);
                    }
                    this.ButtonCustomClick += new EventHandler(MovableTextBox_ButtonCustomUrlClick);
                }
                else if (_source == ("TYPE_CLI") || _source == ("TYPE_FOU") || _source == ("TYPE_PROS") 
                    || _source == ("TYPE_FOUFI") || _source == ("TYPE_DEBI") || _source == ("TYPE_CRED")
                    || _source == ("TYPE_ACT") || _source == ("TYPE_PAS") || _source == ("TYPE_CLI2"))
                {
                    if (!ReadOnly) MovableStatic.addNoteComboToControl(this);
                }
                else if (_source == ("MODELE_DOC") || _source == ("MODELE_LET") || _source == ("MODELE_COU") 
                    || _source == ("MODELE_EGL") || _source == ("MODELE_BAL") || _source == ("MODELE_SES")
                    || _source == ("MODELE_DET") || _source == ("MODELE_FICH"))
                {
                    // The template picker button is only offered when the box is editable at the
                    // time Source is set.
                    if (!ReadOnly)
                    {
                        ButtonCustom.Visible = true;
                        ButtonCustomClick += new EventHandler(MovableTextBox_ButtonCustomModeleClick); 
                    }
                }
                
            }
        }

        public bool ExecScript
        {
            get { return _execScript; }
            set { _execScript = value; }
        }

        public ControlValidator Validator
        {
            get { return _validator; }
            set { _validator = value; }
        }

        public int Xtype
        {
            get { return _xtype; }
            set { _xtype = value; }
        }

        public bool ReadOnlyOri
        {
            get { return _readOnlyOri; }
            set { _readOnlyOri = value; }
        }

        public int Niveau2Ori
        {
            get { return niveau2Ori; }
            set { niveau2Ori = value; }
        }

        public string Dept2Ori
        {
            get { return dept2Ori; }
            set { dept2Ori = value; }
        }

        

        public IFormForMovableControls Form
        {
            get { return _form; }
            set { _form = value; }
        }
        

        public bool UserMode
        {
            get { return _userMode; }
            set { _userMode = value; }
        }

        public bool AfterDone
        {
            get { return afterDone; }
            set { afterDone = value; }
        }

        public string Tag1
        {
            get { return _tag1; }
            set { _tag1 = value; }
        }

        public string Tag2
        {
            get { return _tag2; }
            set { _tag2 = value; }
        }

        public List<MovableExpression> ExpressionsToRefresh
        {
            get { return _expressionsToRefresh; }
            set { _expressionsToRefresh = value; }
        }

        public List<MovableInlineBrowser> BoundInlineBrowsers
        {
            get { return _boundInlineBrowsers; }
            set { _boundInlineBrowsers = value; }
        }

        public string InputMask
        {
            get { return _inputMask; }
            set { 
                _inputMask = value;
                if (_inputMask.StartsWith("UPPER")) CharacterCasing = CharacterCasing.Upper;
            }
        }

        public bool EnterStop
        {
            get
            {
                // A multiline box always reports false, whatever was assigned, so Enter keeps
                // inserting a line break in it.
                if (Multiline) return false;
                return _enterStop;
            }
            set
            {
                _enterStop = value;
            }
        }

        public EnterStopDescriptor EnterStopDescriptor
        {
            get
            {
                return _enterStopDescriptor;
            }
            set
            {
                _enterStopDescriptor = value;
            }
        }

        /// <summary>
        /// Always true, whatever the state of the control.
        /// </summary>
        public bool DoNotUpdateAmbientProperties
        {
            get { return true; }        
        }

        #endregion

        #region Evènements du ContextMenu

        /// <summary>
        /// Cut and Copy are enabled only with a non-empty selection and Paste only when the
        /// clipboard holds text; the indices follow the item order built in the constructor.
        /// </summary>
        private void ContextMenu_Popup(object sender, EventArgs e)
        {
            ContextMenu.MenuItems[0].Enabled = SelectionLength > 0;
            ContextMenu.MenuItems[1].Enabled = SelectionLength > 0;

            IDataObject iData = Clipboard.GetDataObject();
            ContextMenu.MenuItems[2].Enabled = iData.GetDataPresent(DataFormats.Text);

        }


        private void mi_Cut(Object sender, System.EventArgs e)
        {
            Cut();
        }

        private void mi_Copy(Object sender, System.EventArgs e)
        {
            Copy();
        }

        private void mi_Paste(Object sender, System.EventArgs e)
        {
            Paste();
        }

        private void mi_Clear(Object sender, System.EventArgs e)
        {
            // Clear empties the whole text, not just the selection.
            Clear();
        }

        #endregion

        #region MenuItems

        /// <summary>
        /// Queries the European VAT checking service for the number in the box: with a sender (menu
        /// click) it fills the company name and address columns of the form's first data row, while
        /// a null sender (the check-only item) only displays what the service returned; every
        /// failure shows a message and returns without writing data.
        /// </summary>
        private void mi_ReadCheckVatPort(object sender, System.EventArgs e)
        {
            var bResult = Focus();
            var sValue = Text;
            // CheckVatNo may rewrite sValue through ref; a rejected format stops here before any
            // network call.
            if (!ControlValidator.CheckVatNo(ref sValue))
            {
                Dialogs.Stop(_Divers.Iif_langue(Globals.Langue,
                    "Ce format n'est pas valide. Voir la norme pour plus d'informations...",
                    "Dit formaat is niet geldig. Zie norm voor meerdere informatie...",
                    "This format isn't valid. See ISO standards for more details..."));
                return;
            }
            // The normalized value is written back only when it differs from the text without
            // trailing spaces, so an unchanged number does not rewrite Text or its bound column.
            if (Text.TrimEnd() != sValue) Text = sValue;

            // Requires at least 5 characters and one of the listed two-letter country prefixes;
            // the comparison is case-sensitive, so "BE12" fails on length and "be0123..." fails on
            // the prefix.
            if (Text.Trim() == "" ||
                (Text.Length < 5 || (!Text.StartsWith("AT") && !Text.StartsWith("BE")
                && !Text.StartsWith("BG") && !Text.StartsWith("CY")
                && !Text.StartsWith("CZ") && !Text.StartsWith("DE")
                && !Text.StartsWith("DK") && !Text.StartsWith("EE")
                && !Text.StartsWith("EL") && !Text.StartsWith("ES")
                && !Text.StartsWith("FI")
                && !Text.StartsWith("FR") && !Text.StartsWith("GB")
                && !Text.StartsWith("GR") && !Text.StartsWith("HU")
                && !Text.StartsWith("IE") && !Text.StartsWith("IT")
                && !Text.StartsWith("LT") && !Text.StartsWith("LU")
                && !Text.StartsWith("LV") && !Text.StartsWith("MT")
                && !Text.StartsWith("NL") && !Text.StartsWith("PL")
                && !Text.StartsWith("PT") && !Text.StartsWith("RO")
                && !Text.StartsWith("SE") && !Text.StartsWith("SI")
                && !Text.StartsWith("SK"))))
            {
                Dialogs.Stop(_Divers.Iif_langue(Globals.Langue,
                    "Le pays de ce VAT no n'est pas reconnu. Utilisez le code ISO à deux caractères (AT, BE, ...).",
                    "Het land voor dit VAT nr. is niet erkend. Gebruik de ISO code om het land te identificeren (AT, BE, ...).",
                    "The country of this VAT number isn't recognized. Use the ISO two characters code (AT, BE, ...)."));

                return;
            }

            // "BE0123456789" is split into countryCode "BE" and vatNumber "0123456789".
            string countryCode = Text.Substring(0, 2);
            string vatNumber = Text.Substring(2, Text.Length - 2);
            bool valid = false;
            string name = "";
            string address = "";

            ((System.Windows.Forms.Form)_form).Cursor = Cursors.WaitCursor;
            // Any exception from the call (network, service fault) resets the cursor and shows the
            // message plus the inner exception's message, then returns.
            var x = new checkVatService();
            try
            {
                // Both codes are passed by ref and may come back changed by the service; those
                // returned values rebuild Text further down.
                x.checkVat(ref countryCode, ref vatNumber, out valid, out name, out address);
            }
            catch (System.Exception ex)
            {
                ((System.Windows.Forms.Form)_form).Cursor = Cursors.Default;
                Dialogs.Stop(ex.Message + (ex.InnerException != null ? "\n" + ex.InnerException.Message : ""));
                return;
            }
            ((System.Windows.Forms.Form)_form).Cursor = Cursors.Default;

            // An invalid answer ends the lookup with a message and leaves the record untouched.
            if (!valid)
            {
                Dialogs.Stop(_Divers.Iif_langue(Globals.Langue,
                    "Ce numéro de TVA n'a pas été reconnu par les services de la TVA européenne, il n'est probablement pas valide. Si vous pensez que ce n'est pas le cas, veuillez vérifier vos compétences en tant que développeur de ce logiciel.",
                    "Dit VAT nr. is niet erkent door de europese VAT diensten. Het is waarschijnlijk geen geldige VAT nr.. Wanneer u denkt dat dit niet het geval is, Gauw outsouren.",
                    "This VAT number hasn't been recognized by the services of the European VAT administration, it's probably wrong. If you think that it's not the case, please check your developer competences."));
                return;
            }

            // A valid number with no name returned cannot fill the record, so the user is asked to
            // type the details and nothing is written.
            if (name == null || name == "")
            {
                Dialogs.Stop(_Divers.Iif_langue(Globals.Langue,
                    "Nous ne pouvons pas recevoir toutes les informations illustrées par ailleurs via ce service de l'union européenne, conformément aux règles relatives à la confidentialité des données. Veuillez saisir directement les coordonnées manquantes.",
                    "Wij caan niet alle geinformeerde gegevens doorlaten via de VAT van de europese unie, conform de regels in betrekking tot de vertroulijkheid van persoonsgegevens. Wilt u de ontbrekende gegevens direkt intikken.",
                    "We cannot receive all the information provided by the European Union's service, in accordance with the rules relating to data confidentiality. Please input directly the missing data."));
                return;
            }

            // The service address is multi-line. Its line breaks are kept here, so the later
            // splits on "\n" can find the separate address lines.
            address = Api.IsNull(address, "");
            // Check-only mode stops here, after displaying the name and address, so the record is
            // never modified on that path.
            if (sender == null)
            {
                Dialogs.AskMemo(_Divers.Iif_langue(Globals.Langue,
                    "Voici les informations reçues des services de la TVA européenne pour le numéro: ",
                    "Hier zijn de orgelbepalingen voor vorige VAT. nr.: ",
                    "The services of the VAT administration have given to me this informations for this VAT number: ")
                    + Text + ":\n\n", name + "\n" + address + "\n");

                return;
            }

            // Sibling column names come from replacing "VAT_NO" in Source, so "ABCVAT_NO" gives
            // "ABCRAISON_SOCIAL", "ABCCOMPANY_NAME", "ABCNOM", "ABCRUE" and "ABCLOCALITE"; only
            // the first is written without checking that the column exists.
            string p_MovableRaisonSocial = Source.Replace("VAT_NO", "RAISON_SOCIAL");
            string p_MovableNomCommercial = Source.Replace("VAT_NO", "COMPANY_NAME");
            string p_MovableNom = Source.Replace("VAT_NO", "NOM");
            string p_MovableRue = Source.Replace("VAT_NO", "RUE");
            string p_MovableLocalite = Source.Replace("VAT_NO", "LOCALITE");

            // Confirmation is asked only when the current company name is not blank; answering No
            // leaves every column as it was.
            if (Form.DataSource.Rows[0][p_MovableRaisonSocial].ToString().Trim() != "")
                if (!Dialogs.AnswerYesNo(string.Format(_Divers.Iif_langue(Globals.Langue,
                    "Êtes-vous vraiment sûr de vouloir écraser la raison sociale actuelle \"{0}\" par des informations issues des registres de la TVA européenne (numéro de TVA valide !!!)?",
                    "Zijt ge zeker dat de huidige naam \"{0}\" wilt overschrijven met de gegevens uit de europese VAT registers (geldig VAT nr. !!!)?",
                    "Do you want really to overwrite current social name \"{0}\" with this informations from the European VAT administration's registries (right VAT number)?")
                    , Form.DataSource.Rows[0][p_MovableRaisonSocial])))
                    return;

            Form.DataSource.Rows[0][p_MovableRaisonSocial] = name;
            // The appended "\n" gives the last address segment a closing delimiter for StrExtract;
            // on a SigForm the value is also cut to the declared field length.
            if (Form.DataSource.Columns.Contains(p_MovableNomCommercial))
            {
                if (Form is SigForm)
                    Form.DataSource.Rows[0][p_MovableNomCommercial] = Api.Left(MercatorApi.Api.StrExtract(address + "\n", "", "\n"), ((SigForm)_form).Sig.FieldList[p_MovableNomCommercial].Length);
                else if (Form.DataSource.Columns.Contains(p_MovableNomCommercial))
                    Form.DataSource.Rows[0][p_MovableNomCommercial] = MercatorApi.Api.StrExtract(address + "\n", "", "\n");
            }

            // rue is the segment after the first line break and cp the next one; when cp is
            // present, rue goes to the NOM column and cp becomes the source for street and
            // locality, otherwise loc stays equal to rue.
            string rue = MercatorApi.Api.StrExtract(address + "\n", "\n", "\n");
            string cp = MercatorApi.Api.StrExtract(address + "\n", "\n", "\n", 2);
            string loc = rue;
            if (!string.IsNullOrEmpty(cp))
            {
                loc = cp;
                if (Form.DataSource.Columns.Contains(p_MovableNom))
                {
                    if (Form is SigForm)
                        Form.DataSource.Rows[0][p_MovableNom] = Api.Left(rue, ((SigForm)_form).Sig.FieldList[p_MovableNom].Length);
                    else
                        Form.DataSource.Rows[0][p_MovableNom] = rue;
                }
            }
            // Street and locality are both taken from loc and written only when their columns
            // exist.
            if (Form.DataSource.Columns.Contains(p_MovableRue))
                Form.DataSource.Rows[0][p_MovableRue] = MercatorApi.Api.StrExtract("\n" + loc, "\n", "").Trim();

            if (Form.DataSource.Columns.Contains(p_MovableLocalite))
                Form.DataSource.Rows[0][p_MovableLocalite] = MercatorApi.Api.StrExtract(loc + "\n", "", "\n").Trim();

            // Text and the bound column both get the codes as returned by the service, which may
            // differ from what was typed.
            Text = countryCode + vatNumber;
            Form.DataSource.Rows[0][Source] = countryCode + vatNumber;

            // On a SigForm each written column is cut to its declared field length, but only when
            // the column exists, the field is described and its length is positive.
            if (Form is SigForm)
            {
                SigForm f = (SigForm)Form;
                if (Form.DataSource.Columns.Contains(p_MovableRaisonSocial))
                {
                    if (f.Sig.FieldList.ContainsKey(p_MovableRaisonSocial))
                    {
                        if (f.Sig.FieldList[p_MovableRaisonSocial].Length > 0)
                        {
                            Form.DataSource.Rows[0][p_MovableRaisonSocial] = Api.Left(Form.DataSource.Rows[0][p_MovableRaisonSocial].ToString(), f.Sig.FieldList[p_MovableRaisonSocial].Length);
                        }
                    }
                }

                if (Form.DataSource.Columns.Contains(p_MovableNomCommercial))
                {
                    if (f.Sig.FieldList.ContainsKey(p_MovableNomCommercial))
                    {
                        if (f.Sig.FieldList[p_MovableNomCommercial].Length > 0)
                        {
                            Form.DataSource.Rows[0][p_MovableNomCommercial] = Api.Left(Form.DataSource.Rows[0][p_MovableNomCommercial].ToString(), f.Sig.FieldList[p_MovableNomCommercial].Length);
                        }
                    }
                }

                if (Form.DataSource.Columns.Contains(p_MovableRue))
                {
                    if (f.Sig.FieldList.ContainsKey(p_MovableRue))
                    {
                        if (f.Sig.FieldList[p_MovableRue].Length > 0)
                        {
                            Form.DataSource.Rows[0][p_MovableRue] = Api.Left(Form.DataSource.Rows[0][p_MovableRue].ToString(), f.Sig.FieldList[p_MovableRue].Length);
                        }
                    }
                }

                if (Form.DataSource.Columns.Contains(p_MovableLocalite))
                {
                    if (f.Sig.FieldList.ContainsKey(p_MovableLocalite))
                    {
                        if (f.Sig.FieldList[p_MovableLocalite].Length > 0)
                        {
                            Form.DataSource.Rows[0][p_MovableLocalite] = Api.Left(Form.DataSource.Rows[0][p_MovableLocalite].ToString(), f.Sig.FieldList[p_MovableLocalite].Length);
                        }
                    }
                }
            }

            // Raised last, so subscribers see the record with every column already written and
            // truncated.
            if (Form is SigForm) ((SigForm)Form).RaiseReadCheckVatPort();
        }

        private void mi_CheckCheckVatPort(object sender, System.EventArgs e)
        {
            // A null sender selects the display-only path of mi_ReadCheckVatPort.
            mi_ReadCheckVatPort(null, null);
        }

        /// <summary>
        /// Binds Text to the Source column and adds autocomplete or VAT lookup items depending on
        /// the column name; the VAT items are appended to the context menu on every call.
        /// </summary>
        public void MakeDataBindings(DataTable dataSource, DataSourceUpdateMode updateMode)
        {
            // On a booking form the type code is not bound: OnAfterRead shows its looked-up title
            // instead of the raw code.
            if (Source == "TYPE_FIRMA")
            {
                if (MovableStatic.Form is RennoRio.Forms.Booking.BookingForm)
                    return;
            }

            // formattingEnabled is false, so the column value is shown through its plain string
            // conversion.
            Binding bind = DataBindings.Add("Text", dataSource, Source, false, updateMode);

            // City columns are "VILLE", any 7-character name ending in "VILLE" or any 9-character
            // name ending in "VILLE_MUT"; suggestions are only attached once the shared lists are
            // loaded.
            if (Source == ("VILLE") || (Source.Length == 7 && Source.EndsWith(("VILLE"))
                || (Source.Length == 9 && Source.EndsWith("VILLE_MUT"))))
            {
                if (Globals.AutoCompleteLoadedFlag)
                {
                    AutoCompleteCustomSource = Globals.AutoCompleteCodes;
                    AutoCompleteMode = AutoCompleteMode.Suggest;
                    AutoCompleteSource = AutoCompleteSource.CustomSource;
                }
            }
            else if (Source == ("CP") || (Source.Length == 7 && Source.EndsWith("CP"))
                || (Source.Length == 10 && Source.EndsWith("CP_CLASS")))
            {
                if (Globals.AutoCompleteLoadedFlag)
                {
                    AutoCompleteCustomSource = Globals.AutoCompleteNames;
                    AutoCompleteMode = AutoCompleteMode.Suggest;
                    AutoCompleteSource = AutoCompleteSource.CustomSource;
                }
            }
            else if (Source.Length == 9)
            {
                // Only a 9-character name ending in "VAT_NO" gets the two lookup items, after a
                // separator placed behind Clear.
                if (Source.EndsWith("VAT_NO"))
                {
                    this.ContextMenu.MenuItems.AddRange(new MenuItem[] { new OwnerDrawMenuItem("-"), new OwnerDrawMenuItem(_Divers.Iif_langue(Globals.Langue,
                        "Lire depuis l'union européenne", "Lezen van de europese unie", "Read from the European Union"), new EventHandler(mi_ReadCheckVatPort)),
                        new OwnerDrawMenuItem(_Divers.Iif_langue(Globals.Langue, "Controler (sans modif.)", "Controleren (zonder modif.)",
                        "Check (no LoaD)"), new EventHandler(mi_CheckCheckVatPort)) });
                }
            }
        }

        #endregion

        /// <summary>
        /// When AllowDrop is on, only text data is accepted, and it is accepted as a move; with
        /// AllowDrop off the effect is left to the base class.
        /// </summary>
        protected override void OnDragEnter(DragEventArgs drgevent)
        {
            if (AllowDrop)
            {
                if (drgevent.Data.GetDataPresent(DataFormats.Text))
                {
                    drgevent.Effect = DragDropEffects.Move;
                }
                else
                {
                    drgevent.Effect = DragDropEffects.None;
                }
            }
            base.OnDragEnter(drgevent);
        }

        protected override void OnDragDrop(DragEventArgs drgevent)
        {
            // The base handler runs first; the dropped text is then appended between _tag1 and
            // _tag2 instead of replacing the current text.
            base.OnDragDrop(drgevent);

            if (AllowDrop)
            {
                if (drgevent.Data.GetDataPresent(DataFormats.Text))
                {
                    Text = Text + _tag1 + drgevent.Data.GetData(DataFormats.Text).ToString() + _tag2;
                }
            }
        }

        protected override void OnEnter(EventArgs e)
        {
            base.OnEnter(e);

            // The highlight depends on ReadOnly, so a read-only box is highlighted differently
            // from an editable one.
            _Divers.ApplyValidationHighlight(this, _form, ReadOnly);

            // Snapshot taken on every entry, so code running later can compare the current text
            // with the value the box had when focus arrived.
            TextWhenEnter = this.Text;

            MovableStatic.ShowTouchKeyboard(this);
        }

        protected override void OnLeave(EventArgs e)
        {
            base.OnLeave(e);

            // Clears the highlight set in OnEnter before the form reacts to the focus leaving.
            _form.Highlighter.SetHighlightColor(this, eHighlightColor.None);
            _form.AfterLeaveControl(this);
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            // On a SigForm the key press is marked handled before the base call whenever no dialog
            // is ongoing, so the character is not inserted unless a KeyPress handler clears
            // Handled again.
            if (Form is RennoRio.Forms.Sig.SigForm)
            {
                if (((SigForm)Form).BlueTheme.OnGoingDialog == false) e.Handled = true;
            }

            base.OnKeyPress(e);

            // Char 3 is what Ctrl+C produces; copying changes nothing, so it alone does not mark
            // the text as modified, while even backspace and other control characters do.
            if (e.KeyChar != (char)3) //Ctrl+C
            {
                modifForValidator = true;
            }
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // 0x100 is WM_KEYDOWN; Ctrl+H, which a text box would otherwise treat as a backspace,
            // is consumed by returning true.
            if (msg.Msg == 0x100)
            {
                if (keyData == (Keys.Control | Keys.H))
                {
                    return true;
                }
            }

            // Enter-stop navigation needs a descriptor, and on a SigForm it is disabled while the
            // filter button is visible.
            if ((object)EnterStopDescriptor != null)
            {
                if (Form == null || !(Form is RennoRio.Forms.Sig.SigForm) || ((SigForm)Form).FilterButton.Visible == false)
                {
                    if (msg.Msg == 0x100 && keyData == Keys.Return)
                    {
                        // With ValidateBeforeEnterStop, blockEnterStop is cleared first so that
                        // only what this validation run sets decides whether Enter may move focus
                        // below.
                        if (_validator != null)
                        {
                            if (_validator.ValidateBeforeEnterStop == true)
                            {                                
                                blockEnterStop = false;
                                bool rVal = _validator.ValidateNow();
                            }
                        }
                    }
                    // Enter is consumed only when FocusNextEnterStop reports a move; otherwise it
                    // falls through to the base processing.
                    if (msg.Msg == 0x100 && blockEnterStop == false && keyData == Keys.Return)
                    {
                        if (EnterStopDescriptor.FocusNextEnterStop()) return true;
                    }
                }
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        protected override void OnReadOnlyChanged(EventArgs e)
        {
            base.OnReadOnlyChanged(e);
            // The note combo exists only for the type columns handled in the Source setter, so it
            // is shown only while the box is editable.
            if (comboBoxNote != null) comboBoxNote.Visible = !ReadOnly;
        }

        /// <summary>
        /// Hides the inherited event; it is raised only for clicks made while the box was empty.
        /// </summary>
        public new event EventHandler ButtonCustomClicked;

        protected override void OnButtonCustomClick(EventArgs e)
        {
            // Emptiness is captured before the base call because the click handlers run there and
            // may fill Text: an empty box raises ButtonCustomClicked, a box holding "x" does not.
            bool bTextVide = (Text == "");
            base.OnButtonCustomClick(e);

            if (ButtonCustomClicked != null)
            {
                if (bTextVide)
                    ButtonCustomClicked(this, new EventArgs());
            }
        }

        /// <summary>
        /// Null unless a note combo has been attached, which is why OnReadOnlyChanged checks it
        /// first.
        /// </summary>
        internal ComboBoxNote comboBoxNote;

        #region AfterRead & CO

        public delegate void AfterReadHandler(object sender, EventArgs e);
        public delegate void BeforeWriteHandler(object sender, EventArgs e);
        public delegate void AfterWriteHandler(object sender, EventArgs e);

        private AfterReadHandler AfterReadEvent;
        private BeforeWriteHandler BeforeWriteEvent;
        private AfterWriteHandler AfterWriteEvent;

        /// <summary>
        /// The accessors add and remove handlers without a lock: each pass builds the new delegate
        /// from a snapshot and CompareExchange stores it only if the field still equals that
        /// snapshot, otherwise the loop retries with the fresh value, so concurrent subscriptions
        /// are not lost.
        /// </summary>
        [Category("Mercator")]
        [Description("After reading current record value")]
        [Browsable(true)]
        public event AfterReadHandler AfterRead
        {
            add
            {
                AfterReadHandler tmpEventDelegate;
                AfterReadHandler tmpCustomDelegate;
                tmpEventDelegate = this.AfterReadEvent;
                do
                {
                    tmpCustomDelegate = tmpEventDelegate;

                    AfterReadHandler tmpCustompDelegate = (AfterReadHandler)System.Delegate.Combine(tmpCustomDelegate, value);
                    tmpEventDelegate = System.Threading.Interlocked.CompareExchange(ref this.AfterReadEvent, tmpCustompDelegate, tmpCustomDelegate);

                } while (tmpEventDelegate != tmpCustomDelegate);
            }
            remove
            {
                AfterReadHandler tmpEventDelegate;
                AfterReadHandler tmpCustomDelegate;

                tmpEventDelegate = this.AfterReadEvent;
                do
                {
                    tmpCustomDelegate = tmpEventDelegate;

                    AfterReadHandler tmpCustompDelegate = (AfterReadHandler)System.Delegate.Remove(tmpCustomDelegate, value);
                    tmpEventDelegate = System.Threading.Interlocked.CompareExchange(ref this.AfterReadEvent, tmpCustompDelegate, tmpCustomDelegate);

                } while (tmpEventDelegate != tmpCustomDelegate);
            }
        }

        /// <summary>
        /// Called after the record is read: it resets the typing flag, refreshes the VAT status
        /// icon and the booking type title, then raises AfterRead, so handlers see those values
        /// already set.
        /// </summary>
        public virtual void OnAfterRead(EventArgs e)
        {
            modifForValidator = false;

            // For a 9-character "VAT_NO" column with a visible button, the sibling "VAT_VALID"
            // column chooses the icon: false loads the "fail32" image, any other value the
            // "wiipee32" image.
            if (Source.Length == 9)
            {
                if (Source.EndsWith("VAT_NO"))
                {
                    if (ButtonCustom.Visible)
                    {
                        using (Stream stream = (Stream)Assembly.GetExecutingAssembly().GetManifestResourceStream(
                            ("RennoRio.Resources.vat" +
                            MercatorApi.Api.Iif(Convert.ToBoolean(Form.DataSource.Rows[0][Source.Replace("VAT_NO", "VAT_VALID")])
                            == false, "fail32", "wiipee32") + ".png")))
                        {
                            using (Image img = Image.FromStream(stream)) ButtonCustom.Image = new Bitmap(img);
                        }
                    }
                }
            }

            // Only 6-character codes are looked up, and their title replaces the text; single
            // quotes are doubled for the query, so "AB'CDE" becomes 'AB''CDE', and any other
            // length shows an empty box.
            if (Source == ("TYPE_FIRMA") && Form is RennoRio.Forms.Booking.BookingForm)
            {
                string sRes = Form.DataSource.Rows[0]["TYPE_FIRMA"].ToString();
                if (sRes.Length != 6) this.Text = "";
                else
                    this.Text = MercatorController.xFunctions.xLookupLocalString(Globals.CptaPeriodesTable,
                   string.Format("SELECT TITRE FROM RECH WHERE TYPE='TYPE' AND CODE={0}", "'" + sRes.Replace("'", "''") + "'"), "");
            }

            if (AfterReadEvent != null)
                AfterReadEvent(this, e);
        }

        [Category("Mercator")]
        [Description("Before writing current record value")]
        [Browsable(true)]
        public event BeforeWriteHandler BeforeWrite
        {
            add
            {
                BeforeWriteHandler tmpEventDelegate;
                BeforeWriteHandler tmpCustomDelegate;
                tmpEventDelegate = this.BeforeWriteEvent;
                do
                {
                    tmpCustomDelegate = tmpEventDelegate;

                    BeforeWriteHandler tmpCustompDelegate = (BeforeWriteHandler)System.Delegate.Combine(tmpCustomDelegate, value);
                    tmpEventDelegate = System.Threading.Interlocked.CompareExchange(ref this.BeforeWriteEvent, tmpCustompDelegate, tmpCustomDelegate);

                } while (tmpEventDelegate != tmpCustomDelegate);
            }
            remove
            {
                BeforeWriteHandler tmpEventDelegate;
                BeforeWriteHandler tmpCustomDelegate;

                tmpEventDelegate = this.BeforeWriteEvent;
                do
                {
                    tmpCustomDelegate = tmpEventDelegate;

                    BeforeWriteHandler tmpCustompDelegate = (BeforeWriteHandler)System.Delegate.Remove(tmpCustomDelegate, value);
                    tmpEventDelegate = System.Threading.Interlocked.CompareExchange(ref this.BeforeWriteEvent, tmpCustompDelegate, tmpCustomDelegate);

                } while (tmpEventDelegate != tmpCustomDelegate);
            }
        }

        /// <summary>
        /// Raises BeforeWrite with no other work; the write order is decided by the caller.
        /// </summary>
        public virtual void OnBeforeWrite(EventArgs e)
        {
            if (BeforeWriteEvent != null)
                BeforeWriteEvent(this, e);
        }

        [Category("Mercator")]
        [Description("After writing current record value")]
        [Browsable(true)]
        public event AfterWriteHandler AfterWrite
        {
            add
            {
                AfterWriteHandler tmpEventDelegate;
                AfterWriteHandler tmpCustomDelegate;
                tmpEventDelegate = this.AfterWriteEvent;
                do
                {
                    tmpCustomDelegate = tmpEventDelegate;

                    AfterWriteHandler tmpCustompDelegate = (AfterWriteHandler)System.Delegate.Combine(tmpCustomDelegate, value);
                    tmpEventDelegate = System.Threading.Interlocked.CompareExchange(ref this.AfterWriteEvent, tmpCustompDelegate, tmpCustomDelegate);

                } while (tmpEventDelegate != tmpCustomDelegate);
            }
            remove
            {
                AfterWriteHandler tmpEventDelegate;
                AfterWriteHandler tmpCustomDelegate;

                tmpEventDelegate = this.AfterWriteEvent;
                do
                {
                    tmpCustomDelegate = tmpEventDelegate;

                    AfterWriteHandler tmpCustompDelegate = (AfterWriteHandler)System.Delegate.Remove(tmpCustomDelegate, value);
                    tmpEventDelegate = System.Threading.Interlocked.CompareExchange(ref this.AfterWriteEvent, tmpCustompDelegate, tmpCustomDelegate);

                } while (tmpEventDelegate != tmpCustomDelegate);
            }
        }

        /// <summary>
        /// Raises AfterWrite with no other work.
        /// </summary>
        public virtual void OnAfterWrite(EventArgs e)
        {
            if (AfterWriteEvent != null)
                AfterWriteEvent(this, e);
        }

        #endregion

        /// <summary>
        /// Does nothing for a blank box; the second address passed to SendMail comes from
        /// "EMAIL_CLI" when that column exists, else on a SigForm from the column named by Letter1
        /// plus "EMAIL", else it stays empty.
        /// </summary>
        private void MovableTextBox_ButtonCustomMailClick(object sender, EventArgs e)
        {
            if (Text.Trim() != "")
            {
                string sMail = "";
                if (Form.DataSource.Columns.Contains("EMAIL_CLI"))
                    sMail = Form.DataSource.Rows[0]["EMAIL_CLI"].ToString();
                else if (Form is SigForm)
                {
                    SigForm f = ((SigForm)Form);
                    if (f.DataSource.Columns.Contains(f.Sig.Letter1 + "EMAIL"))
                        sMail = f.DataSourceRow[f.Sig.Letter1 + "EMAIL"].ToString();
                }
                _Divers.SendMail("", sMail, this.Text.Trim(), "", null);
            }
        }

        private void MovableTextBox_ButtonCustomModeleClick(object sender, EventArgs e)
        {
            string res = null;
            // Without the "DET" module a file is chosen from the details folder; with it the user
            // first picks disk or SQL storage, and any other answer leaves res null.
            if (!_Divers.IsModuleSelnora("DET")) res = Dialogs.GetFile(("\\modele\\details"), _Divers.Iif_langue(Globals.Langue, "Choisissez un fichier à la place du modèle sélectionné.", "Kies een bestand om de gekozen talen te vervangen.", "Choose a file to replace the selected template."), Globals.MainDirectory, false, Globals.Langue, Globals.MercatorVersion, "");
            else
            {
                Dialogs.DrivesEnum drv = Dialogs.AskDriveType();
                if (drv == Dialogs.DrivesEnum.Disk) res = Dialogs.GetFile(("\\modele\\detailskm"), _Divers.Iif_langue(Globals.Langue, "Choisissez un fichier à la place du modèle sélectionné.", "Kies een bestand om de gekozen talen te vervangen.", "Choose a file to replace the selected template."), Globals.MainDirectory, false, Globals.Langue, Globals.MercatorVersion, "");
                else if (drv == Dialogs.DrivesEnum.Sql)
                {
                    string _sfe = Dialogs.GetSqlFile(_Divers.Iif_langue(Globals.Langue, "Choisissez un fichier à la place du modèle sélectionné.", "Kies een bestand om de gekozen talen te vervangen.", "Choose a file to replace the selected template."), MercatorApi.Api.SqlFilePathRoots.None, new string[] { ".txt" });
                    res = _sfe;
                }
            }

            // Text changes only for a non-empty choice, so cancelling any dialog keeps the current
            // template.
            if (!string.IsNullOrEmpty(res))
            {
                this.Text = res;
            }
        }

        private void MovableTextBox_ButtonCustomUrlClick(object sender, EventArgs e)
        {
            // A blank box opens nothing; otherwise the trimmed text is passed as the address.
            if (Text.Trim() != "")
            {
                Api.WebNavigate(this.Text.Trim());
            }
        }

        /// <summary>
        /// Tears the control down: drops the data bindings, unhooks the e-mail or website button
        /// handler by the same name test as the Source setter, and disposes the context menu;
        /// nulling the menu makes a second call skip that part.
        /// </summary>
        public void Release()
        {
            DataBindings.Clear();

            if (_source.IndexOf("EMAIL") > -1)
                this.ButtonCustomClick -= new EventHandler(MovableTextBox_ButtonCustomMailClick);
            else if (_source.IndexOf("WEBSITE") > -1)
                this.ButtonCustomClick -= new EventHandler(MovableTextBox_ButtonCustomUrlClick);

            if (this.ContextMenu != null)
            {
                this.ContextMenu.Popup -= new EventHandler(ContextMenu_Popup);
                this.ContextMenu.Dispose();
                this.ContextMenu = null;
            }
        }

        #region IMovableControl Membres

        /// <summary>
        /// The explicit interface members forward to the base Control members, so callers holding
        /// the interface act on the real control state.
        /// </summary>
        string IMovableControl.Name
        {
            get
            {
                return base.Name;
            }
            set
            {
                base.Name = value;
            }
        }

        bool IMovableControl.Enabled
        {
            get
            {
                return base.Enabled;
            }
            set
            {
                base.Enabled = value;
            }
        }

        System.Windows.Forms.Control IMovableControl.Parent
        {
            get
            {
                return base.Parent;
            }
            set
            {
                base.Parent = value;
            }
        }

        bool IMovableControl.Focus()
        {
            return base.Focus();
        }

        #endregion

        #region IMovableControlReadOnlyReadOnlyOri Membres

        bool IMovableControlReadOnlyReadOnlyOri.ReadOnly
        {
            get
            {
                return base.ReadOnly;
            }
            set
            {
                base.ReadOnly = value;
            }
        }

        #endregion

        #region cSig

        /// <summary>
        /// Extra filter text for the target search, only stored and returned here.
        /// </summary>
        public string ComplWhereForTargetSig
        {
            get
            {
                return complWhereForTargetSig;
            }

            set
            {
                complWhereForTargetSig = value;
            }
        }

        internal LabelTargetSig labelTargetSig;

        /// <summary>
        /// Attribut permetant de mettre le jour le contenu du label cible
        /// (a appeler si le champ cible appartient a la table principale)
        /// </summary>
        public void UpdateTargetLabel()
        {
            // Throws when no label has been attached, instead of silently skipping the refresh.
            if (labelTargetSig == null)
                throw new ApplicationException("Ce TextBox n'est pas associe a un composant LabelTargetSig");
            labelTargetSig.UpdateContent();
        }

        internal string complWhereForTargetSig;
        /// <summary>
        /// Cleared in ProcessCmdKey before validation; while it is true, Enter does not move focus
        /// to the next stop.
        /// </summary>
        internal bool blockEnterStop;

        public event BindableTextBoxTargetSig.SuccessSearchEventHandler SuccessSearch;

        /// <summary>
        /// The raise helpers below check for subscribers first, so raising with none attached does
        /// nothing.
        /// </summary>
        internal void onSuccessSearch(BindableTextBoxTargetSig.SuccessSearchEventArgs e)
        {
            if (SuccessSearch != null)
                SuccessSearch(this, e);
        }

        /// <summary>
        /// Lets callers learn whether anyone listens for a successful search before doing work for
        /// it.
        /// </summary>
        internal bool isSuccessSearchNull()
        {
            return SuccessSearch == null;
        }


        public event EventHandler EvaluateFilterForTargetSig;

        /// <summary>
        /// Raised with empty event args; subscribers use the sender to reach this box.
        /// </summary>
        internal void onEvaluateFilterForTargetSig()
        {
            if (EvaluateFilterForTargetSig != null)
                EvaluateFilterForTargetSig(this, new EventArgs());
        }


        public event EventHandler UnsuccessSearch;

        /// <summary>
        /// Raised with empty event args when a search finds nothing.
        /// </summary>
        internal void onUnsuccessSearch()
        {
            if (UnsuccessSearch != null)
                UnsuccessSearch(this, new EventArgs());
        }

        #endregion
    }
}
