/*
 * Keeps a back/forward history of up to eleven records shown in a SigForm and mirrors it as
 * sub-items of the form's browser button. TrackCurrentSig reads the form's current row, appends a
 * new reference after dropping entries ahead of currentIndex, and rebuilds the menu. A menu click
 * saves through Sig.Write, shows the chosen record and moves currentIndex by the button's Tag
 * offset. hasChanged makes TrackCurrentSig ignore the Show it triggers.
 */
using System;
using System.Collections.Generic;
using RennoRio;
using MercatorController;
using Globals = RennoRio.Globals;
using DevComponents.DotNetBar;
namespace Dialogs2
{
    /*======================================
    *
    *   
    *     PARTIE 1 : nav. historique
    * 
    * 
    *======================================*/

    #region "DEFINITION DES CLASSES DE NAV. HISTORIQUE"

    internal class HistoryEntry
    {
        /// <summary>
        /// key is the reference passed back to Sig.Show to reopen the record; label is the text
        /// shown on the menu button.
        /// </summary>
        private string key;
        private string label;

        public HistoryEntry(string key, string label)
        {
            this.key = key;
            this.label = label;
        }

        internal string Key
        {
            get { return key; }
        }

        internal string Label
        {
            get { return label; }
        }
    }

    internal class SigHistoryNavigator
    {

        /// <summary>
        /// True only while History_item_Click runs Sig.Show, so tracking called during that display
        /// adds no entry.
        /// </summary>
        private bool hasChanged = false;

        #region "VARIABLES INTERNES"
        /// <summary>
        /// -1 while the list is empty; otherwise the index of the entry currently displayed.
        /// </summary>
        private int currentIndex = -1;
        private List<HistoryEntry> listHyperlink = new List<HistoryEntry>();
        private RennoRio.Forms.Sig.SigForm form;
        #endregion

        #region "FUNCTIONS PUBLIQUE"
        public SigHistoryNavigator(RennoRio.Forms.Sig.SigForm cform)
        {
            form = cform;
        }
        #endregion

        #region "FUNCTIONS INTERNES"
        internal void TrackCurrentSig()
        {
            if (hasChanged) return;
            string valueSearched = form.DataSourceRow[form.Sig.Letter1 + _Divers.STRFIELD_REF].ToString();
            // A blank reference is never recorded; it only removes a lone NO_HISTORIQUE
            // placeholder button if that is the single sub-item.
            if (valueSearched.Trim() == "")
            {
                if (form.browser.SubItems.Count == 1)
                {
                    if (form.browser.SubItems[0].Name == "NO_HISTORIQUE" && form.browser.SubItems[0] is ButtonItem)
                    {
                        form.browser.SubItems.Clear();
                    }
                }
                return;
            }
            // The comparison is with the last entry, not the current one. With [A,B,C] and
            // currentIndex 0, showing D cuts B and C and gives [A,D], while reshowing C adds
            // nothing.
            if ((listHyperlink.Count < 1) || (valueSearched != listHyperlink[listHyperlink.Count - 1].Key))
            {
                if ((currentIndex < listHyperlink.Count - 1))
                {
                    this.RemoveOldHistoryItems(currentIndex + 1);
                }

                string reff;
                // For the STOCK module the label comes from xFunctions.xDesign on the reference;
                // for other modules it is the row's trimmed designation column.
                if (form.Sig.Module == RennoRio.Sig._SigEnum.STOCK)
                {
                    reff = xFunctions.xDesign(valueSearched);
                }
                else
                {
                    reff = form.DataSourceRow[form.Sig.Letter1 + _Divers.STRFIELD_DESIGN].ToString().Trim();
                }
                this.listHyperlink.Add(new HistoryEntry(valueSearched, reff));
                // The list is capped at eleven entries: a twelfth add drops the oldest, and
                // currentIndex then points at the newest.
                if (this.listHyperlink.Count > 11)
                {
                    this.listHyperlink.RemoveAt(0);
                }
                this.currentIndex = this.listHyperlink.Count - 1;
                this.RebuildHistoryItemsOnMenu();
            }
        }
        private void RebuildHistoryItemsOnMenu()
        {



            // nettoyage des anciennes créations
            foreach (ButtonItem ctrl in form.browser.SubItems)
            {
                // Handlers are detached before Clear so the discarded buttons stop calling
                // History_item_Click.
                if (ctrl is RennoRio.BoutonsPro.ButtonItemPro)
                {
                    RennoRio.BoutonsPro.ButtonItemPro sub = (RennoRio.BoutonsPro.ButtonItemPro)ctrl;
                    sub.Click -= new System.EventHandler(this.History_item_Click);
                }
            }
            form.browser.SubItems.Clear();
            // Reset here; CreateHistoryButton sets it back to true as soon as one button is added.
            form.browser.ShowSubItems = false;



            // boutton vers la précédente
            CreateHistoryButton(_Divers.Iif_langue(Globals.Langue, "Previous reference", "Référence précédente", "Artikul pred"), RennoRio.Forms.Sig.SigClasses.SubButtonSyle.Previous, -1, (currentIndex > 0));
            //////


            // boutons vers les references précédente
            int i = 0;
            // Walks backwards so the entry i steps back gets Tag -i; with currentIndex 3, entries
            // 2, 1 and 0 get tags -1, -2 and -3.
            for (int index = (this.currentIndex - 1); (index >= 0); index += -1)
            {
                i++;
                this.CreateHistoryButton(this.listHyperlink[index].Label, RennoRio.Forms.Sig.SigClasses.SubButtonSyle.None, i * -1, true);
            }
            //////


            // Boton vers la suivante
            this.CreateHistoryButton(_Divers.Iif_langue(Globals.Langue, "Next reference", "Référence suivante", "Artikul dalje"), RennoRio.Forms.Sig.SigClasses.SubButtonSyle.Next, 1, (this.currentIndex < (this.listHyperlink.Count - 1)));
            /////



            // bouton vers reference suivante
            i = 0;
            // Forward entries get Tags 1, 2, and so on, so the Next button and the first forward
            // entry both carry offset 1.
            for (int index = (this.currentIndex + 1); (index <= (this.listHyperlink.Count - 1)); index++)
            {
                i++;
                this.CreateHistoryButton(this.listHyperlink[index].Label, RennoRio.Forms.Sig.SigClasses.SubButtonSyle.None, i, true);
            }
            //////



        }
        #endregion

