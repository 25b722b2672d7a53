/*
 * Handles the option form's info panel, its closing and its post-close work. Selecting a tree node
 * that hosts an option control fills copyPanel with that option's id, category and texts (run
 * through NormalizeText), then calls the node's ApplyChanges. Closing before initialization asks
 * for confirmation when HasUnsavedChanges finds pending edits. After closing, a customizer hook
 * runs, a USERGROUP timestamp may be written, and a restart is forced if initialized changes
 * exist.
 */
using DevComponents.AdvTree;
using Dialogs2;
using RennoRio;
using RennoRio.Forms.Param.ParamClasses;
using System;
using System.Data.SqlClient;
using System.Text;
using System.Windows.Forms;
using RennoRio.ICustomizers;
namespace RennoRio.Forms.Param
{
	public partial class ParamOptionsForm : RennoRio._BaseClasses.BaseForm, RennoRio.Interfaces.IExternalForm
	{
        #region Events
        private void UpdateInfoPanel(object sender, AdvTreeNodeEventArgs e)
        {
            // Nodes without a hosted control clear the panel; hosted nodes are assumed to sit
            // under a DescribedNode parent.
            if (e.Node.HostedControl != null)
            {
                DescribedNode oRoot = (DescribedNode)e.Node.Parent;
                ParamOptionsBaseNode oNode = (ParamOptionsBaseNode)e.Node.HostedControl;
                string sMessage = "L'option est liée à ";
                sMessage += oNode.itemId;
                sMessage += " dans la catégorie '" + MercatorApi.Api.JustStem(oRoot.Description).ToUpper() + "'\r\n";
                sMessage += NormalizeText(oNode.initialValue);
                sMessage += " > " + NormalizeText(e.Node.Parent.Text);
                sMessage += StringPool.GetString(30448) + NormalizeText(oNode.labelText);
                sMessage += StringPool.GetString(1517024);
                copyPanel.Text = sMessage;
                oNode.ApplyChanges();
            }
            else
            {
                copyPanel.Text = "";
            }
        }
        private string NormalizeText(string sInput)
        {
            // StringBuilder.Replace edits sb in place and returns that same builder, so b1 to b4
            // all point to sb and only the order of the calls matters.
            StringBuilder sb = new StringBuilder(sInput);
            StringBuilder b1 = sb.Replace("<BR>", "\r\n");
            StringBuilder b2 = sb.Replace("<div>", "\r\n");
            StringBuilder b3 = sb.Replace("</div>", "");
            // This runs last, so the line breaks made from tags get the marker too: "a<BR>b"
            // becomes "a\r\nb", then "a\\line\r\nb".
            StringBuilder b4 = sb.Replace("\r\n", "\\line\r\n");
            return sb.ToString();
        }
        private void HandleFormClosing(object sender, FormClosingEventArgs e)
        {
            if (!isInitialized)
            {
                if (HasUnsavedChanges())
                {
                    // Answering no sets e.Cancel, which keeps the form open.
                    if (!Dialogs.AnswerYesNo(MercatorApi.Api.Iif_langue(Globals.Langue, 8)))
                    {
                        e.Cancel = true;
                    }
                }
            }
        }
        private void HandleFormClosed(object sender, FormClosedEventArgs e)
        {
            if (customizer != null)
            {
                if (customizer is IFormClosedCustomizer)
                {
                    var oCustomizeMenu = (IFormClosedCustomizer)customizer;
                    oCustomizeMenu.FormClosedCustomize(this);
                }
            }
            if (!isEditable && !fromEasyJob)
            {
                // Runs only for read-only forms not opened from EasyJob, and stamps the row whose
                // RI_Id is Globals.SpIdValue.
                using (var oSqlCmd = new SqlCommand(@"UPDATE USERGROUP SET UG_TimeF=GETDATE() WHERE RI_Id=@RIId"))
                {
                    SqlParameter oSharedId = oSqlCmd.Parameters.AddWithValue("@RIId", Globals.SpIdValue);
                    bool bRet = MercatorApi.Api.SqlExec(Globals.RepDataValue, oSqlCmd);
                }
            }
            if (isInitialized && hasChanges)
            {
                // The form is hidden before the restart so it doesn't stay on screen.
                this.Visible = false;
                _Divers.ForceRestart();
            }
        }
        private void CloseForm(object sender, EventArgs e)
        {
            this.Close();
        }
        private bool HasUnsavedChanges()
        {
            // With either button disabled, or from EasyJob, this always reports no changes.
            if (acceptButton.Enabled && cancelButton.Enabled && !fromEasyJob)
            {
                if (changeState != null && changeState.Modified)
                {
                    return true;
                }
                if (changeLog.Length > 0)
                {
                    return true;
                }
                // Only two tree levels are scanned, and each child node is assumed to host a
                // ParamOptionsBaseNode.
                foreach (Node oRootNode in optionsTree.Nodes)
                {
                    foreach (Node oChildNode in oRootNode.Nodes)
                    {
                        ParamOptionsBaseNode oBase = (ParamOptionsBaseNode)oChildNode.HostedControl;
                        if (oBase.CurrentValue != oBase.valueKind)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }
		#endregion
	}
}
