/*
 * Builds a form's movable controls from rows of the MOVABLECONTROLLIST table, either loading those
 * rows itself or using a supplied DataTable. Each row is first turned into a parameter object by
 * reflection. In param mode that object is placed on its container as is. In normal mode it picks
 * a runtime control type, copies its properties into a new instance of that type and registers it
 * in Form.MovableControls. Param mode then links attached rectangles with RectanglesAttach
 * markers, while normal mode runs passes that drop label-only containers and unkept tabs, chain
 * EnterStop controls, wrap attached rectangles in split containers, and wire validators, VAT,
 * inline-browser and line handling.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;


using RennoRio;
using RennoRio.MovableControls;
using RennoRio.MovableControls.Interfaces;
using RennoRio.Validators;

using MercatorConverter;
using StringConverter = MercatorConverter.StringConverter;
using MercatorApi;

using RennoRio.Forms.Booking;
using RennoRio.Forms.Billing;
using RennoRio.Forms.Sig;
using RennoRio.Forms.Sig.SigObjects;
using RennoRio.Forms.Inventory;
using RennoRio.Forms.Inventory.InventoryObjects;
using RennoRio.Sig;
using RennoRio._BaseClasses;

using RennoRio.Forms.Transfer;
using TabItem = DevComponents.DotNetBar.TabItem;
namespace RennoRio.MovableControls.Tools
{
    internal static partial class MovableStatic
    {
        /// <summary>
        /// IsParamMode chooses between placing the parameter objects themselves and building
        /// runtime controls from them. dt may be null, in which case the rows for Form.Smodule are
        /// queried here. Form, Api and dbConn are static members of this partial class, so Form
        /// must refer to the target form before the call.
        /// </summary>
        internal static void ReadFromCtl(bool IsParamMode, DataTable dt)
        {
            // With no table supplied, the CTLPARAM value to select is worked out first. A
            // BillingForm always overrides it with TICKETEDIT. A TransferForm overrides it with
            // TICKETTRANSFER only when the site name is SIEGE.
            if (dt == null)
            {
                // GetDeviceStatus receives FORM_ plus the module and the mode flag, and its answer
                // becomes the CTLPARAM filter unless one of the form checks below replaces it.
                string wCtl = _Divers.GetDeviceStatus("FORM_" + Form.Smodule, IsParamMode);
                if (Form is BillingForm) wCtl = "TICKETEDIT";
                else if (Form is TransferForm)
                {
                    // On a TransferForm at any other site, the GetDeviceStatus value stays.
                    if (Globals.NomSiteValue == "SIEGE") wCtl = "TICKETTRANSFER";
                }
                // Rows are ordered by POSI alone when any tab hosts a MovablePageFlow, otherwise
                // by SMODULE then POSI. Controls are added in row order, so this ordering decides
                // the order in which they enter their containers and Form.MovableControls.
                string wsql = "SELECT * FROM MOVABLECONTROLLIST (NOLOCK) WHERE SMODULE = @SMODULE and CTLPARAM=@CTLPARAM " + (Form.TabStrip.Tabs.Cast<TabItem>().Any(f => f.AttachedControl is MovablePageFlow) ? "ORDER BY POSI" : "ORDER BY SMODULE,POSI");
                // Both parameters are sent as SQL Char values. A null DataSet from Zselect ends
                // the method before layout is suspended, so no control is created.
                DataSet wds = Api.Zselect(dbConn, wsql, new MercatorApi.MercatorSqlParam("@SMODULE", Form.Smodule, SqlDbType.Char), new MercatorApi.MercatorSqlParam("@CTLPARAM", wCtl, SqlDbType.Char));
                if (wds == null) return;
                dt = wds.Tables[0];
                // Api.TrimEndDataTable runs on the loaded table only when the NOLOCK helper value
                // ends with ROWLOCK. A table passed in by the caller is never given to it.
                if (Globals.HelperInstance["NOLOCK"].EndsWith("ROWLOCK")) Api.TrimEndDataTable(dt);
            }
            // Paired with the ResumeLayout(false) at the end, so the many Controls.Add calls below
            // don't each trigger a layout pass.
            Form.SuspendLayout();
            // Created only in param mode. It maps CTLID to each MovableRectangleParam so
            // attachments can be resolved after every row exists. It stays null otherwise, which
            // is why its later use is guarded by IsParamMode.
            Dictionary<string, MovableRectangleParam> wDicMovablerectangleParam = null;
            if (IsParamMode) wDicMovablerectangleParam = new Dictionary<string, MovableRectangleParam>();

            foreach (DataRow row in dt.Rows)
            {
                // Rows whose CTLPARAM is exactly PARAM are skipped in both modes.
                if (row["CTLPARAM"].ToString() != "PARAM")
                {
                    // Any CTLPARAM starting with BREAD is rewritten to BREAD in the row itself, so
                    // a caller-supplied table is changed too. The parameter object created below
                    // reads the normalized value.
                    if (row["CTLPARAM"].ToString().StartsWith("BREAD")) row["CTLPARAM"] = "BREAD";
                    // A TAB row creates no control; it only styles the tab strip. The normal font
                    // comes from TEXT and the selected-tab font from HEADERIMAGE, each parsed by
                    // StringConverter.ToFont and left unchanged when empty. Below version 820 the
                    // row is ignored entirely.
                    if (row["CTLNAME"].ToString() == "TAB")
                    {
                        if (Globals.VersionNumber < 820) continue;

                        if (row["TEXT"].ToString() != "")
                        {
                            Form.TabStrip.Font = StringConverter.ToFont(row["TEXT"].ToString());
                        }
                        if (row["HEADERIMAGE"].ToString() != "")
                        {
                            Form.TabStrip.SelectedTabFont = StringConverter.ToFont(row["HEADERIMAGE"].ToString());
                        }

                        continue;
                    }
                    object wobj;

                    IMovableControlParam wFormMovableControlParam = null;
                    // The parameter class name is CTLNAME with the params namespace prefixed. For
                    // example, CTLNAME MovableButton gives
                    // RENNORIO.MOVABLECONTROLS.PARAMS.MovableButton. When
                    // InstanciateControlWithReflection returns null, the row is dropped without
                    // notice.
                    string wControlType = "RENNORIO.MOVABLECONTROLS.PARAMS." + row["CTLNAME"].ToString();
                    wobj = InstanciateControlWithReflection(wControlType, row);
                    if (wobj != null)
                    {
                        // The created object must implement IMovableControlParam, otherwise this
                        // cast throws InvalidCastException.
                        wFormMovableControlParam = (IMovableControlParam)wobj;
                        // GetContainer resolves TABNAME to the container that will own the
                        // control. A row whose container is not found is skipped in both modes.
                        IContainerForMovableControls wContainer = GetContainer(row["TABNAME"].ToString());
                        if (wContainer == null) continue;
                        // AfterReadFromCtl lets the parameter object finish loading from the row,
                        // with the mode passed in. This happens before the object is either shown
                        // itself or used as the source of a runtime control.
                        wFormMovableControlParam.AfterReadFromCtl(row, IsParamMode);
                        // In param mode the parameter object itself is the visible control, so it
                        // is cast to Control. Rectangles are also indexed by CTLID; Dictionary.Add
                        // throws if two rectangle rows share a CTLID.
                        if (IsParamMode)
                        {
                            wContainer.Controls.Add((Control)wFormMovableControlParam);
                            if(wFormMovableControlParam is MovableRectangleParam)
                                wDicMovablerectangleParam.Add(row["CTLID"].ToString(), (MovableRectangleParam)wFormMovableControlParam);
                        }
                        else
                        {
                            // CTLUNICODE must convert to an int here. A DBNull or non-numeric
                            // value makes Convert.ToInt32 throw.
                            int wctlUnicode = Convert.ToInt32(row["CTLUNICODE"]);

                            #region determine wControlTypeName
                            // wControlTypeName starts null and ends as a full type name, or as an
                            // empty string meaning no runtime control is built for the row. Most
                            // CTLNAME values map to one runtime class, while some also depend on
                            // CTLUNICODE, SOURCE, CTLID, HEIGHT, settings or the form type.
                            string wControlTypeName = null;
                            // A text row becomes a MovableHeader for the heading codes h1 to h4
                            // and h127. Other codes produce nothing, unless CTLID contains
                            // .financialcommitment--; in that case the bare CTLNAME is passed on
                            // as the type name.
                            if (row["CTLNAME"].ToString() == MovableText.ControlName)
                            {
                                switch (wctlUnicode)
                                {
                                    case (int)MovableText.enumUnicode.h1:
                                    case (int)MovableText.enumUnicode.h2:
                                    case (int)MovableText.enumUnicode.h3:
                                    case (int)MovableText.enumUnicode.h4:
                                    case (int)MovableText.enumUnicode.h127:
                                        wControlTypeName = typeof(MovableHeader).FullName;
                                        break;
                                    default:
                                        if (row["CTLID"].ToString().Contains(".financialcommitment--"))
                                        {
                                            wControlTypeName = row["CTLNAME"].ToString();
                                        }
                                        else wControlTypeName = "";
                                        break;
                                }
                            }
                            else if (row["CTLNAME"].ToString() == MovableSimplestring.ControlName)
                            {
                                // Simple strings become MovableOverlayText only for the four
                                // OVERLAY codes and NONE. Any other code yields no runtime
                                // control.
                                if (wctlUnicode == (int)MovableSimplestring.enumUnicode.OVERLAY ||
                                    wctlUnicode == (int)MovableSimplestring.enumUnicode.OVERLAY2 ||
                                    wctlUnicode == (int)MovableSimplestring.enumUnicode.OVERLAY3 ||
                                    wctlUnicode == (int)MovableSimplestring.enumUnicode.OVERLAY4 ||
                                    wctlUnicode == (int)MovableSimplestring.enumUnicode.NONE)
                                {
                                    wControlTypeName = typeof(MovableOverlayText).FullName;
                                }
                                else wControlTypeName = "";
                            }
                            else if (row["CTLNAME"].ToString() == MovableShellComboBox.ControlName)
                            {
                                // A shell combo box becomes MovableShellComboBox2 only when
                                // StrExtract finds a non-empty value between /USTATION= and & in
                                // SOURCE. Otherwise nothing is built.
                                if (MercatorApi.Api.StrExtract(row["SOURCE"].ToString(), "/USTATION=", "&") != "")
                                {
                                    wControlTypeName = typeof(MovableShellComboBox2).FullName;
                                }
                                else wControlTypeName = "";
                            }
                            else if (row["CTLNAME"].ToString() == MovableCheckBox1.ControlName)
                            {
                                // Only CTLUNICODE 58 or 61 produces a MovableBlueCheckBox. Every
                                // other check box row gets no runtime control.
                                if (wctlUnicode == 58 || wctlUnicode == 61)
                                {
                                    wControlTypeName = typeof(MovableBlueCheckBox).FullName;
                                }
                                else wControlTypeName = "";
                            }
                            else if (row["CTLNAME"].ToString() == MovableButton.ControlName)
                            {
                                // Button branches are tested in order and the first match wins.
                                // The listed button codes are compared as text against CTLUNICODE
                                // and go orange before any colour group is tried.
                                if (row["CTLUNICODE"].ToString() == _movableButtonCode.FORCEPAY.ToString() ||
                                    row["CTLUNICODE"].ToString() == _movableButtonCode.DELLINE.ToString() ||
                                    row["CTLUNICODE"].ToString() == _movableButtonCode.PAYHISTO.ToString() ||
                                    row["CTLUNICODE"].ToString() == _movableButtonCode.ADDCARD.ToString() ||
                                    row["CTLUNICODE"].ToString() == _movableButtonCode.CARDCREDIT.ToString() ||
                                    row["CTLUNICODE"].ToString() == _movableButtonCode.CARDDBT.ToString())
                                {
                                    wControlTypeName = typeof(MovableOrangeButton).FullName;
                                }
                                else if (wctlUnicode == (int)MovableButton.enumUnicode.YELLOW ||
                                    wctlUnicode == (int)MovableButton.enumUnicode.TRI_YELLOW ||
                                    wctlUnicode == (int)MovableButton.enumUnicode.HIGHYELLOW3 ||
                                    wctlUnicode == (int)MovableButton.enumUnicode.HIGHYELLOW4 ||
                                    wctlUnicode == (int)MovableButton.enumUnicode.NONE)
                                {
                                    wControlTypeName = typeof(MovableYellowButton).FullName;
                                }
                                else if (wctlUnicode == (int)MovableButton.enumUnicode._269 ||
                                    wctlUnicode == (int)MovableButton.enumUnicode._56 ||
                                    wctlUnicode == (int)MovableButton.enumUnicode._253 ||
                                    wctlUnicode == (int)MovableButton.enumUnicode._221 ||
                                    wctlUnicode == (int)MovableButton.enumUnicode._205 ||
                                    wctlUnicode == (int)MovableButton.enumUnicode._237 ||
                                    wctlUnicode == (int)MovableButton.enumUnicode._253 ||
                                    wctlUnicode == (int)MovableButton.enumUnicode.NONE)
                                {
                                    wControlTypeName = typeof(MovableBlueButton).FullName;
                                }
                                else if (row["CTLUNICODE"].ToString() == _movableButtonCode.DELETE.ToString() &&
                                    row["HEIGHT"].ToString() == "15")
                                {
                                    wControlTypeName = typeof(MovableOrangeButton).FullName;
                                }
                                else if (wctlUnicode == (int)MovableButton.enumUnicode._269 ||
                                    wctlUnicode == (int)MovableButton.enumUnicode._56 ||
                                    wctlUnicode == (int)MovableButton.enumUnicode._253 ||
                                    wctlUnicode == (int)MovableButton.enumUnicode._221 ||
                                    wctlUnicode == (int)MovableButton.enumUnicode._205 ||
                                    wctlUnicode == (int)MovableButton.enumUnicode._237 ||
                                    wctlUnicode == (int)MovableButton.enumUnicode._143 ||
                                    wctlUnicode == (int)MovableButton.enumUnicode._175 ||
                                    wctlUnicode == (int)MovableButton.enumUnicode._231 ||
                                    wctlUnicode == (int)MovableButton.enumUnicode._239 ||
                                    wctlUnicode == (int)MovableButton.enumUnicode.NONE)
                                {
                                    wControlTypeName = typeof(MovableGreenButton).FullName;
                                }
                                else if (wctlUnicode == (int)MovableButton.enumUnicode.GREEN_UP ||
                                    wctlUnicode == (int)MovableButton.enumUnicode.GREENLETTER2 ||
                                    wctlUnicode == (int)MovableButton.enumUnicode.NONE)
                                {
                                    wControlTypeName = typeof(MovableGreenButtonBilling).FullName;
                                }
                                else if (wctlUnicode == (int)MovableButton.enumUnicode.DOWN_GREEN ||
                                    wctlUnicode == (int)MovableButton.enumUnicode.NONE)
                                {
                                    wControlTypeName = typeof(MovableDownGreenButton).FullName;
                                }
                                else if (wctlUnicode == (int)MovableButton.enumUnicode.RED_UP ||
                                    wctlUnicode == (int)MovableButton.enumUnicode.NONE)
                                {
                                    wControlTypeName = typeof(MovableRedButton).FullName;
                                }
                                else if (wctlUnicode == (int)MovableButton.enumUnicode.GREYLETTER2)
                                {
                                    wControlTypeName = typeof(MovableGreyButton).FullName;
                                }
                                else
                                {
                                    wControlTypeName = "";
                                }
                            }
                            else if (row["CTLNAME"].ToString() == MovableTorlevikPicture.ControlName)
                            {
                                // MovableTorlevikPicture rows become MovableRotatableImage only
                                // when the program version is at least 810 and the SQL major
                                // version at least 9. Otherwise they are dropped.
                                if (Globals.VersionNumber >= 810 && Globals.SqlMajorVersion >= 9)
                                {
                                    wControlTypeName = typeof(MovableRotatableImage).FullName;
                                }
                                else
                                {
                                    wControlTypeName = "";
                                }
                            }
                            else if (row["CTLNAME"].ToString() == typeof(MovableCalendarGrid).Name)
                            {
                                wControlTypeName = typeof(MovableCalendar).FullName;
                            }
                            else if (row["CTLNAME"].ToString() == typeof(MovableSigProductsGridView).Name)
                            {
                                wControlTypeName = typeof(MovableSigProductsGridView2).FullName;
                            }
                            else if (row["CTLNAME"].ToString() == typeof(MovableHourGrid).Name)
                            {
                                wControlTypeName = typeof(MovableMiniCalendar).FullName;
                            }
                            else if (row["CTLNAME"].ToString() == typeof(MovableBreadCrumbGrid).Name)
                            {
                                wControlTypeName = typeof(MovableBreadCrumb).FullName;
                            }
                            else if (row["CTLNAME"].ToString() == typeof(MovableBreadGrid).Name)
                            {
                                wControlTypeName = typeof(MovableBread).FullName;
                            }
                            else if (row["CTLNAME"].ToString() == typeof(MovableSigTicketsPayGrid).Name)
                            {
                                wControlTypeName = typeof(MovableSigTicketsPayGridBilling).FullName;
                            }
                            else if (row["CTLNAME"].ToString() == typeof(MovableSigStockUstationGrid).Name)
                            {
                                // With InventInputSigOK set, an InventoryForm whose
                                // ForceSingleGridSigStockUstation flag is true gets
                                // MovableSigStockUstationGridInventory, and every other case gets
                                // the Inventory2 variant. The null test works because
                                // wControlTypeName is still null unless the inner branch set it.
                                // Without the setting, the first variant is always used.
                                if (Globals.InventInputSigOK)
                                {
                                    if (Form is InventoryForm)
                                    {
                                        if (RennoRio.Forms.Inventory.InventoryForm.ForceSingleGridSigStockUstation)
                                        {
                                            wControlTypeName = typeof(MovableSigStockUstationGridInventory).FullName;
                                        }
                                    }
                                    if (wControlTypeName == null)
                                    {
                                        wControlTypeName = typeof(MovableSigStockUstationGridInventory2).FullName;
                                    }
                                }
                                else
                                {
                                    wControlTypeName = typeof(MovableSigStockUstationGridInventory).FullName;
                                }
                            }
                            else if (row["CTLNAME"].ToString() == typeof(MovableSyntaxicGrid).Name)
                            {
                                wControlTypeName = typeof(MovableSmartGrid).FullName;
                            }
                            else if (row["CTLNAME"].ToString() == typeof(MovableSigTransferGrid).Name)
                            {
                                // The transfer grid picks its variant from the hosting form: a
                                // TransferForm gets the Transfer class, and any other form gets
                                // the Companion class.
                                if (Form is TransferForm)
                                {
                                    wControlTypeName = typeof(MovableSigTransferGridTransfer).FullName;
                                }
                                else
                                {
                                    wControlTypeName = typeof(MovableSigTransferGridCompanion).FullName;
                                }
                            }
                            else if (row["CTLNAME"].ToString() == typeof(MovableInventoryGrid1).Name)
                            {
                                wControlTypeName = typeof(MovableSigGrid).FullName;
                            }
                            else if (row["CTLNAME"].ToString() == typeof(MovableGrid2).Name)
                            {
                                // MovableGrid2 rows are dispatched on their exact CTLID. The three
                                // STATUSGRID ids share MovableSigGridStatusBilling. GRIDJOURNALSIG
                                // and GRIDORDERS1 also depend on whether the form is a
                                // BillingForm. Any other id falls back to MovableSimpleGrid.
                                if (row["CTLID"].ToString() == "GRIDJOURNALSIG")
                                {
                                    if (Form is BillingForm)
                                    {
                                        wControlTypeName = typeof(MovableSigJournalGridBilling).FullName;
                                    }
                                    else
                                    {
                                        wControlTypeName = typeof(MovableJournalGrid).FullName;
                                    }
                                }
                                else if (row["CTLID"].ToString() == "GRIDSYNTHETICJOURNALSIG")
                                {
                                    wControlTypeName = typeof(MovableSigGridSyntheticJournal).FullName;
                                }
                                else if (row["CTLID"].ToString() == "INPUTLINESBCTSIG")
                                {
                                    wControlTypeName = typeof(MovableSigInputLinesBCTBilling).FullName;
                                }
                                else if (row["CTLID"].ToString() == "STATUSGRIDTRANSACTION")
                                {
                                    wControlTypeName = typeof(MovableSigGridStatusBilling).FullName;
                                }
                                else if (row["CTLID"].ToString() == "STATUSGRIDJOURNAL")
                                {
                                    wControlTypeName = typeof(MovableSigGridStatusBilling).FullName;
                                }
                                else if (row["CTLID"].ToString() == "STATUSGRIDSTOCK")
                                {
                                    wControlTypeName = typeof(MovableSigGridStatusBilling).FullName;
                                }
                                else if (row["CTLID"].ToString() == "GRIDDAY")
                                {
                                    wControlTypeName = typeof(MovableSigGridDayBilling).FullName;
                                }
                                else if (row["CTLID"].ToString() == "GRIDALSTOTICKETSBILLING")
                                {
                                    wControlTypeName = typeof(MovableSigGridRelatedDocBilling).FullName;
                                }
                                else if (row["CTLID"].ToString() == "GRIDALSTOBUDGETBILLING")
                                {
                                    wControlTypeName = typeof(MovableSigGridBudgetDocBilling).FullName;
                                }
                                else if (row["CTLID"].ToString() == "GRIDORDERS1")
                                {
                                    if (Form is BillingForm)
                                    {
                                        wControlTypeName = typeof(MovableSigGridOrders1Billing).FullName;
                                    }
                                    else
                                    {
                                        wControlTypeName = typeof(MovableSigGridOrders1Tickets).FullName;
                                    }
                                }
                                else
                                {
                                    wControlTypeName = typeof(MovableSimpleGrid).FullName;
                                }
                            }
                            else wControlTypeName = "";
                            #endregion

                            // An empty name means the row produces no runtime control. Its
                            // parameter object is then not added to any container.
                            if (wControlTypeName != "")
                            {
                                wobj = null;
                                // The runtime control is created by the same reflection helper,
                                // from the chosen full type name and the same row.
                                wobj = InstanciateControlWithReflection(wControlTypeName, row);
                                if (wobj != null)
                                {
                                    // A chosen type that doesn't implement IMovableControl makes
                                    // this cast throw, outside the try block below.
                                    IMovableControl wFormMovableControl = (IMovableControl)wobj;
                                    // CTLID becomes the control's Name and its key in
                                    // Form.MovableControls. The rectangle attachments and other
                                    // lookups further down refer to controls by this key.
                                    wFormMovableControl.Name = row["CTLID"].ToString();
                                    // CopyPropertiesFromExposer transfers the parameter object's
                                    // settings to the runtime control. When it returns false, the
                                    // new control is disposed instead of shown.
                                    if (CopyPropertiesFromExposer(wFormMovableControlParam, wFormMovableControl, row))
                                    {
                                        // Adding to the container, registering by name and setting
                                        // Form all sit inside one try block. Any exception,
                                        // including a CTLID already used as a key in
                                        // MovableControls, is shown through Dialogs.Stop with the
                                        // type, the id, the message and any inner exception, and
                                        // loading carries on with the next row.
                                        try
                                        {
                                            wContainer.Controls.Add((Control)wFormMovableControl);
                                            Form.MovableControls.Add(wFormMovableControl.Name, (Control)wFormMovableControl);
                                            wFormMovableControl.Form = Form;
                                        }
                                        catch (Exception e)
                                        {
                                            Dialogs.Stop("Erreur de chargement du TYPE :\r\n<" + wControlTypeName + ">\r\n\r\nID :\r\n<" + row["CTLID"].ToString() + ">\r\n\r\n" + e.Message + (e.InnerException == null ? "" : "\r\n>" + e.InnerException));
                                        }
                                    }
                                    else wFormMovableControl.Dispose();
                                }
                                // Once properties are copied, the parameter object is disposed,
                                // whether or not the runtime control was kept.
                                wFormMovableControlParam.Dispose();
                            }
                        }
                    }
                }
            }

            // Attachment markers are made only from version 820 on, and only in param mode, where
            // the rectangle dictionary was filled.
            if (IsParamMode && Globals.VersionNumber >= 820)
            {
                // For each rectangle naming a partner, a RectanglesAttach is placed on top in the
                // shared parent, unless the rectangle already has one. This happens only if the
                // partner was indexed, is not null and has the same parent. Changing the id of a
                // value is allowed during the loop because the dictionary itself is not modified.
                foreach (MovableRectangleParam wParam in wDicMovablerectangleParam.Values)
                {
                    if (!string.IsNullOrEmpty(wParam.attachedRectangleId))
                    {
                        if (wDicMovablerectangleParam.ContainsKey(wParam.attachedRectangleId))
                        {
                            if (wDicMovablerectangleParam[wParam.attachedRectangleId] != null)
                            {
                                if (wParam.Parent == wDicMovablerectangleParam[wParam.attachedRectangleId].Parent)
                                {
                                    if (wParam.attachedRectangle == null)
                                    {
                                        RectanglesAttach wAttach = new RectanglesAttach(wParam.attachOrientation, wParam, wDicMovablerectangleParam[wParam.attachedRectangleId]);
                                        wParam.Parent.Controls.Add(wAttach);
                                        wAttach.BringToFront();
                                    }
                                    // continue skips the clearing below, so a valid link keeps its
                                    // id even when a marker already existed.
                                    continue;
                                }
                            }
                        }
                        // Reached when the partner is unknown, null or under another parent.
                        // Clearing the id drops that link.
                        wParam.attachedRectangleId = null;
                    }
                }
            }

            // Everything from here runs only for runtime controls and works on
            // Form.MovableControls. It therefore sees every control registered above, but none
            // whose CopyPropertiesFromExposer call failed.
            if (!IsParamMode)
            {
                #region second passe de nettoyage

                // Containers are collected first and detached in a separate loop. A container with
                // no children at all also counts as label-only, because the flag starts true.
                var wDicLabelContainerToDel = new Dictionary<Control, Control>();   //Key=Container contenant uniquement des label  value=son Parent

                foreach (Control wControl in Form.MovableControls.Values)    //on détecte les containers à supprimer
                {
                    // Only an ISubContainerForMovableControls can opt in through DelIfOnlyLabels.
                    // No other control is removed here.
                    bool wdelIfOnlyLabels = false;
                    if (wControl is ISubContainerForMovableControls)
                        wdelIfOnlyLabels = ((ISubContainerForMovableControls)wControl).DelIfOnlyLabels;
                    if (wdelIfOnlyLabels)
                    {
                        bool wAllControlInContainerAreLabel = true;
                        foreach (Control wControl2 in wControl.Controls)
                        {
                            if (!(wControl2 is MovableLabel))
                                wAllControlInContainerAreLabel = false;
                        }
                        if (wAllControlInContainerAreLabel)
                            wDicLabelContainerToDel.Add(wControl, wControl.Parent);
                    }
                }

                foreach (KeyValuePair<Control, Control> wkvp in wDicLabelContainerToDel)
                {
                    // Detaching removes the container from its parent's Controls only. It stays in
                    // Form.MovableControls and is still visited by the passes below.
                    wkvp.Value.Controls.Remove(wkvp.Key);
                }

                // Every tab except the first is tested with garde_page on its page, and those for
                // which it returns false are collected. The first tab is always kept.
                List<TabItem> wMoveables = new List<TabItem>();
                bool first = true;
                foreach (TabItem wTabItem in Form.TabStrip.Tabs)
                {
                    if (first) first = false;
                    else
                    {
                        if (!garde_page(((IMovableTabItem)wTabItem).Page)) wMoveables.Add(wTabItem);
                    }
                }
                // Removal happens after the enumeration so Tabs is not changed while it is being
                // iterated. Each removed tab has its page disposed, is taken out of
                // Form.Components when that container exists, and is then removed from the tab
                // strip.
                foreach (TabItem wTabItem in wMoveables)
                {
                    ((IMovableTabItem)wTabItem).Page.Dispose();
                    if (Form.Components != null) Form.Components.Remove(wTabItem);
                    Form.TabStrip.Tabs.Remove(wTabItem);
                }

                #endregion

                // VAT handling is switched on only for a SigForm in the STOCK module that contains
                // at least one VatAmount control.
                bool wHasMovableVatAmount = false;
                if (Form is SigForm && ((SigForm)Form).Sig.Module == _SigEnum.STOCK)
                    wHasMovableVatAmount = (Form.FindMovableControlsByType(typeof(VatAmount))).Count > 0;
                // A one-shot timer calling timer_grid_tab1_Tick is started only for a SigForm with
                // HostedInVfpFlag set, and only when tabs remain after the removal above.
                if (Form is SigForm && Globals.HostedInVfpFlag)
                {
                    if (Form.TabStrip.Tabs.Count > 0)
                        new TimerOneShot(timer_grid_tab1_Tick, Form);
                }

                #region travaux spécifiques à ce stade
                foreach (Control wControl in Form.MovableControls.Values)
                {
                    #region gestion EnterStop
                    // Each EnterStop control, and each lines editor even without EnterStop, gets a
                    // composite order key. Inside a subcontainer the key is the parent's TabIndex
                    // times 1000 plus the control's own, e.g. 3 and 7 give 3007. Directly on a
                    // page it is the TabIndex times 1000, e.g. 4 gives 4000. This ordering holds
                    // while TabIndex inside a subcontainer stays below 1000.
                    if (wControl is IMovableControlWithEnterStop)
                    {
                        IMovableControlWithEnterStop wIMovableControlWithEnterStop = (IMovableControlWithEnterStop)wControl;
                        // isLinesEditor lets lines editors take part in the first-control search
                        // even when EnterStop is off. They are kept out of the successor chain
                        // further down.
                        if (wIMovableControlWithEnterStop.EnterStop || isLinesEditor(wControl))
                        {
                            IMovableTabPage wIMovableTabPage;
                            int wTabIndex;
                            if (wControl.Parent is ISubContainerForMovableControls)
                            {
                                // The casts assume a subcontainer sits directly on an
                                // IMovableTabPage, and that any other control sits directly on
                                // one. A different parent chain makes the cast throw.
                                wIMovableTabPage = (IMovableTabPage)wControl.Parent.Parent;
                                wTabIndex = wControl.Parent.TabIndex * 1000 + wControl.TabIndex;
                            }
                            else
                            {
                                wIMovableTabPage = (IMovableTabPage)wControl.Parent;
                                wTabIndex = wControl.TabIndex * 1000;
                            }

                            // The page remembers the control with the lowest key as its first
                            // EnterStop target. The comparison is strict, so among equal keys the
                            // one visited first keeps the place.
                            if (wTabIndex < wIMovableTabPage.TabIndexFirstControlWithEnterStop)
                            {
                                wIMovableTabPage.FirstControlWithEnterStop = wIMovableControlWithEnterStop;
                                wIMovableTabPage.TabIndexFirstControlWithEnterStop = wTabIndex;
                            }

                            // Not in IsLinesEditor
                            if (!isLinesEditor(wControl))
                            {
                                // The successor is the EnterStop control on the same page,
                                // directly or one subcontainer deep, with the smallest key
                                // strictly greater than this one. For example, keys 3007, 3012 and
                                // 4000 give 3007 the successor 3012. Lines editors without
                                // EnterStop are never chosen.
                                IMovableControlWithEnterStop wIMovableControlWithEnterStopNext = null;
                                int wTabIndexSuiv = Int32.MaxValue;

                                foreach (Control wControl2 in Form.MovableControls.Values)
                                {
                                    if (wControl2 != wControl && wControl2 is IMovableControlWithEnterStop)
                                    {
                                        if (((IMovableControlWithEnterStop)wControl2).EnterStop)
                                        {
                                            // Candidates on another page are skipped. A parent
                                            // that isn't the page must itself have the page as its
                                            // parent, and a control with no parent is skipped.
                                            if (wControl2.Parent != wIMovableTabPage)
                                            {
                                                if (wControl2.Parent == null || wControl2.Parent.Parent != wIMovableTabPage)
                                                {
                                                    continue;
                                                }
                                            }

                                            int wTabIndex2;
                                            if (wControl2.Parent is ISubContainerForMovableControls)
                                            {
                                                wTabIndex2 = wControl2.Parent.TabIndex * 1000 + wControl2.TabIndex;
                                            }
                                            else
                                            {
                                                wTabIndex2 = wControl2.TabIndex * 1000;
                                            }

                                            // Because both comparisons are strict, a candidate
                                            // whose key equals the current control's key, or the
                                            // best key found so far, is not taken.
                                            if (wTabIndex2 > wTabIndex && wTabIndex2 < wTabIndexSuiv)
                                            {
                                                wTabIndexSuiv = wTabIndex2;
                                                wIMovableControlWithEnterStopNext = (IMovableControlWithEnterStop)wControl2;
                                            }
                                        }
                                    }
                                }

                                // Only a found successor produces an EnterStopDescriptor. The
                                // highest-keyed control on a page gets no new descriptor here.
                                if (wIMovableControlWithEnterStopNext != null)
                                {
                                    wIMovableControlWithEnterStop.EnterStopDescriptor =
                                        new EnterStopDescriptor(wIMovableControlWithEnterStop, wIMovableControlWithEnterStopNext);
                                }
                            }
                        }
                    }
                    #endregion
                }

                foreach (Control wControl in Form.MovableControls.Values)
                {
                    #region gestion des rectangles attachés

                    // A runtime rectangle linked through attachedRectangleId to a registered
                    // control with the same parent is paired with that control inside a new
                    // SplitContainer. The partner is cast to MovableRectangle, so the id must name
                    // one.
                    if (wControl is MovableRectangle)
                    {
                        MovableRectangle wRectangle1 = (MovableRectangle)wControl;
                        if (!string.IsNullOrEmpty(wRectangle1.attachedRectangleId))
                        {
                            if (Form.MovableControls.ContainsKey(wRectangle1.attachedRectangleId))
                            {
                                // The same-parent test keeps rectangles on different pages or
                                // subcontainers from being paired.
                                if (wControl.Parent == Form.MovableControls[wRectangle1.attachedRectangleId].Parent)
                                {
                                    MovableRectangle wRectangle2 = (MovableRectangle)Form.MovableControls[wRectangle1.attachedRectangleId];
                                    SplitContainer wSplitContainer = new SplitContainer();
                                    wSplitContainer.Orientation = wRectangle1.attachOrientation;
                                    wSplitContainer.BorderStyle = BorderStyle.None;
                                    // The rectangles are swapped so wRectangle1 is the top one for
                                    // Horizontal, where the SplitContainer stacks its panels, or
                                    // the left one for Vertical. The container takes the first
                                    // rectangle's cross size and the sum of both lengths plus 5,
                                    // with the splitter at the first length. For example, heights
                                    // 100 and 60 give a container 165 high split at 100.
                                    if (wRectangle1.attachOrientation == Orientation.Horizontal)
                                    {
                                        if (wRectangle2.Top < wRectangle1.Top)
                                        {
                                            MovableRectangle wTmp = wRectangle1;
                                            wRectangle1 = wRectangle2;
                                            wRectangle2 = wTmp;
                                        }
                                        wSplitContainer.Width = wRectangle1.Width;
                                        wSplitContainer.Height = wRectangle1.Height + wRectangle2.Height + 5;
                                        wSplitContainer.SplitterDistance = wRectangle1.Height;
                                    }
                                    else
                                    {
                                        if (wRectangle2.Left < wRectangle1.Left)
                                        {
                                            MovableRectangle wTmp = wRectangle1;
                                            wRectangle1 = wRectangle2;
                                            wRectangle2 = wTmp;
                                        }
                                        wSplitContainer.Height = wRectangle1.Height;
                                        wSplitContainer.Width = wRectangle1.Width + wRectangle2.Width + 5;
                                        wSplitContainer.SplitterDistance = wRectangle1.Width;
                                    }

                                    // The split container takes the first rectangle's place and
                                    // tab index but the second rectangle's anchor. It is added to
                                    // the first rectangle's parent before the rectangles move into
                                    // it.
                                    wSplitContainer.Location = wRectangle1.Location;
                                    wSplitContainer.Anchor = wRectangle2.Anchor;
                                    wRectangle1.Parent.Controls.Add(wSplitContainer);
                                    wSplitContainer.TabIndex = wRectangle1.TabIndex;

                                    // Both rectangles move into the panels and are docked to fill
                                    // them. Afterwards their parents are two different panels, so
                                    // when the loop reaches the partner, a link back fails the
                                    // same-parent test and no second split container is made.
                                    wRectangle1.Parent = wSplitContainer.Panel1;
                                    wRectangle1.Location = Point.Empty;
                                    wRectangle1.Dock = DockStyle.Fill;

                                    wRectangle2.Parent = wSplitContainer.Panel2;
                                    wRectangle2.Location = Point.Empty;
                                    wRectangle2.Dock = DockStyle.Fill;
                                }
                            }
                        }
                    }

                    #endregion
                }

                foreach (Control wControl in Form.MovableControls.Values)
                {
                    #region initialise les validator sur les controles

                    // Every control with a source gets a validator from
                    // ControlValidator.CreateValidator, built from the control, its Source and its
                    // ReadOnly value.
                    if (wControl is IMovableControlWithSource)
                    {
                        IMovableControlWithSource wIMovableControlWithSource = (IMovableControlWithSource)wControl;
                        wIMovableControlWithSource.Validator = ControlValidator.CreateValidator(wControl, wIMovableControlWithSource.Source, wIMovableControlWithSource.ReadOnly);
                    }

                    #endregion

                    #region gestion de la règle financial commitment vat amount

                    // With VAT handling on, double boxes bound to D.PRIX, D.REMPOUR or D.REMMONT
                    // call VatAmount.HandleSourceChanged when focus leaves them.
                    if (wHasMovableVatAmount && wControl is MovableDoubleBox)
                    {
                        MovableDoubleBox wMovableDoubleBox = (MovableDoubleBox)wControl;

                        if (wMovableDoubleBox.Source == "D.PRIX" ||
                            wMovableDoubleBox.Source == "D.REMPOUR" ||
                            wMovableDoubleBox.Source == "D.REMMONT")
                        {
                            wMovableDoubleBox.Leave += VatAmount.HandleSourceChanged;
                        }
                    }

                    #endregion

                    #region matching (inline-source)

                    // An inline browser with a non-empty Source is bound to every control that
                    // FindMovableControlsBySource returns for that source. The browser is appended
                    // to each control's BoundInlineBrowsers list, created on first use, and
                    // ValidatedForInlineBrowsers is subscribed to its Validated event. Each result
                    // must implement IMovableControlWithSource for the cast to succeed.
                    if (wControl is MovableInlineBrowser)
                    {
                        MovableInlineBrowser wRichText = (MovableInlineBrowser)wControl;
                        if (wRichText.Source != "")
                        {
                            var wSourcesInlineControl = Form.FindMovableControlsBySource(wRichText.Source);

                            foreach (Control wControlSource in wSourcesInlineControl)
                            {
                                IMovableControlWithSource wIControlWithSource = (IMovableControlWithSource)wControlSource;
                                if (wIControlWithSource.BoundInlineBrowsers == null)
                                    wIControlWithSource.BoundInlineBrowsers = new List<MovableInlineBrowser>();
                                wIControlWithSource.BoundInlineBrowsers.Add(wRichText);
                                wControlSource.Validated += ValidatedForInlineBrowsers;
                            }
                        }
                    }

                    #endregion

                    #region movableline
                    if (wControl is MovableLine)
                    {
                        MovableLine wLine = (MovableLine)wControl;
                        wLine.SendToBack();
                        if (wLine.Orientation == LineOrientation.Horiz)
                        {
                            wLine.Top += (wLine.Height - 1) / 2;
                            wLine.Height = 1;
                        }
                        else if (wLine.Orientation == LineOrientation.Vert)
                        {
                            wLine.Left += (wLine.Width - 1) / 2;
                            wLine.Width = 1;
                        }
                    }
                    #endregion
                }

                #endregion
            }
            // ResumeLayout(false) ends the suspension started before the row loop without forcing
            // an immediate layout pass.
            Form.ResumeLayout(false);
        }
    }
}