        #region "BOUTONS DU MENU NAV"
        /// <summary>
        /// cTag is an offset relative to currentIndex at build time, and is only valid until the
        /// next rebuild.
        /// </summary>
        private void CreateHistoryButton(string cStr, RennoRio.Forms.Sig.SigClasses.SubButtonSyle cButtonSyle, int cTag, bool cEnabled)
        {
            RennoRio.BoutonsPro.ButtonItemPro newBtn = new RennoRio.BoutonsPro.ButtonItemPro();
            switch (cButtonSyle)
            {
                case RennoRio.Forms.Sig.SigClasses.SubButtonSyle.Previous:
                    newBtn.Image = Resources2.previous16;
                    break;
                case RennoRio.Forms.Sig.SigClasses.SubButtonSyle.Next:
                    newBtn.Image = Resources2.next16;
                    break;
            }
            newBtn.GlobalItem = false;
            // The name uses the sub-item count before the add, so names are unique within one
            // rebuild.
            newBtn.Name = "ITEM_HIS_" + form.browser.SubItems.Count.ToString();

            newBtn.Text = cStr.Replace(_Divers.STR_OF_PLACE, _Divers.STR_OF_PLACE_3);

            newBtn.ImagePaddingHorizontal = 8;
            newBtn.Tag = cTag;
            newBtn.Enabled = cEnabled;
            newBtn.Click += new System.EventHandler(History_item_Click);
            form.browser.SubItems.Add(newBtn);
            if ((!form.browser.ShowSubItems))
            {
                form.browser.ShowSubItems = true;
            }
        }




        private void History_item_Click(object sender, EventArgs e)
        {
            RennoRio.BoutonsPro.ButtonItemPro MakeHistory = ((RennoRio.BoutonsPro.ButtonItemPro)(sender));
            // The offset is applied to the current index; a result outside the list, such as -1
            // from Previous at index 0, is ignored.
            int Newoffset = System.Convert.ToInt32(MakeHistory.Tag);
            int NewIndex = (currentIndex + Newoffset);
            if (((NewIndex >= 0) && (NewIndex <= (listHyperlink.Count - 1))))
            {
                // If saving the current record fails, navigation stops with the index and menu
                // unchanged.
                if ((!form.Sig.Write(form)))
                {
                    return;
                }
                // Set around Show so the TrackCurrentSig that the display triggers returns early
                // instead of appending the revisited reference.
                hasChanged = true;
                form.Sig.Show(this.listHyperlink[NewIndex].Key, form);
                hasChanged = false;
                currentIndex = NewIndex;
                RebuildHistoryItemsOnMenu();
            }

        }

        /// <summary>
        /// Removes every entry from cIndexFrom to the end; an index at or past the count leaves the
        /// list unchanged.
        /// </summary>
        private void RemoveOldHistoryItems(int cIndexFrom)
        {
            if (cIndexFrom < listHyperlink.Count)
            {
                listHyperlink.RemoveRange(cIndexFrom, (listHyperlink.Count - cIndexFrom));
            }
        }
        #endregion

    }

    #endregion

}
