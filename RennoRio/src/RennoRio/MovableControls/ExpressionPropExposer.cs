/*
 * Exposes chosen properties of a MovableExpressionParam to a property grid, grouped by the
 * category and description attributes. Most setters write straight through to the wrapped control.
 * Some also keep related state in step: the resize grip, the single-line height, a repaint, or the
 * parent container's highest tab index. HeightByFont measures the single-line height with a
 * temporary text box. CloneExposer copies every exposed value onto another exposer through its
 * setters, so those side effects run on the target too.
 */
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using RennoRio.MovableControls.Tools;
using RennoRio.MovableControls.Interfaces;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using MercatorApi;

namespace RennoRio.MovableControls
{
    internal class ExpressionPropExposer : PropExposer
    {
        /// <summary>
        /// The same object passed to the base constructor, held with its concrete type so the
        /// properties can reach its members directly.
        /// </summary>
        MovableExpressionParam control;

        public ExpressionPropExposer(MovableExpressionParam expression)
            : base(expression)
        {
            control = expression;
        }

        [Description("Multiline")]
        [MovableControlsCategory("Data")]
        public bool Multiline
        {
            get
            { 
                return control.Multiline; 
            }
            set
            {
                control.Multiline = value;
                // Switching to multiline puts the grip at the bottom-right corner; switching back
                // puts it on the right and snaps the height to one line of the current font.
                if (value)
                {
                    if (control.moverResizer != null)
                        control.moverResizer.gripstyle = GripStyle.BottomRight;
                }
                else
                {
                    if (control.moverResizer != null)
                        control.moverResizer.gripstyle = GripStyle.Right;

                    // Leaving multiline discards any custom height, because a single-line box is
                    // sized by its font.
                    control.Height = HeightByFont();
                
                }
            }
        }

        [Description("Size")]
        [MovableControlsCategory("Layout")]
        public Size Size
        {
            get
            {
                return control.Size;
            }
            set
            {
                control.Size = value;
            }
        }

        [Description("Location")]
        [MovableControlsCategory("Layout")]
        public Point Location
        {
            get
            {
                return control.Location;
            }
            set
            {
                control.Location = value;
            }
        }

        [MovableControlsCategory("Layout")]
        [DefaultValue(typeof(AnchorStyles), "Top, Left")]
        [Description("Anchor")]
        public AnchorStyles Anchor
        {
            get
            {
                return control.Anchor;
            }
            set
            {
                control.Anchor = value;
            }
        }

        [DefaultValue("Microsoft Sans Serif; 8,25pt")]

        [MovableControlsCategory("Appearance")]
        [Description("Font")]
        public Font Font
        {
            get
            {
                return control.Font;
            }
            set
            {
                control.Font = value;
                // Only single-line boxes follow the font's height; a multiline box keeps the
                // height it was given.
                if (!Multiline)
                {
                    control.Height = HeightByFont();
                }
            }
        }

        [Description("ForeColor")]
        [MovableControlsCategory("Appearance")]
        public Color ForeColor
        {
            get
            {
                return control.ForeColor;
            }
            set
            {
                control.ForeColor = value;
            }
        }

        [Description("BackColor")]
        [MovableControlsCategory("Appearance")]
        public Color BackColor
        {
            get
            {
                return control.BackColor;
            }
            set
            {
                control.BackColor = value;
            }
        }


        [TypeConverter(typeof(PropertyGridFieldNonBoolNonComboConverter))]
        [MovableControlsCategory("Data")]
        public string Source
        {
            get
            {
                return control.Source;

            }
            set
            {
                control.Source = Api.IsNull(value, "");
                // Invalidate forces a repaint so the new source shows on the design surface at
                // once.
                control.Invalidate();
            }
        }

        [Description("Caption in Design Mode")]
        [MovableControlsCategory("Design")]
        public string Caption
        {
            get
            {
                return control.Caption;

            }
            set
            {
                control.Caption = Api.IsNull(value, "");
                // Repaints so the new design-mode caption appears immediately.
                control.Invalidate();
            }
        }


