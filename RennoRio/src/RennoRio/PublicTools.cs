/*
 * Goes through only the direct child controls of the container, not controls nested deeper. For
 * labels and buttons the new caption comes from TextN for F, from TextE for E, and for any other
 * language from the language helper applied to the current caption. That result is also copied
 * into Text0. Button sub-items are updated two levels deep.
 */
using System.Windows.Forms;

using DevComponents.DotNetBar;
using MercatorApi;

namespace RennoRio
{
    /// <summary>
    /// Switches the captions of the Torlevik labels and buttons held by a form or user control to
    /// the given language.
    /// </summary>
    public static class PublicTools
    {
        /// <summary>
        /// Both overloads only pass the container's controls on to the shared method.
        /// </summary>
        public static void set_langue(ApiLangues langue, UserControl userControl)
        {
            _set_langue(langue, userControl.Controls);
        }
        public static void set_langue(ApiLangues langue, Form form)
        {
            _set_langue(langue, form.Controls);
        }
        private static void _set_langue(ApiLangues langue, Control.ControlCollection collections)
        {
            // With no language set, every caption is left as it is.
            if (langue == ApiLangues.none) return;
            foreach (Control c in collections)
            {
                //le label
                if (c is RennoRio._BaseClasses.TorlevikLabelX)
                {
                    RennoRio._BaseClasses.TorlevikLabelX cc = (RennoRio._BaseClasses.TorlevikLabelX)c;
                    // For F the caption comes from TextN and for E from TextE; any other language
                    // passes the current Text through the helper.
                    cc.Text = (langue == ApiLangues.F || langue == ApiLangues.E ? Api.Iif(langue == ApiLangues.F, cc.TextN, cc.TextE) : _Divers.Iif_langue(langue, cc.Text));
                    // Text0 keeps the caption that has just been applied.
                    cc.Text0 = cc.Text;
                }

                //le button
                if (c is RennoRio.ButtonsForVfp.MercatorButtonX)
                {
                    RennoRio.ButtonsForVfp.MercatorButtonX cc = (RennoRio.ButtonsForVfp.MercatorButtonX)c;
                    cc.Text = (langue == ApiLangues.F || langue == ApiLangues.E ? Api.Iif(langue == ApiLangues.F, cc.TextN, cc.TextE) : _Divers.Iif_langue(langue, cc.Text));
                    cc.Text0 = cc.Text;
                    // Only TorlevikButtonItem sub-items and their own TorlevikButtonItem children
                    // are updated, and Text0 is not set on them.
                    foreach (BaseItem e in cc.SubItems)
                    {
                        if (e is RennoRio.ButtonsForVfp.TorlevikButtonItem)
                        {
                            RennoRio.ButtonsForVfp.TorlevikButtonItem f = (RennoRio.ButtonsForVfp.TorlevikButtonItem)e;
                            f.Text = (langue == ApiLangues.F || langue == ApiLangues.E ? Api.Iif(langue == ApiLangues.F, f.TextN, f.TextE) : _Divers.Iif_langue(langue, f.Text));
                            foreach (BaseItem z in f.SubItems)
                            {
                                if (z is RennoRio.ButtonsForVfp.TorlevikButtonItem)
                                {
                                    RennoRio.ButtonsForVfp.TorlevikButtonItem g = (RennoRio.ButtonsForVfp.TorlevikButtonItem)z;
                                    g.Text = (langue == ApiLangues.F || langue == ApiLangues.E ? Api.Iif(langue == ApiLangues.F, g.TextN, g.TextE) : _Divers.Iif_langue(langue, g.Text));
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
