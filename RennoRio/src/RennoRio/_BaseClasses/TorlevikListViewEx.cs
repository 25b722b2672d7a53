/*
 * A list view base that shows the selection through item back colours instead of the control's own
 * highlight. The selection colour is chosen once, from the active style, when the control is
 * built. On enter every row turns white; on leave, or when ResetItemColors is called, the selected
 * rows are painted in that colour. The selection override blocks nested calls and, in read-only
 * mode, holds the remembered row and hides the change from subscribers. It also enables or
 * disables an optional OK button from the selected GreyableListViewItem.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using Dialogs2;
using MercatorApi;

using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using DevComponents.DotNetBar.Rendering;
using RennoRio._BaseClasses;


namespace RennoRio._BaseClasses
{
    [ToolboxItem(false)]
    [DesignerCategory("")]
    public class TorlevikListViewEx : ListViewEx
    {
        /// <summary>
        /// Read only in the constructor, so a later change of style does not reach an existing
        /// list.
        /// </summary>
        private Color ColorSelected;
        private ButtonX _ButtonOkToDisable;
        /// <summary>
        /// Guards OnSelectedIndexChanged against calling itself again.
        /// </summary>
        private bool _SelectedIndexChangedFlag;
        private bool _ReadOnly;
        /// <summary>
        /// A value of -1 means no row is remembered for read-only mode.
        /// </summary>
        private int _ItemSelect = -1;

        public TorlevikListViewEx()
        {
            if (Globals.StyleManagerInstance.ManagerStyle == eStyle.OfficeMobile2014)
            {
                ColorSelected = Color.FromArgb(167, 205, 240);
            }
            else
            {
                //Variable pour la gestion de la couleur de fond de la sélection
                Office2007Renderer mOffice2007Renderer = GlobalManager.Renderer as Office2007Renderer;
                Office2007ColorTable mOffice2007ColorTable = mOffice2007Renderer.ColorTable ;
                ColorSelected = mOffice2007ColorTable.ListViewEx.SelectionBackground.Start;                 
            }
        }
        public ButtonX ButtonOkToDisable
        {
            set { _ButtonOkToDisable = value; }
            get { return _ButtonOkToDisable; }
        }
        /// <summary>
        /// On gaining focus every row and sub-item is set to white, so the selection colour shows
        /// only after a reset or after the control loses focus.
        /// </summary>
        protected override void OnEnter(EventArgs e)
        {
            if (base.Items != null)
            {
                foreach (ListViewItem mListViewItem in base.Items)
                {
                    mListViewItem.BackColor = Color.White;
                    for (int indicecolonne = 0; indicecolonne < mListViewItem.SubItems.Count; indicecolonne++)
                    {
                        mListViewItem.SubItems[indicecolonne].BackColor = Color.White;
                    }
                }
            } 
            base.OnEnter(e);
        }
        protected override void OnLeave(EventArgs e)
        {
            ResetItemColors();                       
            base.OnLeave(e);
        }
        /// <summary>
        /// Also called by subclasses when the selection changes; it paints all rows white and then
        /// paints the selected ones.
        /// </summary>
        internal void ResetItemColors()
        {
            //une fois effacé il faut remettre les couleurs des items en Blanc
            if (base.Items != null)
            {
                foreach (ListViewItem mListViewItem in base.Items)
                {
                    mListViewItem.BackColor = Color.White;
                    for (int indicecolonne = 0; indicecolonne < mListViewItem.SubItems.Count; indicecolonne++)
                    {
                        mListViewItem.SubItems[indicecolonne].BackColor = Color.White;
                    }
                }
            }

            //puis appliquer la bonne couleur aux selectionnés
            if (base.SelectedItems != null)
            {
                foreach (ListViewItem mListViewItem in base.SelectedItems)
                {
                    mListViewItem.BackColor = ColorSelected;
                    for (int indicecolonne = 0; indicecolonne < mListViewItem.SubItems.Count; indicecolonne++)
                    {
                        mListViewItem.SubItems[indicecolonne].BackColor = ColorSelected;
                    }
                }
            }
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            // Selecting the remembered row below raises this method again; the flag makes that
            // nested call return at once.
            if (_SelectedIndexChangedFlag) return;
            //réentrance impossible 
            _SelectedIndexChangedFlag = true;

            if (_ReadOnly == false)
            {
                // Only outside read-only mode are SelectedIndexChanged subscribers notified.
                base.OnSelectedIndexChanged(e);
            }
            else
            {
                // In read-only mode the remembered row is selected again; with no row remembered,
                // the new selection stays.
                if (_ItemSelect != -1)
                {
                    base.Items[_ItemSelect].Selected = true;
                }
            }
            
            // The OK button is updated only when exactly one row is selected and that row is
            // greyable.
            if (this.SelectedIndices.Count == 1)
            {
                if (this.ButtonOkToDisable != null)
                {
                    if (this.Items[this.SelectedIndices[0]] is GreyableListViewItem)
                    {
                        GreyableListViewItem mGreyableListViewItem = (GreyableListViewItem)this.Items[this.SelectedIndices[0]];

                        ButtonOkToDisable.Enabled = mGreyableListViewItem.Enabled;
                    }
                }
            }
            // Cleared at the end so the next user change is handled.
            _SelectedIndexChangedFlag = false;
        }

        [DefaultValue(typeof(bool), "False")]
        public bool ReadOnly
        {
            set
            {
                _ReadOnly = value;
                // Only turning read-only on with a selection remembers the first selected index
                // and greys every row's text; turning it off changes neither.
                if (value == true && this.SelectedIndices.Count > 0)
                {
                    _ItemSelect = this.SelectedIndices[0];
                    foreach (System.Windows.Forms.ListViewItem mitem in base.Items)
                    {
                        mitem.ForeColor = Color.Gray;
                    }
                }
            }
            get
            {
                return _ReadOnly;
            }
        }
    }
}
