/*
 * Shows a fixed dialog that collects a sales or purchase direction, an account filter, a series or
 * reference filter and a date period. On OK it turns them into a SELECT over the invoice header
 * view, and the caller reads that text from WhereClause. The form type passed to the constructor
 * sets the title, the third label and the table that is left-joined. The customizer object is
 * passed to the load and close hooks only when it implements the matching interface. The calls run
 * in this order: constructor, Load, ButtonOk_Click, then FormClosed.
 */
using System;
using System.Windows.Forms;

namespace RennoRio.Forms.Hist.HistDialogs
{
/// <summary>
/// Asks for the direction, account, series or reference, and period, then builds WhereClause from
/// them for the caller.
/// </summary>
public class HistAskSerRef : RennoRio._BaseClasses.BaseForm2007 {
   // Members
   private Object  customizer;
   /// <summary>
   /// Set once in the constructor. It picks the title and third label there, and in ButtonOk_Click
   /// it picks the extra D_TYPEODSLDR filter and the joined table.
   /// </summary>
   private HistSerRefFormTypes type;

   // Other objects
   private System.ComponentModel.IContainer components;
   private DevComponents.DotNetBar.PanelEx panelEx1;
   private System.Windows.Forms.PictureBox pictureBox1;
   private RennoRio._BaseClasses.LabelX labelDossier;
   private RennoRio._BaseClasses.LabelX labelDep;
   private RennoRio._BaseClasses.LabelX labelD2;
   private RennoRio._BaseClasses.LabelX labelX3;
   /// <summary>
   /// InitializeComponent gives it both date inputs as MercatorDateTimeInput1 and
   /// MercatorDateTimeInput2.
   /// </summary>
   private RennoRio._BaseClasses.ListDates listDates1;
   public  DevComponents.DotNetBar.ButtonX  ButtonCancel;
   /// <summary>
   /// This is the form's AcceptButton and carries DialogResult.OK, so Enter or a click closes the
   /// dialog after ButtonOk_Click has run.
   /// </summary>
   public  DevComponents.DotNetBar.ButtonX  ButtonOk;
   /// <summary>
   /// Upper end of the period. dateTimeInput1 is the lower end, and ButtonOk_Click compares both
   /// against fixed limits.
   /// </summary>
   public  RennoRio._BaseClasses.MercatorDateTimeInput dateTimeInput2;
   public  RennoRio._BaseClasses.MercatorDateTimeInput dateTimeInput1;
   public  RadioButton radioButtonVentes;
   public  RadioButton radioButtonAchats;
   public  DevComponents.DotNetBar.Controls.TextBoxX textBoxTiers;
   public  DevComponents.DotNetBar.Controls.TextBoxX textBoxSerie;
   /// <summary>
   /// Linked in InitializeComponent to both date inputs as Control1 and Control2.
   /// </summary>
   private RennoRio._BaseClasses.TransferValue transferValue1;
   /// <summary>
   /// Stays empty until OK is clicked. After that it holds the full SELECT that the caller runs.
   /// </summary>
   internal string WhereClause = "";

