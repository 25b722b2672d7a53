/*
 * A LabelX that chooses its text once, by language. On the first parent-visibility change outside
 * design mode, it sets Text from TextE, TextN or the current Text through _Divers.Iif_langue, and
 * can then append a pooled suffix. Text0 offers another way to set the text, though it never fills
 * a label that is empty.
 */
namespace RennoRio._BaseClasses
{
	[System.ComponentModel.DesignerCategory("")]
	[System.ComponentModel.ToolboxItem(false)]
	
    public class TorlevikLabelX : LabelX
    {
        public TorlevikLabelX()
        {
        }
        private string textN="";
        [System.ComponentModel.Category("Appearance"), System.ComponentModel.Description("Text en NL"), System.ComponentModel.DefaultValue("")]
        public string TextN
        {
            get { return textN; }
            set { textN = value; }
        }

        private string textE = "";
        [System.ComponentModel.Category("Appearance"), System.ComponentModel.Description("Text en EN"),System.ComponentModel.DefaultValue("")]
        public string TextE
        {
            get { return textE; }
            set { textE = value; }
        }

        private string text0 = "";
        public string Text0
        {
            get { return text0; }
            set
            {
                text0 = value;
                // Text0 replaces Text only when the new value is non-empty, differs from Text, and
                // Text itself is non-empty, so an empty label stays empty.
                if (text0 != "")
                    if (this.Text != value)
                        if (this.Text != "")
                            this.Text = value;
            }
        }

        private bool addColon = false;
        [System.ComponentModel.DefaultValue(false)]
        public bool AddColon
        {
            get { return addColon; }
            set { addColon = value; }
        }

        /// <summary>
        /// Marks that translation has run; later visibility changes do not reapply it, so any text
        /// set afterwards is kept.
        /// </summary>
        bool done = false;
        protected override void OnParentVisibleChanged(System.EventArgs e)
        {
            base.OnParentVisibleChanged(e);

            if (!done && !Globals.DesignModeFlag)
            {
                done = true;
                // With no language selected, the text is left untranslated, but the colon step
                // below still applies.
                if (Globals.Langue != MercatorApi.ApiLangues.none)
                {
                    this.Text = _Divers.Iif_langue(Globals.Langue, textE, textN, this.Text.ToString());
                }
                if (addColon)
                {
                    // The suffix is appended only when it is missing, so text that already ends
                    // with it is not doubled.
                    if (!this.Text.EndsWith(StringTable.StringPool.GetString(518576)))
                        this.Text += StringTable.StringPool.GetString(518576);
                }
            }
        }
	}
}
