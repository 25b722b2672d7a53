/*
 * Lets the user choose and order the Coda modes, which are stored as one fixed-width string in the
 * CodaModes column of CodaParam. CodaModesString reads that string, BuildCodaTable lays it over
 * the full catalogue of modes from CreateCodaTable, and AfficheListview shows the result as
 * checkable rows. BuildCodaString turns the list back into a string in display order. modified()
 * compares that string with the loaded one to decide whether closing saves or asks first. Each
 * entry is 23 characters: a two-digit position, the mode tag padded to 20, then '1' for active or
 * a space.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.Data;
using System.Drawing;
using RennoRio.BoutonsPro;
namespace RennoRio.Forms.Param{
  public partial class ParamCodaModesForm: _BaseClasses.BaseForm, Interfaces.IExternalForm{
    public ParamCodaModesForm():this(false){}
    /// <summary>
    /// inBankLink switches the form into an embedded layout: no icon, bottom panel hidden, and its
    /// own OK/cancel panel shown instead.
    /// </summary>
    public ParamCodaModesForm(bool inBankLink){
      inBankLink_=inBankLink;
      InitializeComponent();
      if(!Globals.DesignModeFlag){
       	MinimumSize=new Size(433,410);
        TouchControls.Add(panelBouttons);
      }
      Text=_Divers.Iif_langue(Globals.Langue,Interfaces.Langue.MC0189E,Interfaces.Langue.MC0189N,Interfaces.Langue.MC0189);
      CodaModesBase=CodaModesString(inBankLink);// initialisé au valeurs de la base
      // A null result means the database read failed, so editing is blocked and the list is left
      // unconfigured.
      if(CodaModesBase==null){// erreur base
        panelBottom.Enabled=false;
        listview.Enabled=false;
        return;}
      listview.BeginUpdate();
      listview.View=View.Details;
      listview.UseCompatibleStateImageBehavior=false;
      listview.MultiSelect=true;
      listview.FullRowSelect=true;
      listview.GridLines=true;
      listview.HeaderStyle=ColumnHeaderStyle.None;
      listview.CheckBoxes=true;
      // Attached before the list is filled so unavailable (grey) modes can never stay checked.
      listview.ItemChecked+=listView_ItemChecked;
      listview.EndUpdate();
      AfficheListview(BuildCodaTable(CodaModesBase));
      // In bank link mode the tooltip goes on pictureBoxApi; otherwise it goes on
      // pictureBoxBankLink.
      if(inBankLink){// dans bank link
        Icon=null;
        ShowIcon=false;
        panelBottom.Visible=false;// le bouton close n'a pas de sens dans bank link
        panelBouttons.BackColor=BackColor;
        panelBouttons.Visible=true;
        ButtonCancel.Text=MercatorApi.Api.Iif_langue(Globals.Langue,1);
        buttonReinit.Text=_Divers.Iif_langue(Globals.Langue,Interfaces.Langue.BT_REINI_TABLEAUE,Interfaces.Langue.BT_REINI_TABLEAUN,Interfaces.Langue.BT_REINI_TABLEAU);
        AcceptButton=ButtonOk;
        CancelButton=ButtonCancel;
        new ToolTip().SetToolTip(pictureBoxApi,_Divers.Iif_langue(Globals.Langue,Interfaces.Langue.MC0664E,Interfaces.Langue.MC0664N,Interfaces.Langue.MC0664));
        return;}
      new ToolTip().SetToolTip(pictureBoxBankLink,_Divers.Iif_langue(Globals.Langue,Interfaces.Langue.MC0664E,Interfaces.Langue.MC0664N,Interfaces.Langue.MC0664));}
    bool inBankLink_;
    /// <summary>
    /// Set only after a successful save, so the closing prompt does not fire again.
    /// </summary>
    bool ok;
		/// <summary>
		/// Baseline read from the database, compared with BuildCodaString() to detect unsaved
		/// changes.
		/// </summary>
		string CodaModesBase="";
    /// <summary>
    /// Optional hook object: the Load and FormClosed handlers call it only when it implements the
    /// matching customizer interface.
    /// </summary>
    object customizerObject=_Divers.InstanciateObjectWithReflection("","");
    private void listView_ItemChecked(object sender,ItemCheckedEventArgs e){
      // Grey marks a mode whose Etat is false, so any attempt to check it is undone.
      if(e.Item.ForeColor==Color.Gray){
        e.Item.Checked=false;}}
    /// <summary>
    /// Rebuilds the list from a table in its row order; the tag ("but") is kept on each item so
    /// BuildCodaString can write it back.
    /// </summary>
    void AfficheListview(DataTable table){
      listview.BeginUpdate();
      listview.Items.Clear();
      foreach(DataRow row in table.Rows){
        ListViewItem item=new ListViewItem(row["libelle"].ToString());
        item.Tag=row["but"];
        if(!Convert.ToBoolean(row["Etat"])){
          item.ForeColor=Color.Gray;}
        // Actif is already false for unavailable rows, since both CreateCodaTable and
        // BuildCodaTable tie it to Etat.
        item.Checked=Convert.ToBoolean(row["Actif"]);
        ListViewItem new_item=listview.Items.Add(item);}
      listview.EndUpdate();}
    private void Form_Resize(object sender,EventArgs e){
			buttonCancel.Left=Width-285;
      buttonClose.Left=Width-153;}
    /// <summary>
    /// Position comes from the item's place in the list, not from its stored IndexDef. Example: the
    /// first item, tag PIECE, checked gives "01", then PIECE with 15 trailing spaces, then "1",
    /// which is 23 characters.
    /// </summary>
    internal string BuildCodaString(){
      var stb=new System.Text.StringBuilder();
      foreach(ListViewItem item in listview.Items){
        stb.Append(Convert.ToString(item.Index+1).PadLeft(2,'0')
          +item.Tag.ToString().PadRight(20)
          +(item.Checked?"1":" "));}
      return stb.ToString();}
    /// <summary>
    /// True only when nothing has been saved yet, the form is not in bank link mode, the close
    /// button is enabled, and the text differs from the baseline.
    /// </summary>
    bool modified(){
      return(!ok &&
        (!inBankLink_ && buttonClose.Enabled &&
        BuildCodaString().TrimEnd()!=CodaModesBase.TrimEnd()));}
    private void ButtonCancel_Click(Object sender,EventArgs e){
			Close();}
    /// <summary>
    /// Saves only when there is a change; unchanged closes go straight through.
    /// </summary>
    private void ButtonClose_Click(Object sender,EventArgs e){
      if(!modified()){
        Close();
        return;}
      // Upsert, so the single CodaParam row is created on first save and overwritten afterwards.
      string request="if exists(select * from CodaParam) update CodaParam set CodaModes=@CodaModes else insert into CodaParam (CodaModes) values (@CodaModes)";
      using(var sqlc=new SqlCommand(request)){
        var para=sqlc.Parameters.Add(new SqlParameter("@CodaModes",BuildCodaString()));
        // On a failed write the form stays open and ok stays false.
        if(!MercatorApi.Api.SqlExec(Globals.RepDataValue,sqlc)){return;}}// erreur de base
      // Set before Close so FormClosing sees modified() as false and does not ask.
      ok=true;
      Close();}
    private void ParamBanqueForm_FormClosing(object sender,FormClosingEventArgs e){
      // annuler sans enregistrer
      if(modified()){
        // A "no" answer cancels the close and keeps the edits on screen.
        if(!Dialogs.AnswerYesNo(MercatorApi.Api.Iif_langue(Globals.Langue,8))){
          e.Cancel=true;
          }}}
    private void ParamBanqueForm_Load(object sender,EventArgs e){
      if(customizerObject!=null){
        if(customizerObject is ICustomizers.IFormLoadCustomizer){
          var c=(ICustomizers.IFormLoadCustomizer)customizerObject;
          c.FormLoadCustomize(this);}}}
    private void ParamBanqueForm_FormClosed(object sender,FormClosedEventArgs e){
      if(customizerObject!=null){
        if(customizerObject is ICustomizers.IFormClosedCustomizer){
          var c=(ICustomizers.IFormClosedCustomizer)customizerObject;
          c.FormClosedCustomize(this);}}}
    /// <summary>
    /// Returns null when the select fails and "" when there is nothing usable. When the table is
    /// empty and a tunnel instance exists, it takes the default from the bank API expression and
    /// writes it to CodaParam when that default is not blank.
    /// </summary>
    public static string CodaModesString(bool from_read_coda){
      DataSet tab=MercatorApi.Api.Zselect(Globals.RepData,"select CodaModes from CodaParam");
      if(tab==null){
        return null;}
        string r;
      if(tab.Tables[0].Rows.Count==0 && Globals.TunnelInstance!=null){
        r=Globals.TunnelInstance.EvalString("{CbInterne(CodaModesString)}");// initialisé par défaut par l'api banque 
        if(r.TrimEnd()!=""){
          string request="if exists(select * from CodaParam) update CodaParam set CodaModes=@CodaModes else insert into CodaParam (CodaModes) values (@CodaModes)";
          using(var sqlc=new SqlCommand(request)){
            sqlc.Parameters.Add(new SqlParameter("@CodaModes",r));
            bool done=MercatorApi.Api.SqlExec(Globals.RepDataValue,sqlc);}}
        }
      else if(tab.Tables[0].Rows.Count==1){
        // Trimmed here, which is why later comparisons and parsing expect the trailing blanks to
        // be gone.
        r=tab.Tables[0].Rows[0]["CodaModes"].ToString().Trim();}
      else{// base pas encore initialisée
        // Reached when there are no rows and no tunnel instance, or when there are several rows.
        r="";}
      return r;}
		/// <summary>
		/// Starts from the full default catalogue and changes only the rows whose tag appears in
		/// the string. Rows not listed keep their default Actif and IndexDef, and unknown tags are
		/// skipped.
		/// </summary>
		internal static DataTable BuildCodaTable(string string_but){
      DataTable table=CreateCodaTable();
      if(string_but==""){return table;}
      while(string_but!=""){
        // Restores blanks lost to trimming. Example: "05PIECE" becomes 23 characters, giving
        // position 5, tag PIECE plus 15 spaces, and a space in the flag slot, so the mode is
        // inactive.
        if(string_but.Length<23){string_but=string_but.PadRight(23);}
        // The first two characters must be digits, as written by BuildCodaString.
        int index_but=int.Parse(string_but.Substring(0,2));
        string but=string_but.Substring(2,20);
        bool actif=string_but.Substring(22,1)=="1";
        // Consumes one 23-character entry; the loop ends when the string is used up.
        string_but=string_but.Substring(23,string_but.Length-23);
        var row=table.Select(string.Format("but='{0}'",but));
        if(row.Length>0){
          // A stored '1' cannot reactivate a mode that is unavailable in the current field
          // definitions.
          row[0]["Actif"]=actif&&Convert.ToBoolean(row[0]["Etat"]);
          row[0]["IndexDef"]=index_but;}}
      // Sorting by the parsed positions restores the user's saved order.
      MercatorApi.Api.DataTableSort(table,"IndexDef");// sort table on field
      return table;}
    /// <summary>
    /// Shows only the defaults; nothing is written until the form is closed with a change.
    /// </summary>
    private void buttonReinit_Click(object sender,EventArgs e){
      AfficheListview(CreateCodaTable());}// appelée par le bouton
    /// <summary>
    /// row_number is shared by reference so each call gets the next position, starting at 1.
    /// </summary>
    static void AddCodaModeRows(DataTable table,ref int row_number,string but,bool etatDuCompte,string libelle){
      var r=table.NewRow();
      r["libelle"]=libelle;r["but"]=but;
      // Only the first twelve positions start active; later ones default to unchecked even when
      // available.
      r["Actif"]=row_number>12?false:etatDuCompte;// stop à 12
      r["Etat"]=etatDuCompte;
      r["IndexDef"]=row_number;
      row_number++;
      table.Rows.Add(r);}
    /// <summary>
    /// Builds the 22 modes in default order. Etat is true for fixed modes and, for field-based
    /// ones, depends on the field existing with the expected type in the CLI, FOU or GEN
    /// definition.
    /// </summary>
    internal static DataTable CreateCodaTable(){
			var table=new DataTable();
			var libelleColumn=table.Columns.Add("libelle",typeof(string));
			var butColumn=table.Columns.Add("but",typeof(string));
			table.Columns.Add("Actif",typeof(bool));
			var etatColumn=table.Columns.Add("Etat",typeof(bool));
			var indexDefColumn=table.Columns.Add("IndexDef", typeof(int));
			// Keying on the tag lets BuildCodaString output be matched back by tag; a repeated tag
			// would be rejected when the row is added.
			table.PrimaryKey=new DataColumn[]{table.Columns["but"]};
			var sig_cli=RennoRio.Sig._SigsStatic.SigByModule(RennoRio.Sig._SigEnum.CLI);
			var sig_fou=RennoRio.Sig._SigsStatic.SigByModule(RennoRio.Sig._SigEnum.FOU);
			var sig_gen=RennoRio.Sig._SigsStatic.SigByModule(RennoRio.Sig._SigEnum.GEN);
      int index_def=1;
			AddCodaModeRows(table,ref index_def,"39001001030",true,_Divers.Iif_langue(Globals.Langue,Interfaces.Langue.MC0380E,Interfaces.Langue.MC0380N,Interfaces.Langue.MC0380));
			AddCodaModeRows(table,ref index_def,"39001001040",true,_Divers.Iif_langue(Globals.Langue,Interfaces.Langue.MC0381E,Interfaces.Langue.MC0381N,Interfaces.Langue.MC0381));
			AddCodaModeRows(table,ref index_def,"39001001050",true,_Divers.Iif_langue(Globals.Langue,Interfaces.Langue.MC0382E,Interfaces.Langue.MC0382N,Interfaces.Langue.MC0382));
			AddCodaModeRows(table,ref index_def,"39001001060",true,_Divers.Iif_langue(Globals.Langue,Interfaces.Langue.MC0383E,Interfaces.Langue.MC0383N,Interfaces.Langue.MC0383));
			AddCodaModeRows(table,ref index_def,"39001001080",true,_Divers.Iif_langue(Globals.Langue,Interfaces.Langue.MC0384E,Interfaces.Langue.MC0384N,Interfaces.Langue.MC0384));
			AddCodaModeRows(table,ref index_def,"39001001150",true,_Divers.Iif_langue(Globals.Langue,Interfaces.Langue.MC0001E,Interfaces.Langue.MC0001N,Interfaces.Langue.MC0001));
			// Looked up separately from the calls that follow, but with the same rule: CCOMPT is
			// available only if it exists and is a string.
			var gen_field=sig_gen.FieldList.ContainsKey("CCOMPT")?sig_gen.FieldList["CCOMPT"]:null;
      AddCodaModeRows(table,ref index_def,"CCOMPT",gen_field!=null&&gen_field.IsString,_Divers.Iif_langue(Globals.Langue,Interfaces.Langue.MC0385E,Interfaces.Langue.MC0385N,Interfaces.Langue.MC0385));
			AddCodaModeRows(table,ref index_def,"CCLIEN",sig_cli.FieldList.ContainsKey("CCLIEN")&&sig_cli.FieldList["CCLIEN"].IsString,_Divers.Iif_langue(Globals.Langue,Interfaces.Langue.MC0386E,Interfaces.Langue.MC0386N,Interfaces.Langue.MC0386));
			AddCodaModeRows(table,ref index_def,"CCOFOU",sig_fou.FieldList.ContainsKey("CCOFOU")&&sig_fou.FieldList["CCOFOU"].IsString,_Divers.Iif_langue(Globals.Langue,Interfaces.Langue.MC0387E,Interfaces.Langue.MC0387N,Interfaces.Langue.MC0387));
			AddCodaModeRows(table,ref index_def,"TIERS",sig_gen.FieldList.ContainsKey("TIERS")&&sig_gen.FieldList["TIERS"].IsNumeric,_Divers.Iif_langue(Globals.Langue,Interfaces.Langue.MC0388E,Interfaces.Langue.MC0388N,Interfaces.Langue.MC0388));
			AddCodaModeRows(table,ref index_def,"CREFCL",sig_cli.FieldList.ContainsKey("CREFCL")&&sig_cli.FieldList["CREFCL"].IsNumeric,_Divers.Iif_langue(Globals.Langue,Interfaces.Langue.MC0389E,Interfaces.Langue.MC0389N,Interfaces.Langue.MC0389));
			AddCodaModeRows(table,ref index_def,"CREFFO",sig_fou.FieldList.ContainsKey("CREFFO")&&sig_fou.FieldList["CREFFO"].IsNumeric,_Divers.Iif_langue(Globals.Langue,Interfaces.Langue.MC0390E,Interfaces.Langue.MC0390N,Interfaces.Langue.MC0390));
			AddCodaModeRows(table,ref index_def,"PIECE",true,_Divers.Iif_langue(Globals.Langue,Interfaces.Langue.MC0391E,Interfaces.Langue.MC0391N,Interfaces.Langue.MC0391));
			AddCodaModeRows(table,ref index_def,"TOPWQBIC",true,_Divers.Iif_langue(Globals.Langue,Interfaces.Langue.MC0392E,Interfaces.Langue.MC0392N,Interfaces.Langue.MC0392));
			AddCodaModeRows(table,ref index_def,"TOPWQBODET",true,_Divers.Iif_langue(Globals.Langue,Interfaces.Langue.MC0393E,Interfaces.Langue.MC0393N,Interfaces.Langue.MC0393));
			AddCodaModeRows(table,ref index_def,"TOPWQBCBIN",true,_Divers.Iif_langue(Globals.Langue,Interfaces.Langue.MC0394E,Interfaces.Langue.MC0394N,Interfaces.Langue.MC0394));
			AddCodaModeRows(table,ref index_def,"TOPWQBCBOUT",true,_Divers.Iif_langue(Globals.Langue,Interfaces.Langue.MC0395E,Interfaces.Langue.MC0395N,Interfaces.Langue.MC0395));
			AddCodaModeRows(table,ref index_def,"CPLIB",true,_Divers.Iif_langue(Globals.Langue,Interfaces.Langue.MC0396E,Interfaces.Langue.MC0396N,Interfaces.Langue.MC0396));
			AddCodaModeRows(table,ref index_def,"qwb",sig_gen.FieldList.ContainsKey("qwb")&&sig_gen.FieldList["qwb"].IsString,_Divers.Iif_langue(Globals.Langue,Interfaces.Langue.MC0351E,Interfaces.Langue.MC0351N,Interfaces.Langue.MC0351));
			AddCodaModeRows(table,ref index_def,"CLIEN",sig_cli.FieldList.ContainsKey("CLIEN")&& sig_cli.FieldList["CLIEN"].IsString,_Divers.Iif_langue(Globals.Langue,Interfaces.Langue.MC0397E,Interfaces.Langue.MC0397N,Interfaces.Langue.MC0397));
			AddCodaModeRows(table,ref index_def,"CFOU",sig_fou.FieldList.ContainsKey("CFOU")&& sig_fou.FieldList["CFOU"].IsString,_Divers.Iif_langue(Globals.Langue,Interfaces.Langue.MC0398E,Interfaces.Langue.MC0398N,Interfaces.Langue.MC0398));
			AddCodaModeRows(table,ref index_def,"CCOMEN",true,_Divers.Iif_langue(Globals.Langue,Interfaces.Langue.MC0399E,Interfaces.Langue.MC0399N,Interfaces.Langue.MC0399));
      return table;}
    /// <summary>
    /// Explicit interface members pass the calls on to the form's own Close and Name.
    /// </summary>
    void Interfaces.IExternalForm.Close(){
      Close();}
    string Interfaces.IExternalForm.Name{
      get{return Name;}
      set{Name=value;}}
    }
  }