   // Constructor
   public HistAskSerRef(HistSerRefFormTypes type, Object customizer) {
      this.type = type;
      this.customizer = customizer;
      InitializeComponent();
      // Icônes
      pictureBox1.Image = _Divers.GetSystemImageQuestion();
      _Divers.ChangeForeColor(this.panelEx1);
      radioButtonVentes.ForeColor = labelDep.ForeColor;
      radioButtonAchats.ForeColor = labelDep.ForeColor;
      ButtonCancel.Text           = MercatorApi.Api.Iif_langue(Globals.Langue,1);
      // Textes
      if (type==HistSerRefFormTypes.Avoir)   panelEx1.Text = _Divers.Iif_langue(Globals.Langue,"      Composition des avoirs      ","      Avoir search mode       ", "      Com_position des avoirs      ");
      else                  panelEx1.Text = _Divers.Iif_langue(Globals.Langue,"       Composition des factures      ","    Invoice search mode    ", "       Composi_tion des factures      ");
      labelDossier.Text    = _Divers.Iif_langue(Globals.Langue,"Dossier :","Account :","Dossier :");
      labelDep.Text        = _Divers.Iif_langue(Globals.Langue,"Famille :","File :","_Famille :");
      // Only the Ref type labels the box as a reference. Whatever the label says, ButtonOk_Click
      // filters D_SERIE with the box's text.
      if (type==HistSerRefFormTypes.Ref)    labelX3.Text         = _Divers.Iif_langue(Globals.Langue,"Référence :","Reference :","Référ_ence :");
      else                             labelX3.Text         = _Divers.Iif_langue(Globals.Langue,"N° séquentiel :","N° séquentiel :","_N° séquentiel :");
      labelD2.Text         = _Divers.Iif_langue(Globals.Langue,"Période :","Period :","Période :");

      radioButtonVentes.Text = _Divers.Iif_langue(Globals.Langue,"Ventes","Sales","_Sales");
      // The IMAGES; option only adds a hint to the purchase label here. ButtonOk_Click reads the
      // same option to choose the image columns.
      radioButtonAchats.Text = _Divers.Iif_langue(Globals.Langue,"Achats","Purchases","_Purchases")
         + (Globals.MercatorOptions.IndexOf("IMAGES;")>-1 ? "      (Pour voir les images, UTILISEZ L'IMPORT RAPIDE !!)" : "");
      // Purchases can only be chosen when the application is MFACT or MFD. In every other case the
      // sales button, checked in the designer, stays the only choice.
      radioButtonAchats.Enabled = Globals.MercatorAppl.Equals(MercatorAppl.MFACT)
         || Globals.MercatorAppl.Equals(MercatorAppl.MFD);
      _Divers.InitDateInputs(dateTimeInput1, dateTimeInput2);

      // Each Tag holds a serializer built for that control, so its state can be saved and
      // restored.
      radioButtonVentes.Tag  = new Dialogs2.ControlStateSerializer(this.radioButtonVentes);
      radioButtonAchats.Tag  = new Dialogs2.ControlStateSerializer(this.radioButtonAchats);
      textBoxTiers.Tag       = new Dialogs2.ControlStateSerializer(this.textBoxTiers);
      textBoxSerie.Tag       = new Dialogs2.ControlStateSerializer(this.textBoxSerie);
      dateTimeInput1.Tag     = new Dialogs2.ControlStateSerializer(this.dateTimeInput1);
      dateTimeInput2.Tag     = new Dialogs2.ControlStateSerializer(this.dateTimeInput2);
   }

   // Events on form
   private void othis_Load(Object cs, EventArgs ea) {
      AdjustHeightForVfp();
      // Customizes dialog box
      if (customizer==null) return;
      // A customizer that lacks the load interface is ignored here. The same object is tested
      // again for the close interface in othis_FormClosed.
      if (customizer is RennoRio.ICustomizers.IDialogLoadCustomizer) {
         RennoRio.ICustomizers.IDialogLoadCustomizer idlc = ((RennoRio.ICustomizers.IDialogLoadCustomizer) customizer);
         idlc.DialogLoadCustomize(this);
      }
   }

   /// <summary>
   /// This is wired only to the purchase button. Both radio buttons sit directly on the form, so
   /// choosing sales unchecks purchases, fires this handler and brings back the family label.
   /// </summary>
   private void radioButtonAchats_CheckedChanged(object sender, EventArgs e) {
      // The second label names the purchase date when purchases are chosen and the family
      // otherwise.
      if (radioButtonAchats.Checked==false) labelDep.Text = _Divers.Iif_langue(Globals.Langue,"Famille :","File :","_Famille :");
      else                                  labelDep.Text = _Divers.Iif_langue(Globals.Langue,"Date d'achat :","Purch. date :","Date d'achat :");
   }

