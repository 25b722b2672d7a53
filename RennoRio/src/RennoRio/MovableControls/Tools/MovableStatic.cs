/*
 * Shared static state for the movable-controls editor: the active form, the database connection
 * and transaction, the tool boxes, the highlighter and the field lists. Assigning
 * PropertyGridSelectedObject clears the old highlight and shows the new exposer in the property
 * tool box. It then builds the hidden-property list from the object type, the form type and
 * version numbers, highlights the control in orange, enables the remove button and retitles the
 * tool box. askDevice chooses the device whose customization is edited, stores it in idDevice, and
 * can copy another device's controls into a device used for the first time.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Validator;
using MercatorApi;
using RennoRio.Forms;
using RennoRio.Forms.Action;
using RennoRio.Forms.Billing;
using RennoRio.Forms.Sig;
using RennoRio.MovableControls.Interfaces;

namespace RennoRio.MovableControls.Tools {
    #region MovableStatic

    internal static partial class MovableStatic {

        #region ProperyGrid

        /// <summary>
        /// Returns null whenever the properties tool box is missing, being disposed or hidden, so
        /// every caller below must treat a null grid as "nothing to show".
        /// </summary>
        internal static PropertyGrid PropertyGrid {
            get {
                if (toolBoxProperties == null || toolBoxProperties.Disposing || !toolBoxProperties.Visible)
                    return null;

                return toolBoxProperties.advPropertyGrid1;
            }
        }

        /// <summary>
        /// Exposes the grid's selection; when the grid is unavailable the getter yields null and
        /// the setter does nothing.
        /// </summary>
        internal static object PropertyGridSelectedObject {
            get {
                if (PropertyGrid == null) return null;
                return PropertyGrid.SelectedObject;
            }
            set {
                if (PropertyGrid == null) return;

                //Remove highlighter if exist
                if (PropertyGrid.SelectedObject != null) {
                    // The previous selection is taken to be a PropExposer; its control loses the
                    // highlight before the new object is assigned, so at most one control stays
                    // orange.
                    var selectedExp = (PropExposer)PropertyGrid.SelectedObject;
                    if (selectedExp.Control != null) {
                        var selectedCtl = (Control)selectedExp.Control;
                        highlighter.SetHighlightColor(selectedCtl, eHighlightColor.None);
                    }

                }

                // Assigned before any IgnoredProperties changes, so the checks that follow read
                // the new selection through PropertyGrid.SelectedObject.
                PropertyGrid.SelectedObject = value;
                if (PropertyGrid.SelectedObject != null) {
                    //Highlight new selected object
                    PropExposer newExp = (PropExposer)PropertyGrid.SelectedObject;

                    if (newExp.Control != null) {
                        Control newCtl = (Control)newExp.Control;

                        // Object exposers get a fresh list chosen by ObjectType; for example
                        // "GridColumn" starts with SortToolTip, Items and SortSequenceToolTip,
                        // while unknown types hide all four of Items, SortToolTip,
                        // SortSequenceToolTip and Item.
                        if (newExp is ObjectPropExposer) {
                            var objpe = ((ObjectPropExposer)newExp);
                            if (objpe.ObjectType == "ColumnHeader")
                                PropertyGrid.IgnoredProperties = new[] { "Items" };
                            else if (objpe.ObjectType == "GridColumn") {
                                PropertyGrid.IgnoredProperties = new[] { "SortToolTip", "Items", "SortSequenceToolTip" };
                            }
                            else if (objpe.ObjectType == "GridCheckBoxXEditControl") {
                                PropertyGrid.IgnoredProperties = new[] { "SortToolTip", "SortSequenceToolTip", "Item" };
                            }
                            else {
                                PropertyGrid.IgnoredProperties = new[] { "Items", "SortToolTip", "SortSequenceToolTip", "Item" };
                            }

                            // CaptionFormat stays visible only when all three hold: version 850 or
                            // later, an ActionForm, and a GridColumn; with version 849 it is
                            // hidden whatever the form. A null Form fails the "is" test, so the
                            // property is hidden.
                            if (Globals.VersionNumber < 850 || !(Form is ActionForm) ||
                                objpe.ObjectType != EnumMovableObject.GridColumn.ToString())
                                PropertyGrid.IgnoredProperties =
                                    Api.StringArrayAdd(PropertyGrid.IgnoredProperties, "CaptionFormat");

                            // NumberFormat is kept only for GridColumnW on a BillingForm from
                            // version 860 on.
                            if (Globals.VersionNumber < 860 || !(Form is BillingForm) ||
                                objpe.ObjectType != EnumMovableObject.GridColumnW.ToString())
                                PropertyGrid.IgnoredProperties =
                                    Api.StringArrayAdd(PropertyGrid.IgnoredProperties, "NumberFormat");

                            // ValueLabel is kept only for GridColumnR on a BillingForm; no version
                            // test applies here.
                            if (!(Form is BillingForm) || objpe.ObjectType != EnumMovableObject.GridColumnR.ToString())
                                PropertyGrid.IgnoredProperties =
                                    Api.StringArrayAdd(PropertyGrid.IgnoredProperties, "ValueLabel");
                        }
                        else
                            PropertyGrid.IgnoredProperties = new string[] { };

                        // Items is shown only on a SigForm; the Contains test stops a second
                        // "Items" entry when the type-based list already holds one.
                        if (!(Form is SigForm))
                            if (!Api.StringArrayContains(PropertyGrid.IgnoredProperties, "Items"))
                                PropertyGrid.IgnoredProperties = Api.StringArrayAdd(PropertyGrid.IgnoredProperties, "Items");

                        // These three layout and read-only properties are shown only when editing
                        // an ActionForm.
                        if (!(Form is ActionForm)) {
                            PropertyGrid.IgnoredProperties = Api.StringArrayAdd(PropertyGrid.IgnoredProperties, "ControlsWidth");
                            PropertyGrid.IgnoredProperties = Api.StringArrayAdd(PropertyGrid.IgnoredProperties, "IsThinHeight");
                            PropertyGrid.IgnoredProperties = Api.StringArrayAdd(PropertyGrid.IgnoredProperties, "ReadOnlyByMercator");
                        }

                        // The highlighter draws inside the control's parent, so its container is
                        // moved to that parent before the control is coloured.
                        highlighter.ContainerControl = newCtl.Parent;
                        highlighter.LicenseKey = "YOUR-DOTNETBAR-LICENSE-KEY";
                        highlighter.SetHighlightColor(newCtl, eHighlightColor.Orange);
                    }
                    else if (PropertyGrid.SelectedObject is ITabItemExposer) {
                        PropertyGrid.IgnoredProperties = Api.StringArrayAdd(PropertyGrid.IgnoredProperties, "ReadOnlyByMercator");

                        // Below Mercator version 870 the three escape-related options are hidden;
                        // from 870 on only BackwardMovingOnlyWithEscape depends on the tab's flow
                        // direction.
                        if (Globals.MercatorVersion < 870) {
                            PropertyGrid.IgnoredProperties = Api.StringArrayAdd(PropertyGrid.IgnoredProperties, "CreatesWithEscape");
                            PropertyGrid.IgnoredProperties = Api.StringArrayAdd(PropertyGrid.IgnoredProperties, "NeedsWarning");
                            PropertyGrid.IgnoredProperties = Api.StringArrayAdd(PropertyGrid.IgnoredProperties, "BackwardMovingOnlyWithEscape");
                        }
                        else {
                            var tabItemExposer = (ITabItemExposer)PropertyGrid.SelectedObject;
                            // TopDown flow hides BackwardMovingOnlyWithEscape and any other
                            // direction removes it from the list; the Contains tests avoid
                            // duplicate entries and removing something that is absent.
                            if (tabItemExposer.FlowDirection == FlowDirection.TopDown) {
                                if (!Api.StringArrayContains(PropertyGrid.IgnoredProperties, "BackwardMovingOnlyWithEscape"))
                                    PropertyGrid.IgnoredProperties = Api.StringArrayAdd(PropertyGrid.IgnoredProperties, "BackwardMovingOnlyWithEscape");
                            }
                            else if (tabItemExposer.FlowDirection != FlowDirection.TopDown) {
                                if (Api.StringArrayContains(PropertyGrid.IgnoredProperties, "BackwardMovingOnlyWithEscape"))
                                    PropertyGrid.IgnoredProperties = Api.StringArrayRemove(PropertyGrid.IgnoredProperties, "BackwardMovingOnlyWithEscape");
                            }
                        }
                    }
                }

                // Remove is enabled whenever there is a single selection or a multi-selection.
                PropertyGrid.buttonRemove.Enabled = PropertyGrid.SelectedObject != null || PropertyGrid.SelectedObjects != null;

                // Titles the tool box after the single selected object; with no or several objects
                // it falls back to the general caption.
                if (PropertyGrid.ParentForm != null)
                    if (PropertyGrid.SelectedObject != null)
                        PropertyGrid.ParentForm.Text = objectName(PropertyGrid.SelectedObject.GetType().ToString());
                    else if (PropertyGrid.SelectedObjects != null && PropertyGrid.SelectedObjects.Length == 1)
                        PropertyGrid.ParentForm.Text = objectName(PropertyGrid.SelectedObjects[0].GetType().ToString());
                    else
                        PropertyGrid.ParentForm.Text = "Mercator 2.0 general properties";
            }
        }

        /// <summary>
        /// Turns a type name into a caption: tab item exposers get a fixed caption, others use the
        /// text that Api.StrExtract takes between "_" and "PropExposer", followed by " parameters".
        /// </summary>
        private static string objectName(string type) {
            return type.EndsWith("ITabItemExposer")
                ? "TabControl.TabStrip.RKTabItem parameters"
                : Api.StrExtract(type, "_", "PropExposer") + " parameters";
        }

        #endregion ProperyGrid
        #region Modif

        /// <summary>
        /// Flag shared across the editor; it starts false.
        /// </summary>
        internal static bool Modif = false;

        #endregion Modif
        #region bleuProParam

        internal static BleuProParam bleuProParam = null;

        #endregion bleuProParam
        #region dtLignes

        internal static DataTable dtLignes = null;

        #endregion dtLignes
        #region idDevice
        /// <summary>
        /// Device chosen by askDevice: null when the database has no devices or the choice was
        /// cancelled, "*" for the create entry, otherwise the selected id.
        /// </summary>
        internal static string idDevice = null;

        /// <summary>
        /// Returns true when editing may go on with idDevice set; false on a cancelled dialog, a
        /// failed query or a failed copy.
        /// </summary>
        internal static bool askDevice(string moduleWithoutDot, bool forDelete) {

            //Databases without devices
            if (Globals.Devices == null || Globals.Devices.Rows.Count == 0) {
                idDevice = null;
                return true;
            }

            //First we ask to the user which Device to use
            DataTable dt1 = new DataTable();
            dt1.Columns.Add("idDevice", typeof(string));
            dt1.Columns.Add("LibDevice", typeof(string));
            // The "*" row is added first and is also the dialog's default value, so it is
            // preselected; its label follows Globals.Langue.
            DataRow dr1 = dt1.Rows.Add(new[] { "*", _Divers.Iif_langue(Globals.Langue, "Création", "Aanmaken", "Create") });

            foreach (DataRow dr in Globals.Devices.Rows)
                dt1.Rows.Add(dr["idDevice"], dr["LibDevice"]);


            string res = Dialogs.AskList(
                _Divers.Iif_langue(Globals.Langue, "Choix de la machine", "Selectie van de machine", "Device Selection"),
                "", "" + Globals.Langue + "", "*", null, dt1, false, true);

            if (string.IsNullOrEmpty(res)) {
                idDevice = null;
                return false;

            }

            // Choosing "*" skips every check and keeps "*" in idDevice; forDelete skips only the
            // existence check and the copy.
            if (res != "*") {

                if (!forDelete) {

                    //The user didn't select the default Device, so it's not the first customization with this device.
                    //We make a test to not have 2 times the same fieldsPar!
                    string sql =
@"select cast(case when exists(select 1
from [FIELDS " + (moduleWithoutDot ?? "").Replace("]", "]]") + @"] where [idDevice] = @idSfield) then 1 else 0 end as bit)
";

                    DataSet ds0 = Api.Zselect(Globals.RepDataValue,
                        sql,
                        new MercatorSqlParam("@idDevice", EnumDirection.Input, (object)(StarConst.AppName + moduleWithoutDot), System.Data.SqlDbType.Char),
                        new MercatorSqlParam("@idSfield", EnumDirection.Input, (object)res, System.Data.SqlDbType.Char));
                    if (ds0 == null)
                        return false;

                    // False means the chosen device has no customization rows yet, so the user
                    // picks a source device to copy from.
                    if (!Convert.ToBoolean(ds0.Tables[0].Rows[0][0])) {

                        //res does'nt contain yet this base customized, so ask if duplication ?
                        ds0 = Api.Zselect(Globals.RepDataValue,
@"select * from
(select '*' as idDevice, 'Nouveau' as LibDevice 
union
select [idDevice], [LibDevice] from [FIELDS " + (moduleWithoutDot ?? "").Replace("]", "]]") + "] ) t order by idDevice",
                       new MercatorSqlParam("@idDevice", EnumDirection.Input, (object)(StarConst.AppName + moduleWithoutDot), System.Data.SqlDbType.Char),
                       new MercatorSqlParam("@idSfield", EnumDirection.Input, (object)res, System.Data.SqlDbType.Char));
                        if (ds0 == null)
                            return false;

                        // Trailing blanks are trimmed from the fixed-width ids. The "*" create row
                        // from the first dialog is then placed at the top, inserted at index 0 or
                        // appended when the table is empty.
                        Api.TrimEndDataTable(ds0.Tables[0]);
                        DataRow dr = ds0.Tables[0].NewRow();
                        Api.DataRowMerge(dr, dt1.Rows[0]);
                        if (ds0.Tables[0].Rows.Count > 0)
                            ds0.Tables[0].Rows.InsertAt(dr, 0);
                        else
                            ds0.Tables[0].Rows.Add(dr);

                        string res2 = Dialogs.AskList(
                            _Divers.Iif_langue(Globals.Langue, "Especifique la máquina donde se encuentran las variables de partida", "Geef het device op met startvariabelen", "Please do not forget to specify the original start variables device below"),
                            "", "" + Globals.Langue + "", "*", null, ds0.Tables[0], false, true);

                        if (string.IsNullOrEmpty(res2))
                            return false;
                        // Picking "*" here means no source device, and null is passed as the
                        // source to duplicateCtl.
                        if (res2 == "*")
                            res2 = null;

                        // Copies the module's controls from device res2 to device res within the
                        // same module; if the copy fails, idDevice is left unchanged and the
                        // method returns false.
                        if (!duplicateCtl(
                            StarConst.AppName + moduleWithoutDot, res2,
                            StarConst.AppName + moduleWithoutDot, res,
                            null)
                            )
                            return false;
                    }
                }
            }

            // Reached on success paths only, including "*" and delete mode.
            idDevice = res;

            return true;
        }

        #endregion IdDevice

        #region copiedControlExposers

        internal static PropExposer[] copiedControlExposers = null;

        #endregion copiedControlExposers
        #region Form

        /// <summary>
        /// Editor form the properties are shown for; the form-type tests in the selection setter
        /// read it, so it must be set before anything is selected.
        /// </summary>
        internal static IFormForMovableControls Form = null;

        #endregion Form
        #region dicoComboDataSources

        internal static Dictionary<string, DataTable> dicoComboDataSources = null;

        #endregion dicoComboDataSources
        #region dbConn

        internal static MercatorSqlConnection dbConn = null;

        #endregion dbConn
        #region Transaction

        internal static SqlTransaction Transaction = null;

        #endregion Transaction

        #region Recno
        internal static int Recno = 0;
        #endregion Recno
        #region Lists

        internal static string[] ListFieldsNonBoolNonCombo = null;
        internal static string[] ListFieldsNonBool = null;
        internal static string[] ListFieldsBool = null;
        internal static string[] ListStandardGridId = null;
        internal static string[] ListObjects = null;
        internal static string[] ListGridColumnsSource = null;
        internal static string[] ListGridColumnsSourceReadOnly = null;
        #endregion Lists

        #region toolBoxControls

        internal static ToolBoxControls toolBoxControls = null;

        #endregion toolBoxControls
        #region toolBoxProperties

        internal static ToolBoxProperties toolBoxProperties = null;

        #endregion toolBoxProperties
        #region toolBoxLayout

        internal static ToolBoxLayout toolBoxLayout = null;

        #endregion toolBoxLayout

        #region CtlTextNFLength
        /// <summary>
        /// Four separate text lengths, each starting at 254.
        /// </summary>
        internal static int CtlTextFLength = 254;
        internal static int CtlTextNLength = 254;
        internal static int CtlTextELength = 254;
        internal static int CtlTextDLength = 254;
        #endregion CtlTextFLength

        #region Highlighter

        /// <summary>
        /// Shared by the selection setter to clear and draw highlights; it must be assigned before
        /// the first selection change.
        /// </summary>
        internal static DevComponents.DotNetBar.Validator.Highlighter highlighter = null;

        #endregion Highlighter

        #region editorIsLoading

        internal static bool editorIsLoading = false;

        #endregion editorIsLoading

        private static Point contextMenuMousePosition;

        private static Comparison<ControlParamForTabIndex> tabIndexComparison;

        #region TabIndexGrips

        internal static List<TabIndexGrip> tabIndexGrips = null;
        /// <summary>
        /// Tracks whether the tab-index grips are currently shown; starts false.
        /// </summary>
        internal static bool tabIndexGripsVisible = false;

        #endregion TabIndexGrips

        private static bool InsertInCtlTmp = false;
    }

    #endregion

}
