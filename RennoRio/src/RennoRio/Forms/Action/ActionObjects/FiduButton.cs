  /*
   * A button for an action form that reads the hosting form's current action record when it is
   * built, to fix its action type, template name, target dossier and record id. Its caption is one
   * of three strings chosen by Globals.Langue for each known type, and it disables itself when
   * there is no engine, when the command has a set value or when the type is not one of the seven
   * known types. A click sends that fixed state down one of four routes: open forms in-process,
   * send a tunnel command, run a command in another dossier, or send a formatted tunnel command
   * for another dossier. The events only forward to their subscribers.
   */
  using System;
  using System.Collections.Generic;
  using System.Data;
  using System.Text;
  using System.Windows.Forms;
  using System.Runtime.Remoting;
  using System.ComponentModel;
  using System.ComponentModel.Design;
  using System.ComponentModel.Design.Serialization;

  using MercatorApi;

  using RennoRio.MovableControls;
  using RennoRio.MovableControls.Interfaces;
  using RennoRio.MovableControls.Tools;
  using RennoRio.Forms.Accounting;
  using RennoRio.Forms.Istat;

  using DevComponents.DotNetBar;

  namespace RennoRio.Forms.Action.ActionObjects {

  [ToolboxItem(false)]
  [DesignerCategory("")]
  public class FiduButton :
  ButtonX,
  IMovableControl {
  /// <summary>
  /// Written only while empty: once a form is stored, later assignments are ignored. A null
  /// assignment leaves the field open.
  /// </summary>
  private IFormForMovableControls m_formForMovableControls;
  private bool m_userMode;
  /// <summary>
  /// Backing field for AfterDone. It is internal, so other code in the assembly can set it
  /// directly.
  /// </summary>
  internal bool afterDone;
  private List<MovableExpression> m_expressionsToRefresh;
  /// <summary>
  /// Keeps its default value when the command is empty or cannot be parsed. The caption chain then
  /// decides whether the button stays enabled.
  /// </summary>
  private FiduActionTypes m_type;
  private string m_templateName;
  private string m_actionName;
  /// <summary>
  /// Engine record id. OnClick checks its prefix and cuts fixed-width pieces from it.
  /// </summary>
  private string m_currentRecordId;

  /// <summary>
  /// Only works on an ActionForm; on any other form it throws. The early returns also skip setting
  /// AccessibleRole and ColorTable.
  /// </summary>
  public FiduButton() {
  if (MovableStatic.Form is ActionForm) {
  ActionForm f = (ActionForm)MovableStatic.Form;
  if (f.CurrentEngine == null) {
  this.Text = "";
  this.Enabled = false;
  return;
  }

  string cmd = f.CurrentEngine.ACTIONS[StringTable.StringPool.GetString(1336752)].ToString();

  // This command value leaves the button blank and disabled, and no other fields are read.
  if (cmd == StringTable.StringPool.GetString(1336761)) {
  this.Text = "";
  this.Enabled = false;
  return;
  }

  m_templateName = f.CurrentEngine.ACTTEMPL[StringTable.StringPool.GetString(1336782)].ToString();

  if (cmd != "") {
  try {
  // Enum.Parse is case-sensitive here and also accepts numeric strings. A failed parse is
  // swallowed, so m_type keeps its default.
  m_type = (FiduActionTypes)Enum.Parse(typeof(FiduActionTypes), cmd);
  }
  catch { }
  }

  m_actionName = f.CurrentEngine.ACTIONS[StringTable.StringPool.GetString(1336797)].ToString();
  m_currentRecordId = f.CurrentEngine.Id;
  }
  else {
  throw new ApplicationException(StringTable.StringPool.GetString(1336816));
  }

  this.AccessibleRole = AccessibleRole.PushButton;
  this.ColorTable = eButtonColor.Office2007WithBackground;

  // Each known type picks one of three strings by Globals.Langue. The two intrastat types add a
  // shared prefix.
  if (m_type == FiduActionTypes.DECLAR_TVA)
  this.Text = _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(1272256), StringTable.StringPool.GetString(1272277), StringTable.StringPool.GetString(1272302));
  else if (m_type == FiduActionTypes.FICHES_281)
  this.Text = _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(1213040), StringTable.StringPool.GetString(1213101), StringTable.StringPool.GetString(1213174));
  else if (m_type == FiduActionTypes.LISTIN_CEE)
  this.Text = _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(1294970), StringTable.StringPool.GetString(1295023), StringTable.StringPool.GetString(1294886));
  else if (m_type == FiduActionTypes.LISTIN_TVA)
  this.Text = _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(1301197), StringTable.StringPool.GetString(1272532), StringTable.StringPool.GetString(1272605));
  else if (m_type == FiduActionTypes.INTRASTATV)
  this.Text = StringTable.StringPool.GetString(1336907) + _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(1336928), StringTable.StringPool.GetString(1336949),
  StringTable.StringPool.GetString(1336974));
  else if (m_type == FiduActionTypes.INTRASTATA)
  this.Text = StringTable.StringPool.GetString(1336907) + _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(1336997), StringTable.StringPool.GetString(1337014),
  StringTable.StringPool.GetString(1337035));
  else if (m_type == FiduActionTypes.REPORT)
  this.Text = _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(1174065), StringTable.StringPool.GetString(1337052), StringTable.StringPool.GetString(1337052));
  else {
  // Any other type gets a fixed caption and is disabled, so OnClick cannot fire for it.
  this.Text = StringTable.StringPool.GetString(10541);
  this.Enabled = false;
  }
  }

  public IFormForMovableControls Form {
  get {
  return m_formForMovableControls;
  }
  set {
  if (m_formForMovableControls == null)
  m_formForMovableControls = value;
  }
  }

  public bool UserMode {
  get {
  return m_userMode;
  }
  set {
  m_userMode = value;
  }
  }

  public bool AfterDone {
  get {
  return afterDone;
  }
  set {
  afterDone = value;
  }
  }

  public List<MovableExpression> ExpressionsToRefresh {
  get {
  return m_expressionsToRefresh;
  }
  set {
  m_expressionsToRefresh = value;
  }
  }

  /// <summary>
  /// True only when the multi-dossier table is loaded and the current dossier id equals the base
  /// id.
  /// </summary>
  public static bool IsInstanciable() {
  return Globals.MultiDossiersTable != null &&
  Globals.MultiDossiersIdValue == Globals.IdFiduBaseValue;
  }

  #region Events

  public delegate void AfterReadHandler(object sender, EventArgs e);

  [Browsable(true)]
  [Category("Mercator")]
  [Description("After reading current record value")]
  public event AfterReadHandler AfterRead;

  public virtual void OnAfterRead(EventArgs e) {
  if (AfterRead != null) AfterRead(this, e);
  }

  public delegate void BeforeWriteHandler(object sender, EventArgs e);

  [Browsable(true)]
  [Category("Mercator")]
  [Description("Before writing current record value")]
  public event BeforeWriteHandler BeforeWrite;

  public virtual void OnBeforeWrite(EventArgs e) {
  if (BeforeWrite != null) BeforeWrite(this, e);
  }

  public delegate void AfterWriteHandler(object sender, EventArgs e);

  [Browsable(true)]
  [Category("Mercator")]
  [Description("After writing current record value")]
  public event AfterWriteHandler AfterWrite;

  public virtual void OnAfterWrite(EventArgs e) {
  if (AfterWrite != null) AfterWrite(this, e);
  }

  /// <summary>
  /// base.OnClick runs first, so Click subscribers see the click before the dispatch starts.
  /// </summary>
  protected override void OnClick(EventArgs e) {
  base.OnClick(e);

  // Base dossier with IsMajuroFlag set: the forms open in-process. The method returns even when no
  // type matches, so the later branches never run.
  if (m_actionName == Globals.IdFiduBaseValue) {
  if (Globals.IsMajuroFlag) {
  if (m_type == FiduActionTypes.DECLAR_TVA) {
  AccoutingTvaDeclForm.ShowStatic("", "", "");
  }
  else if (m_type == FiduActionTypes.FICHES_281) {
  Globals.MainInstance.ShowExternalForm("", StringTable.StringPool.GetString(1335367), StringTable.StringPool.GetString(1231975));
  }
  else if (m_type == FiduActionTypes.LISTIN_CEE) {
  AccoutingIntracommForm.ShowStatic("", "");
  }
  else if (m_type == FiduActionTypes.LISTIN_TVA) {
  AccoutingListingForm.ShowStatic();
  }
  else if (m_type == FiduActionTypes.INTRASTATV) {
  IstatDataForm.ShowStatic(IstatDataForm.IntrastatEnum.Dispatches);
  }
  else if (m_type == FiduActionTypes.INTRASTATA) {
  IstatDataForm.ShowStatic(IstatDataForm.IntrastatEnum.Arrivals);
  }
  else if (m_type == FiduActionTypes.REPORT) {
  Globals.MainInstance.ReportingDo(StringTable.StringPool.GetString(758378), m_templateName);
  }
  return;
  }
  }

  // Reached for the base dossier when IsMajuroFlag is off. If the tunnel is null, control falls
  // through, and the condition below is then false, so the click does nothing.
  if (m_actionName == Globals.IdFiduBaseValue && Globals.TunnelInstance != null) {
  string s = null;

  if (m_type == FiduActionTypes.DECLAR_TVA)
  s = StringTable.StringPool.GetString(1335474);
  else if (m_type == FiduActionTypes.FICHES_281)
  s = StringTable.StringPool.GetString(1335507);
  else if (m_type == FiduActionTypes.LISTIN_CEE)
  s = StringTable.StringPool.GetString(1335548);
  else if (m_type == FiduActionTypes.LISTIN_TVA)
  s = StringTable.StringPool.GetString(1335589);
  else if (m_type == FiduActionTypes.INTRASTATV)
  s = StringTable.StringPool.GetString(1335628);
  else if (m_type == FiduActionTypes.INTRASTATA)
  s = StringTable.StringPool.GetString(1335675);
  else if (m_type == FiduActionTypes.REPORT)
  Globals.MainInstance.ReportingDo(StringTable.StringPool.GetString(758378), m_templateName);

  // REPORT runs the report directly and leaves s null, so no tunnel command is sent for it.
  if (s != null) {
  Globals.TunnelInstance.UseBeginInvoke = true;
  Globals.TunnelInstance.DoCmd(s, true);
  }
  return;
  }

  // Another dossier with IsMajuroFlag set. param stays null unless the record id starts with one
  // of two prefixes.
  if (m_actionName != Globals.IdFiduBaseValue && Globals.IsMajuroFlag) {
  string[] param = null;

  if (!string.IsNullOrEmpty(m_currentRecordId)) {
  if (m_currentRecordId.StartsWith(StringTable.StringPool.GetString(1335722))) {
  // The same Api.Ident value keys the objects passed through PassGlobalsParamsObjects and is also
  // embedded in param.
  string idobjx = Api.Ident();

  // Takes characters 10–19 and 20–39. Substring throws ArgumentOutOfRangeException if the id is
  // shorter than 40.
  Globals.StarterMainFormInstance.PassGlobalsParamsObjects(idobjx, new object[] { m_currentRecordId.Substring(10, 10), StringTable.StringPool.GetString(772097) + m_currentRecordId.Substring(20, 20) });
  param = new string[] { StringTable.StringPool.GetString(1335743) + idobjx + StringTable.StringPool.GetString(16911) };
  }
  }

  // Tried only when the first prefix did not match. It needs at least 30 characters: a
  // 36-character id gives c0 = chars 10–19, c1 = chars 20–29 and cl = the last 6.
  if (param == null && !string.IsNullOrEmpty(m_currentRecordId)) {
  if (m_currentRecordId.StartsWith(StringTable.StringPool.GetString(1335802))) {
  string c0 = m_currentRecordId.Substring(10, 10);
  string c1 = m_currentRecordId.Substring(20, 10);
  string cl = m_currentRecordId.Substring(30);

  string idobjx = Api.Ident();

  // c0 loses its trailing padding, and cl and c1 are joined into the first object between fixed
  // strings.
  Globals.StarterMainFormInstance.PassGlobalsParamsObjects(idobjx, new object[] { StringTable.StringPool.GetString(762950) + cl + StringTable.StringPool.GetString(1335823) + c1 + StringTable.StringPool.GetString(28133), c0.TrimEnd() });
  param = new string[] { StringTable.StringPool.GetString(1335850) + idobjx + StringTable.StringPool.GetString(16911) };
  }
  }

  // Each type maps to a fixed command for the target dossier. param is passed as built, which may
  // be null.
  if (m_type == FiduActionTypes.DECLAR_TVA) {
  Globals.StarterMainFormInstance.RunCmdInDossier(m_actionName, new string[] { StringTable.StringPool.GetString(1335925) }, param);
  }
  else if (m_type == FiduActionTypes.FICHES_281) {
  string idobjx = Api.Ident();
  // Passes the same three values as the in-process FICHES_281 call, under a new Api.Ident key
  // embedded in the command.
  Globals.StarterMainFormInstance.PassGlobalsParamsObjects(idobjx, new string[] { "", StringTable.StringPool.GetString(1335367), StringTable.StringPool.GetString(1231975) });
  Globals.StarterMainFormInstance.RunCmdInDossier(m_actionName, new string[] { StringTable.StringPool.GetString(1335968) + idobjx + StringTable.StringPool.GetString(16911) }, param);
  }
  else if (m_type == FiduActionTypes.LISTIN_CEE) {
  Globals.StarterMainFormInstance.RunCmdInDossier(m_actionName, new string[] { StringTable.StringPool.GetString(1336045) }, param);
  }
  else if (m_type == FiduActionTypes.LISTIN_TVA) {
  Globals.StarterMainFormInstance.RunCmdInDossier(m_actionName, new string[] { StringTable.StringPool.GetString(1336090) }, param);
  }
  else if (m_type == FiduActionTypes.INTRASTATV) {
  Globals.StarterMainFormInstance.RunCmdInDossier(m_actionName, new string[] { StringTable.StringPool.GetString(1336139) }, param);
  }
  else if (m_type == FiduActionTypes.INTRASTATA) {
  Globals.StarterMainFormInstance.RunCmdInDossier(m_actionName, new string[] { StringTable.StringPool.GetString(1336176) }, param);
  }
  else if (m_type == FiduActionTypes.REPORT) {
  // The template name is placed between two fixed strings.
  Globals.StarterMainFormInstance.RunCmdInDossier(m_actionName, new string[] { StringTable.StringPool.GetString(1336213) + m_templateName + StringTable.StringPool.GetString(1336264)}, param);
  }
  }
  else if (m_actionName != Globals.IdFiduBaseValue && Globals.TunnelInstance != null) {
  string s = null;

  if (m_type == FiduActionTypes.DECLAR_TVA) {
  s = string.Format(StringTable.StringPool.GetString(1336269), Api.UnquoteFox(m_actionName.PadRight(10)), StringTable.StringPool.GetString(1335474));
  }
  else if (m_type == FiduActionTypes.FICHES_281) {
  s = string.Format(StringTable.StringPool.GetString(1336269), Api.UnquoteFox(m_actionName.PadRight(10)), StringTable.StringPool.GetString(1335507));
  }
  else if (m_type == FiduActionTypes.LISTIN_CEE) {
  s = string.Format(StringTable.StringPool.GetString(1336269), Api.UnquoteFox(m_actionName.PadRight(10)), StringTable.StringPool.GetString(1335548));
  }
  else if (m_type == FiduActionTypes.LISTIN_TVA) {
  s = string.Format(StringTable.StringPool.GetString(1336269), Api.UnquoteFox(m_actionName.PadRight(10)), StringTable.StringPool.GetString(1335589));
  }
  else if (m_type == FiduActionTypes.INTRASTATV) {
  // The intrastat types use their own command strings here, not those of the base tunnel route.
  s = string.Format(StringTable.StringPool.GetString(1336269), Api.UnquoteFox(m_actionName.PadRight(10)), StringTable.StringPool.GetString(1336360));
  }
  else if (m_type == FiduActionTypes.INTRASTATA) {
  s = string.Format(StringTable.StringPool.GetString(1336269), Api.UnquoteFox(m_actionName.PadRight(10)), StringTable.StringPool.GetString(1336407));
  }
  else if (m_type == FiduActionTypes.REPORT) {
  s = string.Format(StringTable.StringPool.GetString(1336269), Api.UnquoteFox(m_actionName.PadRight(10)), string.Format(StringTable.StringPool.GetString(1336454), m_templateName));
  }

  // The prefix depends on the record id: without one a fixed prefix is added, and with one the id
  // sits between two fixed strings.
  if (s != null) {
  if (string.IsNullOrEmpty(m_currentRecordId))
  s = StringTable.StringPool.GetString(1336543) + s;
  else
  s = StringTable.StringPool.GetString(1336622) + m_currentRecordId + StringTable.StringPool.GetString(1336725) + s;

  // UseBeginInvoke is set before every DoCmd call on this route too.
  Globals.TunnelInstance.UseBeginInvoke = true;
  Globals.TunnelInstance.DoCmd(s, true);
  }
  }
  }

  #endregion

  #region IMovableControl

  /// <summary>
  /// The explicit interface members forward to the underlying control's own properties.
  /// </summary>
  string IMovableControl.Name {
  get {
  return this.Name;
  }
  set {
  this.Name = value;
  }
  }

  /// <summary>
  /// Uses base.Enabled, so the interface toggles the control itself.
  /// </summary>
  bool IMovableControl.Enabled {
  set {
  base.Enabled = value;
  }
  get {
  return base.Enabled;
  }
  }

  Control IMovableControl.Parent {
  set {
  base.Parent = value;
  }
  get {
  return base.Parent;
  }
  }

  /// <summary>
  /// Returns whether the control actually received focus.
  /// </summary>
  bool IMovableControl.Focus() {
  return base.Focus();
  }
  #endregion
  }
  }