   /// <summary>
   /// This runs before the dialog closes. It checks the user right for the chosen direction and
   /// leaves the finished query text in WhereClause.
   /// </summary>
   private void ButtonOk_Click(object cs, EventArgs ea) {
      // Both boxes are trimmed first, so whitespace-only input counts as empty in the tests below.
      textBoxSerie.Text = textBoxSerie.Text.Trim();
      textBoxTiers.Text = textBoxTiers.Text.Trim();
      // Each direction has its own user right. On refusal the result is set to Cancel and
      // WhereClause keeps its earlier value.
      if ((radioButtonVentes.Checked && !Convert.ToBoolean(Globals.CurrentUser["A_FACVENTE"])) ||
         (radioButtonAchats.Checked && !Convert.ToBoolean(Globals.CurrentUser["A_FACACHAT"]))) {
         Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Vous n'avez pas la permission !", "You don't have permission !", "Vous n'avez pas la permission !"));
         this.DialogResult = DialogResult.Cancel;
         return;
      }

      // Builds WHERE clause
      WhereClause = String.Format("SELECT * FROM MERCATOR.V_FACTUREENTETE WHERE NAVX_CLEXTID = "
        +(type==HistSerRefFormTypes.Avoir ? " AND D_TYPEODSLDR=6 " : "")
        +" AND CA_ORIGINE = {0} ", Globals.Langue);
      // w collects filter fragments, each starting with " AND ". Leading text is built the same
      // way so the cut below works.
      string w = "";
      // ".." in the account box means a range, and the text before it is the lower bound.
      if (textBoxTiers.Text.IndexOf("..")>-1) {
         // Only the first ".." splits the text. For example, "400000..499999" gives tx1 "400000"
         // and tx2 "499999", "a..b..c" gives "a" and "b..c", and "..X" gives an empty lower bound.
         string tx1 = textBoxTiers.Text.Substring(0,textBoxTiers.Text.IndexOf(".."));
         string tx2 = textBoxTiers.Text.Substring(textBoxTiers.Text.IndexOf("..")+2, textBoxTiers.Text.Length-textBoxTiers.Text.IndexOf("..")-2);
         w += String.Format(" AND (CD_TIERSCOMPTABLE BETWEEN '{0}' AND '{1}') ", MercatorApi.Api.UnquoteSql(tx1), MercatorApi.Api.UnquoteSql(tx2));
      }
      else if (textBoxTiers.Text!="")
         w += String.Format(" AND D_TIERSCOMPTABLE = '{0}' ", MercatorApi.Api.UnquoteSql(textBoxTiers.Text.Trim()));

      // This is the same split as the account range, using the one-argument Substring for the rest
      // of the text. If the box is empty, the fallback filter adds a fragment, so w is never empty
      // after this block and the " WHERE " prefix step always runs.
      if (textBoxSerie.Text.IndexOf("..")>-1)
         w += String.Format(" AND D_SERIE BETWEEN '{0}' AND '{1}' ",MercatorApi.Api.UnquoteSql(textBoxSerie.Text.Substring(0,textBoxSerie.Text.IndexOf(".."))),MercatorApi.Api.UnquoteSql(textBoxSerie.Text.Substring(textBoxSerie.Text.IndexOf("..")+2)));
      else if (textBoxSerie.Text!="")
         w += String.Format(" AND D_SERIE = '{0}' ",MercatorApi.Api.UnquoteSql(textBoxSerie.Text.Trim()));
      else w += " AND (CD_SERIE <> 'BLI' AND CD_SERIE <> 'DIS') AND (CD_SOURCE IN ('FA','RF'))";

      // Bounds are added only when a date is later than 1900-01-01 or earlier than 2999-12-31.
      // Dates at or past those limits add no condition.
      if (dateTimeInput1.Value > DateTime.Parse("1900-01-01")) w += String.Format(" AND (DT_DOCUMENT >= '{0}') ",MercatorApi.Api.DateTimeSqlString(dateTimeInput1.Value));
      // For example, a period of 2009-02-01 to 2099-12-31 passes both tests, since 2009 is after
      // 1900 and 2099 is before 2999, so both DT_DOCUMENT bounds are added.
      if (dateTimeInput2.Value < DateTime.Parse("2999-12-31")) w += String.Format(" AND (DT_DOCUMENT <= '{0}') ",MercatorApi.Api.DateTimeSqlString(dateTimeInput2.Value));
      // I_DATEDOSSIER
      if (Globals.CurrentUser["I_DATEDOSSIER"].ToString()!="")
         w += " AND I_DATEDOSSIER >= "+Globals.CurrentUser["I_DATEDOSSIER"].ToString()+" ";
      // Every fragment in w starts with " AND", so the first 4 characters are cut and " WHERE "
      // put in front. For example, " AND D_SERIE = 'X' " becomes " WHERE  D_SERIE = 'X' ".
      if (w!="") w = " WHERE "+w.Substring(4,w.Length-4);
      // The join and rename steps below run on the whole assembled string, ORDER BY included, so
      // every Replace matches text anywhere in it.
      WhereClause += w+" ORDER BY CD_SERIE, D_TROUVESERIE ";
      // remplace selon le choix
      if (type==HistSerRefFormTypes.Ref)
         WhereClause = WhereClause.Replace(" WHERE "," LEFT JOIN MERCATOR.V_FACTUREDET V_FACTUREDET ON V_FACTUREENTETE.LNKTABLE = V_FACTUREDET.LNKTABLE WHERE ");
      else if (type==HistSerRefFormTypes.Avoir) {
         // Both joins are inserted by replacing the text " WHERE " with its spaces. If the spacing
         // of that keyword changes in the builders above, the join is no longer inserted.
         WhereClause = WhereClause.Replace(" WHERE "," LEFT JOIN MERCATOR.AVOIR AVOIR ON V_FACTUREENTETE.LNKTABLE = AVOIR.LNKTABLE WHERE ");
      }
      // The purchase renames run after the joins, so the view names inside the join text
      // (V_FACTUREENTETE, V_FACTUREDET) also get the _A suffix. Moving the join step below this
      // block would leave the joined views on the sales names.
      if (radioButtonAchats.Checked) {
         // Replace works on every occurrence, so the join condition and any column prefixed with
         // the view name are renamed as well.
         WhereClause = WhereClause.Replace("V_FACTUREENTETE","V_FACTUREENTETE_A");
         // Replace matches substrings, so any identifier containing D_NOMCOMPTABLE or CD_VENDEUR
         // is given the _A suffix as well.
         WhereClause = WhereClause.Replace("D_NOMCOMPTABLE", "D_NOMCOMPTABLE_A");
         WhereClause = WhereClause.Replace("CD_VENDEUR", "CD_VENDEUR_A");
         // V_FACTUREDET is not a substring of V_FACTUREENTETE_A, so these two renames do not
         // interfere. Each rename must run exactly once, because a second pass would turn
         // V_FACTUREENTETE_A into V_FACTUREENTETE_A_A.
         WhereClause = WhereClause.Replace("V_FACTUREDET", "V_FACTUREDET_A");
         WhereClause = WhereClause.Replace("D_DESIGNATION", "D_DESIGNATION_A");
         WhereClause = WhereClause.Replace("NAVX_CODEARTICLE", "NAVX_CODEARTICLE_A");
         // The image columns depend on the IMAGES; option. Without it, CA_SN_IMAGE is replaced by
         // a constant 0 so the result still has that column.
         if (Globals.MercatorOptions.IndexOf("IMAGES;")==-1) {
            // The leading comma is part of the pattern. CA_SN_IMAGE is swapped only where it
            // directly follows a comma with no space between them.
            WhereClause = WhereClause.Replace(",CA_SN_IMAGE", ", CONVERT(INT,0) AS CA_SN_IMAGE" );
            // Both branches replace the same pooled text and pick one of two replacements
            // according to the IMAGES; option.
            WhereClause = WhereClause.Replace(Dialogs2.StringPool.GetString(1665257), Dialogs2.StringPool.GetString(1665300));
         }
         else {
            // With IMAGES; set, the same pattern is replaced by two columns qualified with
            // V_FACTUREENTETE_A, which matches the header rename made earlier in this block.
            WhereClause = WhereClause.Replace(",CA_SN_IMAGE", ",V_FACTUREENTETE_A.CA_SN_IMAGE, V_FACTUREENTETE_A.TY_RTF_IMG," );
            WhereClause = WhereClause.Replace(Dialogs2.StringPool.GetString(1665257), Dialogs2.StringPool.GetString(1665511));
         }
      }
   }

