/*
 * A tab item that hosts one stock-gammes browse page. Assigning Page also makes that page the
 * tab's attached control. Under the "fr" or "sp" style names, the tab is drawn with a gray dark
 * border on a white background.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;

using RennoRio;
using MercatorApi;

namespace Dialogs2
{
    [DesignerCategory("")]
    internal class PageTabItem : DevComponents.DotNetBar.TabItem
    {
        #region Attributes

        RennoRio.Forms.Sig.SigClasses.SigBrowseStockGammesPage mSigPage;

        #endregion
 
        #region Accessors

        internal RennoRio.Forms.Sig.SigClasses.SigBrowseStockGammesPage Page
        {
            get { return mSigPage; }
            // The page is stored and attached in one step, so the tab always shows the page most
            // recently assigned; null detaches it.
            set { mSigPage = value; base.AttachedControl = mSigPage; }
        }
        #endregion

        #region Constructor

        public PageTabItem(System.ComponentModel.IContainer container)
            : base(container)
        {
            // Only these two style names change the colors; any other style keeps the base TabItem
            // defaults.
            if(Globals.StyleName == "fr" ||
                Globals.StyleName == "sp")
            {
                this.DarkBorderColor = System.Drawing.Color.Gray;
                this.BackColor = System.Drawing.Color.White;
            }
        }

        #endregion
    }

}