        [Description("Niveau Hide")]
        [PropertyIntegerEditor(0, 99)]
        [MovableControlsCategory("Behavior")]
        public int Niveau
        {
            get
            {
                return control.Niveau;

            }
            set
            {
                control.Niveau = value;
            }
        }

        [MovableControlsCategory("Behavior")]
        [Description("Department Hide")]
        public string Dept
        {
            get
            {
                return control.Dept;
            }
            set
            {
                control.Dept = Api.IsNull(value, "");
            }
        }


        [MovableControlsCategory("Behavior")]
        [Description("TabIndex")]
        public int TabIndex
        {
            get
            {
                return control.TabIndex;
            }
            set
            {
                control.TabIndex = value;
                // Only a parent that implements IContainerForMovableControls keeps a highest tab
                // index.
                if (control.Parent != null)
                {
                    if (control.Parent is IContainerForMovableControls)
                    {
                        IContainerForMovableControls icon = (IContainerForMovableControls)control.Parent;
                        // The stored maximum only ever grows; for example, with a maximum of 5,
                        // setting 8 raises it to 8, and a later 3 leaves it at 8.
                        if (value > icon.MaxTabIndex)
                            icon.MaxTabIndex = value;
                    } 
                }
            }
        }

        [Editor(typeof(PropertyGridCsEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [Description("Code")]
        [MovableControlsCategory("Behavior")]
        public string Code
        {
            get
            {
                return control.Code;
            }
            set
            {
                control.Code = Api.IsNull(value, "");
            }
        }

        [MovableControlsCategory("Behavior")]
        [Description("Refreshed by these Controls (list of id's)")]
        public string[] RefreshedBy
        {
            get
            {
                return control.RefreshedBy;
            }
            set
            {
                control.RefreshedBy = value;
            }
        }

        [Description("TextAlignment")]
        [MovableControlsCategory("Appearance")]
        [DefaultValue(typeof(HorizontalAlignment),"Left")]
        public HorizontalAlignment TextAlignment
        {
            get
            {
                return control.TextAlign;
            }
            set
            {
                control.TextAlign = value;
            }
        }



        /// <summary>
        /// Builds a throwaway TextBoxX with the same border class, corner type and font. It adds
        /// the box to the control so it gets a parent, lets SetAutoHeight size it, reads the
        /// height, then removes and disposes the box so nothing is left behind.
        /// </summary>
        int HeightByFont()
        {
            TextBoxX temp = new TextBoxX();
            temp.Border.Class = "TextBoxBorder";
            temp.Border.CornerType = eCornerType.Square;
            // Font is this exposer's property, so the result follows the control's current font.
            temp.Font = Font;
            control.Controls.Add(temp);
            temp.SetAutoHeight();
            int height = temp.Height;
            control.Controls.Remove(temp);
            temp.Dispose();
            return height;
        }

        /// <summary>
        /// The cast assumes the target exposer wraps the same kind of control; any other exposer
        /// type throws InvalidCastException.
        /// </summary>
        internal override void CloneExposer(PropExposer targetBaseExposer)
        {
            ExpressionPropExposer targetExposer = (ExpressionPropExposer)targetBaseExposer;

            // Multiline is copied first so that the later Font setter sees the target's final
            // mode.
            targetExposer.Multiline = Multiline;
            targetExposer.BackColor = BackColor;
            // Order matters for a single-line source: the Multiline setter snaps the height, Size
            // then applies the source's height, and Font finally recalculates it from the font, so
            // the font-based height wins.
            targetExposer.Size = Size;
            targetExposer.Location = Location;
            targetExposer.Anchor = Anchor;
            targetExposer.ForeColor = ForeColor;
            targetExposer.Source = Source;
            targetExposer.Font = Font;
            targetExposer.Niveau = Niveau;
            targetExposer.Dept = Dept;
            targetExposer.Code = Code;
            // Going through the TabIndex setter also raises the target container's highest tab
            // index if needed.
            targetExposer.TabIndex = TabIndex;
            targetExposer.Caption = Caption;
            targetExposer.RefreshedBy = RefreshedBy;
            targetExposer.TextAlignment = TextAlignment;
            targetExposer.AfterDone = AfterDone;
        }
    }
}