   /// <summary>
   /// Attached in othis_FormClosed and detached on its first run. Each close adds one handler, and
   /// it stays until the button is disposed.
   /// </summary>
   private void ButtonOk_Disposed(object sender, EventArgs e) {
      ButtonOk.Disposed -= this.ButtonOk_Disposed;
   }

   #region Dispose form
   /// <summary>
   /// This runs after the dialog has closed, so the close customizer sees the final control values
   /// and, after OK, the built WhereClause.
   /// </summary>
   private void othis_FormClosed(Object cs, FormClosedEventArgs e) {
      // Customizes dialog box
      if (customizer!=null) {
         if (customizer is RennoRio.ICustomizers.IDialogClosedCustomizer) {
            RennoRio.ICustomizers.IDialogClosedCustomizer idlc = ((RennoRio.ICustomizers.IDialogClosedCustomizer) customizer);
            idlc.DialogClosedCustomize(this);
         }
      }
      // These handlers are attached at close, and each one removes itself when it runs.
      this.Disposed    += this.Dispose_Form;
      ButtonOk.Disposed+= this.ButtonOk_Disposed;
   }

   private void Dispose_Form(Object cs, EventArgs ea) {
      this.Disposed     -= this.Dispose_Form;
   }

   /// <summary>
   /// Only the disposing path releases components. The finalizer path goes straight to the base
   /// Dispose.
   /// </summary>
   protected override void Dispose( bool disposing ) {
      if (disposing) {
         if (components != null) {
            components.Dispose();
         }
      }
      base.Dispose( disposing );
   }
   #endregion

