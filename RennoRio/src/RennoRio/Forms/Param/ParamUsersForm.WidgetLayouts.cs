/*
 * Event handlers for a grid bound to `dataTable` that move per-row settings between the currently
 * selected row (reached through the form's `CurrencyManager`) and files picked in file dialogs.
 * The item export writes four string columns of the current row either as a length-prefixed text
 * block or, when `Globals.IsMajuroFlag` is set and a query returns rows, as an XML `DataSet` that
 * also carries those query rows. The item import reads both formats back. When it reads XML,
 * `TagXmlRows` and an inline loop rewrite identifier columns with the target row's login before
 * the data is stored, and the extra rows go into `RightsTable`. The widget layout handlers save or
 * load a single XML column, or build that XML from the live widget containers when the row is the
 * current user's.
 */
using System;
using System.Data;
using System.Text;
using System.Windows.Forms;
using MercatorApi;
using RennoRio._BaseClasses;
using RennoRio.Interfaces;
using Dialogs2;

namespace RennoRio.Forms.Param
{
public partial class ParamUsersForm : BaseForm, IExternalForm, IEditMenuNew, IEditMenuDuplicate, IEditMenuDelete, IEditMenuNewDuplicateDelete, IFileMenuExport, IFileMenuImport
{
private void ExportItemsClick(object sender, EventArgs e)
{
// An empty grid has no current row to export, so the handler stops here.
if (dataTable.Rows.Count == 0) return;
CurrencyManager cm = (CurrencyManager)(BindingContext[dataTable]);
String path = Dialogs.PutFile(StringPool.GetString(1573834), _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1573937), StringPool.GetString(1573964), StringPool.GetString(1573993)), Globals.RepData, "", Globals.Langue, Globals.VersionNumber, "");
if (path == "") return;
DataSet dsData = null;
if (Globals.IsMajuroFlag)
{
// The login comes from one column and falls back to a second column when the first is an empty
// string.
String login = ((((DataRowView)cm.Current).Row[StringPool.GetString(4610)].ToString().Equals(""))) ? ((DataRowView)cm.Current).Row[StringPool.GetString(1571251)].ToString() : ((DataRowView)cm.Current).Row[StringPool.GetString(4610)].ToString();
dsData = Api.Zselect(Globals.RepData, StringPool.GetString(1574038), new MercatorApi.MercatorSqlParam(StringPool.GetString(725009), login, System.Data.SqlDbType.Char));
// A query that returns no rows counts as no data, which sends the export down the plain text
// branch.
if (dsData != null) if (dsData.Tables[0].Rows.Count == 0) dsData = null;
}
if (dsData == null)
{
// Text format: a header, then the length of each of the four columns right-aligned in a
// 10-character field, then a separator, then the four values back to back. For example, lengths 3,
// 0, 5 and 2 give the header followed by "         3         0         5         2".
StringBuilder sb = new StringBuilder(StringPool.GetString(1574216));
sb.Append(((DataRowView)cm.Current).Row[StringPool.GetString(1573698)].ToString().Length.ToString().PadLeft(10));
sb.Append(((DataRowView)cm.Current).Row[StringPool.GetString(1573760)].ToString().Length.ToString().PadLeft(10));
sb.Append(((DataRowView)cm.Current).Row[StringPool.GetString(1573777)].ToString().Length.ToString().PadLeft(10));
sb.Append(((DataRowView)cm.Current).Row[StringPool.GetString(1574245)].ToString().Length.ToString().PadLeft(10));
sb.Append(StringPool.GetString(5503));
sb.Append(((DataRowView)cm.Current).Row[StringPool.GetString(1573698)].ToString());
sb.Append(((DataRowView)cm.Current).Row[StringPool.GetString(1573760)].ToString());
sb.Append(((DataRowView)cm.Current).Row[StringPool.GetString(1573777)].ToString());
sb.Append(((DataRowView)cm.Current).Row[StringPool.GetString(1574245)].ToString());
Api.StrToFile(sb.ToString(), path);
}
else
{
// The `DataSet`, its query table and the added table are given fixed names, because the import
// checks all three names before it accepts an XML file.
dsData.DataSetName = StringPool.GetString(1574266);
dsData.Tables[0].TableName = StringPool.GetString(1436457);
DataTable dt = new DataTable(StringPool.GetString(24628));
DataColumn column;
column = dt.Columns.Add(StringPool.GetString(1573698), typeof(string));
column = dt.Columns.Add(StringPool.GetString(1573760), typeof(string));
column = dt.Columns.Add(StringPool.GetString(1573777), typeof(string));
column = dt.Columns.Add(StringPool.GetString(1574245), typeof(string));
dsData.Tables.Add(dt);
dt.Rows.Add(new object[] { ((DataRowView)cm.Current).Row[StringPool.GetString(1573698)].ToString(), ((DataRowView)cm.Current).Row[StringPool.GetString(1573760)].ToString(), ((DataRowView)cm.Current).Row[StringPool.GetString(1573777)].ToString(), ((DataRowView)cm.Current).Row[StringPool.GetString(1574245)].ToString() });
Api.DataSetToXmlFile(dsData, path);
}
}
private void ImportItemsClick(object sender, EventArgs e)
{
if (dataTable.Rows.Count == 0) return;
String path = Dialogs.GetFile(StringPool.GetString(1573834), _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1574295), StringPool.GetString(1574312), StringPool.GetString(1574325)),
Globals.RepData, false, Globals.Langue, Globals.VersionNumber, "");
// The import stops if the dialog was cancelled or the chosen file does not exist.
if (path == "" || !System.IO.File.Exists(path)) return;
CurrencyManager cm = (CurrencyManager)(BindingContext[dataTable]);
String str = Api.FileToStr(path);
// Any content that does not start with the XML marker is treated as the length-prefixed text
// format.
if (!str.StartsWith(StringPool.GetString(1574340)))
{
if (str.StartsWith(StringPool.GetString(1574266)) == false && str.StartsWith(StringPool.GetString(1574216)) == false)
{ Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(525641), StringPool.GetString(525684), StringPool.GetString(15891))); return; }
// Two headers are accepted. The three-length header needs at least 44 characters and the
// four-length header needs at least 54 characters; anything shorter is rejected before parsing.
if (str.StartsWith(StringPool.GetString(1574266))) if (str.Length < 44) { Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(525641), StringPool.GetString(525684), StringPool.GetString(15891))); return; }
if (str.StartsWith(StringPool.GetString(1574216))) if (str.Length < 54) { Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(525641), StringPool.GetString(525684), StringPool.GetString(15891))); return; }
try
{
// Length fields are read as 10-character slices at offsets 14, 24 and 34, plus offset 44 for the
// four-length header. The values start 2 characters after the last field, at offset 46 or 56.
int n1 = Int32.Parse(str.Substring(14, 10).Trim());
int n2 = Int32.Parse(str.Substring(24, 10).Trim());
int n3 = Int32.Parse(str.Substring(34, 10).Trim());
int n4 = 0;
if (str.StartsWith(StringPool.GetString(1574216))) n4 = Int32.Parse(str.Substring(44, 10).Trim());
int deb = 46 + ((str.StartsWith(StringPool.GetString(1574216))) ? 10 : 0);
str = str.Substring(deb, str.Length - deb);
String s1 = "";
String s2 = "";
String s3 = "";
String s4 = "";
// Each value is cut from the front of the remaining text by its length, and a zero length leaves
// that value empty. With lengths 3, 0, 5, 2 and the body "abcdefghij", the values are "abc", "",
// "defgh" and "ij".
if (n1 > 0) { s1 = str.Substring(0, n1); str = str.Substring(n1, str.Length - n1); }
if (n2 > 0) { s2 = str.Substring(0, n2); str = str.Substring(n2, str.Length - n2); }
if (n3 > 0) { s3 = str.Substring(0, n3); str = str.Substring(n3, str.Length - n3); }
if (n4 > 0) { s4 = str.Substring(0, n4); }
((DataRowView)cm.Current).Row[StringPool.GetString(1573698)] = s1;
((DataRowView)cm.Current).Row[StringPool.GetString(1573760)] = s2;
((DataRowView)cm.Current).Row[StringPool.GetString(1573777)] = s3;
((DataRowView)cm.Current).Row[StringPool.GetString(1574245)] = s4;
// All parsing and slicing finish before any column of the row is written. A bad number or a body
// that is too short therefore lands in the catch block and leaves the row unchanged.
Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(526476), StringPool.GetString(526563), StringPool.GetString(526650)));
return;
}
catch (Exception em) { Dialogs.Stop(em.Message); return; }
}
else
{
// XML path: the file must parse into a `DataSet` whose name and two table names match the ones the
// export writes.
DataSet ds = Api.DataSetFromXmlFile(path);
if (ds == null)
{ Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(525641), StringPool.GetString(525684), StringPool.GetString(15891))); return; }
if (ds.DataSetName != StringPool.GetString(1574266) || ds.Tables.Count != 2 || ds.Tables[0].TableName != StringPool.GetString(1436457) || ds.Tables[1].TableName != StringPool.GetString(24628))
{ Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(525641), StringPool.GetString(525684), StringPool.GetString(15891))); return; }
// The login is chosen the same way as in the export. Each of the four stored XML strings is
// re-tagged with it through `TagXmlRows`.
String login = ((((DataRowView)cm.Current).Row[StringPool.GetString(4610)].ToString().Equals(""))) ? ((DataRowView)cm.Current).Row[StringPool.GetString(1571251)].ToString() : ((DataRowView)cm.Current).Row[StringPool.GetString(4610)].ToString();
((DataRowView)cm.Current).Row[StringPool.GetString(1573698)] = TagXmlRows(ds.Tables[1].Rows[0][StringPool.GetString(1573698)].ToString(), login);
((DataRowView)cm.Current).Row[StringPool.GetString(1573760)] = TagXmlRows(ds.Tables[1].Rows[0][StringPool.GetString(1573760)].ToString(), login);
((DataRowView)cm.Current).Row[StringPool.GetString(1573777)] = TagXmlRows(ds.Tables[1].Rows[0][StringPool.GetString(1573777)].ToString(), login);
((DataRowView)cm.Current).Row[StringPool.GetString(1574245)] = TagXmlRows(ds.Tables[1].Rows[0][StringPool.GetString(1574245)].ToString(), login);
if (ds.Tables[0].Rows.Count > 0)
{
// Each imported rights row gets its identifier rebuilt as a fixed prefix, the login, a separator
// and the last 5 characters of the old value. For example, an old value ending in "00042" keeps
// "00042" after the new login.
foreach (DataRow dr in ds.Tables[0].Rows) dr[StringPool.GetString(4610)] = StringPool.GetString(1574353) + login + StringPool.GetString(100433) + Api.Right(dr[StringPool.GetString(4610)].ToString(), 5);
// When `RightsTable` does not exist yet, it becomes a copy of the imported table, schema included.
// Otherwise the rows are appended to the existing table.
if (RightsTable == null) RightsTable = ds.Tables[0].Copy();
else
{
foreach (DataRow dr in ds.Tables[0].Rows) RightsTable.ImportRow(dr);
}
}
Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(526476), StringPool.GetString(526563), StringPool.GetString(526650)));
}
}
private void ExportSelectedClick(object sender, EventArgs e)
{
if (dataTable.Rows.Count == 0) return;
String path = Dialogs.PutFile(StringPool.GetString(1574362), _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1574467), StringPool.GetString(1574496), StringPool.GetString(1574531)),
Globals.RepData, "", Globals.Langue, Globals.VersionNumber, "");
if (path == "") return;
CurrencyManager cm = (CurrencyManager)(BindingContext[dataTable]);
// For the logged-in user's own row, the export writes the layout currently on screen instead of
// the stored column value.
if (((DataRowView)cm.Current).Row[StringPool.GetString(4610)].ToString() == Globals.UserIdValue)
{
Api.StrToFile(BuildWidgetLayoutXml(), path);
return;
}
Api.StrToFile(((DataRowView)cm.Current).Row[StringPool.GetString(739201)].ToString(), path);
}
private String BuildWidgetLayoutXml()
{
DataTable dt = new DataTable(StringPool.GetString(1574582));
DataColumn c0 = dt.Columns.Add(StringPool.GetString(1574597), typeof(String));
DataColumn c1 = dt.Columns.Add(StringPool.GetString(1574606), typeof(System.Drawing.Point));
DataColumn c2 = dt.Columns.Add(StringPool.GetString(1574623), typeof(String));
DataColumn c3 = dt.Columns.Add(StringPool.GetString(1574642), typeof(System.Drawing.Size));
// Child controls of `Hublot` are walked from the last index to the first, so the rows appear in
// the reverse of the collection order. Controls that are not widget containers are skipped.
for (int i = Globals.StarterMainFormInstance.Hublot.Controls.Count - 1; i >= 0; i--)
{
Control item = Globals.StarterMainFormInstance.Hublot.Controls[i];
if (item is RennoRio.Widgets.WidgetContainer)
{
RennoRio.Widgets.WidgetContainer wdg = (RennoRio.Widgets.WidgetContainer)item;
// When a widget does not keep its size, `Size.Empty` is stored in place of its real size.
DataRow r0 = dt.Rows.Add(new object[] { wdg.File, wdg.Location, wdg.ClassName, wdg.SaveSize ? wdg.Size : System.Drawing.Size.Empty });
}
}
// An empty string means there are no widgets, which the layout import also accepts as a valid
// value.
if (dt.Rows.Count == 0) return "";
return Api.DataTableToXmlString(dt);
}
private void ImportWidgetLayoutClick(object sender, EventArgs e)
{
if (dataTable.Rows.Count == 0) return;
String path = Dialogs.GetFile(StringPool.GetString(1574651), StringPool.GetString(1574754),
Globals.RepData, false, Globals.Langue, Globals.VersionNumber, "");
if (path == "" || !System.IO.File.Exists(path)) return;
CurrencyManager cm = (CurrencyManager)(BindingContext[dataTable]);
// `TrimEnd` with an empty character array strips trailing white space.
String s0 = Api.FileToStr(path).TrimEnd(new char[] { });
// Only an empty file, or text that starts with the XML marker and contains the required element
// text, is stored. Everything else is rejected with the error message.
if (s0.Equals("") || (s0.StartsWith(StringPool.GetString(1574340)) && s0.Contains(StringPool.GetString(1574773))))
{
((DataRowView)cm.Current).Row[StringPool.GetString(739201)] = s0;
// Loading a layout into the current user's own row switches the form to read-only.
if (((DataRowView)cm.Current).Row[StringPool.GetString(4610)].ToString() == Globals.UserIdValue) this.IsReadOnly = true;
Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(526476), StringPool.GetString(526563), StringPool.GetString(526650)));
return;
}
Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(525641), StringPool.GetString(525684), StringPool.GetString(15891)));
}
private String TagXmlRows(String xml, String login)
{
// Empty input and one specific pool string are returned unchanged, without any parsing.
if (xml == "" || xml == StringPool.GetString(1574828)) return xml;
DataSet ds = Api.DataSetFromXmlString(xml);
// The XML is also returned unchanged when it cannot be parsed or its first table lacks the
// identifier column.
if (ds == null || !ds.Tables[0].Columns.Contains(StringPool.GetString(1574839)))
{ return xml; }
DataRow[] drs = ds.Tables[0].Select(StringPool.GetString(1574860));
// Only rows matched by the filter expression are re-tagged, using the same prefix, login,
// separator and last-5-characters rule as the rights rows.
if (drs.Length > 0) foreach (DataRow dr in drs) dr[StringPool.GetString(1574839)] = StringPool.GetString(1574353) + login + StringPool.GetString(100433) + Api.Right(dr[StringPool.GetString(1574839)].ToString(), 5);
return Api.DataTableToXmlString(ds.Tables[0]);
}
}
}
