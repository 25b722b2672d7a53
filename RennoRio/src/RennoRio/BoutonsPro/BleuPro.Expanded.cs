using System.Windows.Forms;

namespace RennoRio.BoutonsPro
{
    public partial class BleuPro
    {
        /// <summary>
        /// True while one of the panel's buttons, or a navigator button, is expanded (what
        /// unexpand closes).
        /// </summary>
        internal bool Expanded
        {
            get
            {
                foreach (Control oControl in this.Controls)
                {
                    if (oControl is ButtonXPro && ((ButtonXPro)oControl).Expanded)
                        return true;
                }
                return navigator != null && (navigator.PreviousButton.Expanded || navigator.NextButton.Expanded);
            }
        }
    }
}