   /// <summary>
   /// Builds and places the controls and links listDates1 and transferValue1 to both date inputs.
   /// It sets OK and Cancel as the accept and cancel buttons and wires the Load, FormClosed, OK
   /// click and purchase CheckedChanged handlers. Names and several texts come from
   /// Dialogs2.StringPool. The constructor then overwrites the panel, label, radio and Cancel texts
   /// according to the language.
   /// </summary>
   private void InitializeComponent() {
      this.panelEx1 = new DevComponents.DotNetBar.PanelEx();
      this.pictureBox1 = new System.Windows.Forms.PictureBox();
      this.ButtonCancel = new DevComponents.DotNetBar.ButtonX();
      this.ButtonOk = new DevComponents.DotNetBar.ButtonX();
      this.labelDossier = new RennoRio._BaseClasses.LabelX();
      this.labelDep = new RennoRio._BaseClasses.LabelX();
      this.labelX3 = new RennoRio._BaseClasses.LabelX();
      this.labelD2 = new RennoRio._BaseClasses.LabelX();
      this.dateTimeInput2 = new RennoRio._BaseClasses.MercatorDateTimeInput();
      this.dateTimeInput1 = new RennoRio._BaseClasses.MercatorDateTimeInput();
      this.listDates1 = new RennoRio._BaseClasses.ListDates();
      this.radioButtonVentes = new System.Windows.Forms.RadioButton();
      this.radioButtonAchats = new System.Windows.Forms.RadioButton();
      this.textBoxTiers = new DevComponents.DotNetBar.Controls.TextBoxX();
      this.textBoxSerie = new DevComponents.DotNetBar.Controls.TextBoxX();
      this.transferValue1 = new RennoRio._BaseClasses.TransferValue();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.dateTimeInput2)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.dateTimeInput1)).BeginInit();
      this.SuspendLayout();
      // panelEx1
      this.panelEx1.AntiAlias = false;
      this.panelEx1.CanvasColor = System.Drawing.SystemColors.Control;
      this.panelEx1.Location = new System.Drawing.Point(55, 19);
      this.panelEx1.Name = Dialogs2.StringPool.GetString(22087);
      this.panelEx1.Size = new System.Drawing.Size(258, 36);
      this.panelEx1.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
      this.panelEx1.Style.BorderWidth = 0;
      this.panelEx1.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
      this.panelEx1.Style.GradientAngle = 90;
      this.panelEx1.Style.LineAlignment = System.Drawing.StringAlignment.Near;
      this.panelEx1.Style.WordWrap = true;
      this.panelEx1.TabIndex = 0;
      // pictureBox1
      this.pictureBox1.BackColor = System.Drawing.Color.Transparent;
      this.pictureBox1.Location = new System.Drawing.Point(12, 12);
      this.pictureBox1.Name = Dialogs2.StringPool.GetString(22106);
      this.pictureBox1.Size = new System.Drawing.Size(32, 32);
      this.pictureBox1.TabIndex = 5;
      this.pictureBox1.TabStop = false;
      // ButtonCancel
      this.ButtonCancel.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
      this.ButtonCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
      this.ButtonCancel.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
      this.ButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.ButtonCancel.Location = new System.Drawing.Point(211, 426);
      this.ButtonCancel.Name = Dialogs2.StringPool.GetString(8806);
      this.ButtonCancel.Size = new System.Drawing.Size(77, 24);
      this.ButtonCancel.TabIndex = 13;
      this.ButtonCancel.Text = Dialogs2.StringPool.GetString(8831);
      // ButtonOk
      this.ButtonOk.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
      this.ButtonOk.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
      this.ButtonOk.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
      this.ButtonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.ButtonOk.Location = new System.Drawing.Point(128, 426);
      this.ButtonOk.Name = Dialogs2.StringPool.GetString(8846);
      this.ButtonOk.Size = new System.Drawing.Size(77, 24);
      this.ButtonOk.TabIndex = 12;
      this.ButtonOk.Text = Dialogs2.StringPool.GetString(8863);
      this.ButtonOk.Click += new System.EventHandler(this.ButtonOk_Click);
      // labelDossier
      this.labelDossier.BackgroundStyle.Class = "";
      this.labelDossier.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
      this.labelDossier.Location = new System.Drawing.Point(10, 70);
      this.labelDossier.Name = Dialogs2.StringPool.GetString(937166);
      this.labelDossier.Size = new System.Drawing.Size(106, 23);
      this.labelDossier.TabIndex = 1;
      this.labelDossier.Text = Dialogs2.StringPool.GetString(937189);
      this.labelDossier.TextAlignment = System.Drawing.StringAlignment.Far;
      // labelDep
      this.labelDep.BackgroundStyle.Class = "";
      this.labelDep.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
      this.labelDep.Location = new System.Drawing.Point(10, 99);
      this.labelDep.Name = Dialogs2.StringPool.GetString(1665695);
      this.labelDep.Size = new System.Drawing.Size(106, 23);
      this.labelDep.TabIndex = 4;
      this.labelDep.Text = Dialogs2.StringPool.GetString(695775);
      this.labelDep.TextAlignment = System.Drawing.StringAlignment.Far;
      // labelX3
      this.labelX3.BackgroundStyle.Class = "";
      this.labelX3.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
      this.labelX3.Location = new System.Drawing.Point(10, 128);
      this.labelX3.Name = Dialogs2.StringPool.GetString(1665718);
      this.labelX3.Size = new System.Drawing.Size(106, 23);
      this.labelX3.TabIndex = 6;
      this.labelX3.Text = Dialogs2.StringPool.GetString(1665739);
      this.labelX3.TextAlignment = System.Drawing.StringAlignment.Far;
      // labelD2
      this.labelD2.BackgroundStyle.Class = "";
      this.labelD2.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
      this.labelD2.Location = new System.Drawing.Point(10, 159);
      this.labelD2.Name = Dialogs2.StringPool.GetString(695623);
      this.labelD2.Size = new System.Drawing.Size(106, 23);
      this.labelD2.TabIndex = 8;
      this.labelD2.Text = Dialogs2.StringPool.GetString(695644);
      this.labelD2.TextAlignment = System.Drawing.StringAlignment.Far;
      // dateTimeInput2
      this.dateTimeInput2.AutoAdvance = true;
      this.dateTimeInput2.BackgroundStyle.Class = Dialogs2.StringPool.GetString(9244);
      this.dateTimeInput2.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
      this.dateTimeInput2.ButtonDropDown.Visible = true;
      this.dateTimeInput2.CustomFormat = Dialogs2.StringPool.GetString(445983);
      this.dateTimeInput2.Format = DevComponents.Editors.eDateTimePickerFormat.Short;
      this.dateTimeInput2.IsPopupCalendarOpen = false;
      this.dateTimeInput2.Location = new System.Drawing.Point(252, 162);
      this.dateTimeInput2.MonthCalendar.AnnuallyMarkedDates = new System.DateTime[0];
      this.dateTimeInput2.MonthCalendar.BackgroundStyle.BackColor = System.Drawing.SystemColors.Window;
      this.dateTimeInput2.MonthCalendar.BackgroundStyle.Class = "";
      this.dateTimeInput2.MonthCalendar.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
      this.dateTimeInput2.MonthCalendar.CommandsBackgroundStyle.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground2;
      this.dateTimeInput2.MonthCalendar.CommandsBackgroundStyle.BackColorGradientAngle = 90;
      this.dateTimeInput2.MonthCalendar.CommandsBackgroundStyle.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground;
      this.dateTimeInput2.MonthCalendar.CommandsBackgroundStyle.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
      this.dateTimeInput2.MonthCalendar.CommandsBackgroundStyle.BorderTopColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarDockedBorder;
      this.dateTimeInput2.MonthCalendar.CommandsBackgroundStyle.BorderTopWidth = 1;
      this.dateTimeInput2.MonthCalendar.CommandsBackgroundStyle.Class = "";
      this.dateTimeInput2.MonthCalendar.CommandsBackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
      this.dateTimeInput2.MonthCalendar.DisplayMonth = new System.DateTime(2009, 2, 1, 0, 0, 0, 0);
      this.dateTimeInput2.MonthCalendar.FirstDayOfWeek = System.DayOfWeek.Monday;
      this.dateTimeInput2.MonthCalendar.MarkedDates = new System.DateTime[0];
      this.dateTimeInput2.MonthCalendar.MonthlyMarkedDates = new System.DateTime[0];
      this.dateTimeInput2.MonthCalendar.NavigationBackgroundStyle.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
      this.dateTimeInput2.MonthCalendar.NavigationBackgroundStyle.BackColorGradientAngle = 90;
      this.dateTimeInput2.MonthCalendar.NavigationBackgroundStyle.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
      this.dateTimeInput2.MonthCalendar.NavigationBackgroundStyle.Class = "";
      this.dateTimeInput2.MonthCalendar.NavigationBackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
      this.dateTimeInput2.MonthCalendar.WeeklyMarkedDays = new System.DayOfWeek[0];
      this.dateTimeInput2.Name = Dialogs2.StringPool.GetString(22798);
      this.dateTimeInput2.Size = new System.Drawing.Size(90, 20);
      this.dateTimeInput2.TabIndex = 10;
      this.dateTimeInput2.Value = new System.DateTime(2099, 12, 31, 0, 0, 0, 0);
      // dateTimeInput1
      this.dateTimeInput1.AutoAdvance = true;
      this.dateTimeInput1.BackgroundStyle.Class = Dialogs2.StringPool.GetString(9244);
      this.dateTimeInput1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
      this.dateTimeInput1.ButtonDropDown.Visible = true;
      this.dateTimeInput1.CustomFormat = Dialogs2.StringPool.GetString(445983);
      this.dateTimeInput1.Format = DevComponents.Editors.eDateTimePickerFormat.Short;
      this.dateTimeInput1.IsPopupCalendarOpen = false;
      this.dateTimeInput1.Location = new System.Drawing.Point(135, 162);
      this.dateTimeInput1.MonthCalendar.AnnuallyMarkedDates = new System.DateTime[0];
      this.dateTimeInput1.MonthCalendar.BackgroundStyle.BackColor = System.Drawing.SystemColors.Window;
      this.dateTimeInput1.MonthCalendar.BackgroundStyle.Class = "";
      this.dateTimeInput1.MonthCalendar.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
      this.dateTimeInput1.MonthCalendar.CommandsBackgroundStyle.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground2;
      this.dateTimeInput1.MonthCalendar.CommandsBackgroundStyle.BackColorGradientAngle = 90;
      this.dateTimeInput1.MonthCalendar.CommandsBackgroundStyle.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground;
      this.dateTimeInput1.MonthCalendar.CommandsBackgroundStyle.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
      this.dateTimeInput1.MonthCalendar.CommandsBackgroundStyle.BorderTopColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarDockedBorder;
      this.dateTimeInput1.MonthCalendar.CommandsBackgroundStyle.BorderTopWidth = 1;
      this.dateTimeInput1.MonthCalendar.CommandsBackgroundStyle.Class = "";
      this.dateTimeInput1.MonthCalendar.CommandsBackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
      this.dateTimeInput1.MonthCalendar.DisplayMonth = new System.DateTime(2009, 2, 1, 0, 0, 0, 0);
      this.dateTimeInput1.MonthCalendar.FirstDayOfWeek = System.DayOfWeek.Monday;
      this.dateTimeInput1.MonthCalendar.MarkedDates = new System.DateTime[0];
      this.dateTimeInput1.MonthCalendar.MonthlyMarkedDates = new System.DateTime[0];
      this.dateTimeInput1.MonthCalendar.NavigationBackgroundStyle.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
      this.dateTimeInput1.MonthCalendar.NavigationBackgroundStyle.BackColorGradientAngle = 90;
      this.dateTimeInput1.MonthCalendar.NavigationBackgroundStyle.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
      this.dateTimeInput1.MonthCalendar.NavigationBackgroundStyle.Class = "";
      this.dateTimeInput1.MonthCalendar.NavigationBackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
      this.dateTimeInput1.MonthCalendar.WeeklyMarkedDays = new System.DayOfWeek[0];
      this.dateTimeInput1.Name = Dialogs2.StringPool.GetString(22769);
      this.dateTimeInput1.Size = new System.Drawing.Size(90, 20);
      this.dateTimeInput1.TabIndex = 9;
      this.dateTimeInput1.Value = new System.DateTime(2099, 12, 31, 0, 0, 0, 0);
      // listDates1
      this.listDates1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
      this.listDates1.BackColor = System.Drawing.Color.Transparent;
      this.listDates1.Location = new System.Drawing.Point(135, 205);
      this.listDates1.MercatorDateTimeInput1 = this.dateTimeInput1;
      this.listDates1.MercatorDateTimeInput2 = this.dateTimeInput2;
      this.listDates1.Name = Dialogs2.StringPool.GetString(578273);
      this.listDates1.Size = new System.Drawing.Size(193, 199);
      this.listDates1.TabIndex = 11;
      // radioButtonVentes
      this.radioButtonVentes.AutoSize = true;
      this.radioButtonVentes.Checked = true;
      this.radioButtonVentes.Location = new System.Drawing.Point(135, 73);
      this.radioButtonVentes.Name = Dialogs2.StringPool.GetString(671908);
      this.radioButtonVentes.Size = new System.Drawing.Size(58, 17);
      this.radioButtonVentes.TabIndex = 2;
      this.radioButtonVentes.TabStop = true;
      this.radioButtonVentes.Text = "_Sales";
      this.radioButtonVentes.UseVisualStyleBackColor = true;
      // radioButtonAchats
      this.radioButtonAchats.AutoSize = true;
      this.radioButtonAchats.Location = new System.Drawing.Point(235, 73);
      this.radioButtonAchats.Name = Dialogs2.StringPool.GetString(671873);
      this.radioButtonAchats.Size = new System.Drawing.Size(58, 17);
      this.radioButtonAchats.TabIndex = 3;
      this.radioButtonAchats.Text = "_Purchases";
      this.radioButtonAchats.UseVisualStyleBackColor = true;
      this.radioButtonAchats.CheckedChanged += new System.EventHandler(this.radioButtonAchats_CheckedChanged);
      // textBoxTiers
      this.textBoxTiers.Border.Class = Dialogs2.StringPool.GetString(9106);
      this.textBoxTiers.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
      this.textBoxTiers.Location = new System.Drawing.Point(135, 101);
      this.textBoxTiers.Name = Dialogs2.StringPool.GetString(695792);
      this.textBoxTiers.Size = new System.Drawing.Size(207, 20);
      this.textBoxTiers.TabIndex = 5;
      // textBoxSerie
      this.textBoxSerie.Border.Class = Dialogs2.StringPool.GetString(9106);
      this.textBoxSerie.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
      this.textBoxSerie.Location = new System.Drawing.Point(135, 131);
      this.textBoxSerie.Name = Dialogs2.StringPool.GetString(912978);
      this.textBoxSerie.Size = new System.Drawing.Size(207, 20);
      this.textBoxSerie.TabIndex = 7;
      // transferValue1
      this.transferValue1.BackColor = System.Drawing.Color.FromArgb(194, 217, 247);
      this.transferValue1.Control1 = this.dateTimeInput1;
      this.transferValue1.Control2 = this.dateTimeInput2;
      this.transferValue1.Location = new System.Drawing.Point(231, 164);
      this.transferValue1.Name = Dialogs2.StringPool.GetString(578244);
      this.transferValue1.Size = new System.Drawing.Size(15, 16);
      this.transferValue1.TabIndex = 26;
      this.transferValue1.TabStop = false;
      // HistAskSerRef
      this.AcceptButton = this.ButtonOk;
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this.ButtonCancel;
      this.ClientSize = new System.Drawing.Size(411, 471);
      this.Controls.Add(this.transferValue1);
      this.Controls.Add(this.textBoxSerie);
      this.Controls.Add(this.textBoxTiers);
      this.Controls.Add(this.radioButtonAchats);
      this.Controls.Add(this.radioButtonVentes);
      this.Controls.Add(this.dateTimeInput2);
      this.Controls.Add(this.dateTimeInput1);
      this.Controls.Add(this.listDates1);
      this.Controls.Add(this.labelD2);
      this.Controls.Add(this.labelX3);
      this.Controls.Add(this.labelDep);
      this.Controls.Add(this.labelDossier);
      this.Controls.Add(this.ButtonCancel);
      this.Controls.Add(this.ButtonOk);
      this.Controls.Add(this.panelEx1);
      this.Controls.Add(this.pictureBox1);
      this.DoubleBuffered = true;
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = Dialogs2.StringPool.GetString(1665766);
      this.Load += new System.EventHandler(this.othis_Load);
      this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.othis_FormClosed);
      ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.dateTimeInput2)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.dateTimeInput1)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();
   }
}
}
