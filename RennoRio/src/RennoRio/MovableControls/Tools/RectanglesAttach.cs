/*
 * Groups two MovableRectangleParam controls so they stay edge to edge, using a small icon
 * PictureBox that sits on their shared border. The constructor orders the pair so rect1 is the
 * upper rectangle (horizontal) or the left one (vertical), links each rectangle to the other and
 * to this control, and snaps rect2 into place. Each rectangle's Move and Resize events then
 * reposition the partner and the icon, and a pair of ignore flags stops the two handlers from
 * retriggering each other. Ungrouping or disposing clears the links and, by nulling both
 * rectangles, unhooks the event handlers.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
namespace RennoRio.MovableControls.Tools
{
    /// <summary>
    /// PictureBox utilisée pour regrouper les rectangles mobiles
    /// </summary>
    [ToolboxItem(false)]
    [DesignerCategory("")]
    internal class RectanglesAttach : PictureBox
    {
        /// <summary>
        /// Crée un nouvel objet RectanglesAttach
        /// </summary>
        public RectanglesAttach(Orientation Orientation, MovableRectangleParam Rect1, MovableRectangleParam Rect2)
        {
            _orientation = Orientation;

            this.Size = new Size(22, 21);
            // The resource name is built from the lowercased orientation, ending in
            // Attach_horizontal.png or Attach_vertical.png. The image is copied into a new Bitmap
            // because an Image from Image.FromStream needs its stream to stay open; the copy lets
            // both the stream and the temporary image be disposed here.
            using (System.IO.Stream str = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("RennoRio.Exposers.MovableControls.Resources.Attach_" + Orientation.ToString().ToLower() + ".png"))
            {
                using (Image img = Image.FromStream(str))
                {
                    this.Image = new Bitmap(img);
                }
            }

            // rect1 : Rectangle haut ou gauche
            // rect2 : Rectangle bas ou droit
            if (Orientation == Orientation.Horizontal)
            {
                // Horizontal grouping stacks the rectangles top to bottom, so the one with the
                // smaller Top becomes rect1; vertical grouping places them side by side and
                // compares Left. On a tie, the first argument stays rect1.
                if (Rect1.Top <= Rect2.Top)
                {
                    rect1 = Rect1;
                    rect2 = Rect2;
                }
                else
                {
                    rect1 = Rect2;
                    rect2 = Rect1;
                }
            }
            else
            {
                if (Rect1.Left <= Rect2.Left)
                {
                    rect1 = Rect1;
                    rect2 = Rect2;
                }
                else
                {
                    rect1 = Rect2;
                    rect2 = Rect1;
                }
            }

            // Each rectangle keeps its partner, the partner's Name and this control; mi_Ungroup
            // clears these links later.
            Rect1.attachedRectangle = Rect2;
            Rect2.attachedRectangle = Rect1;
            Rect1.attachedRectangleId = Rect2.Name;
            Rect2.attachedRectangleId = Rect1.Name;
            Rect1.rectanglesAttach = this;
            Rect2.rectanglesAttach = this;
            Rect1.attachOrientation = Orientation;
            Rect2.attachOrientation = Orientation;
            // Called directly to snap rect2 against rect1 and place the icon before any event
            // fires. In a horizontal group, rect1 at Top 10 with Height 40 puts rect2 at Top 50
            // and the icon at Top 39.
            rect1_ResizeMove(null, null);
            // The menu's single item runs the same handler that Ungroup calls.
            this.ContextMenu = new ContextMenu(new MenuItem[] { new Dialogs2.OwnerDrawMenuItem(_Divers.Iif_langue(Globals.Langue, "Retirer le regroupement", "Détach", "Losmaken"), new EventHandler(mi_Ungroup), Dialogs2.Resources2.attach_remove16) });
         }

        #region Propriétés
        /// <summary>
        /// Orientation de regroupement des rectangles (Horizontal / Vertical)
        /// </summary>
        internal Orientation orientation { get { return _orientation; } }

        /// <summary>
        /// Premier rectangle regroupé (Haut / Gauche)
        /// </summary>
        internal MovableRectangleParam rect1
        {
            get
            {
                return _rect1;
            }
            set
            {
                // Handlers are removed from the old rectangle before it is replaced, so it stops
                // moving its former partner. Setting null also clears rect2, whose setter then
                // finds rect1 already null and stops there, so both rectangles are released
                // together.
                if (_rect1 != null)
                {
                    _rect1.Move -= new EventHandler(rect1_ResizeMove);
                    _rect1.Resize -= new EventHandler(rect1_ResizeMove);
                } ;
                _rect1 = value;
                if (value != null)
                {
                    _rect1.Move += new EventHandler(rect1_ResizeMove);
                    _rect1.Resize += new EventHandler(rect1_ResizeMove);
                }
                else
                {
                    if (rect2 != null) rect2 = null;
                }
            }
        }

        /// <summary>
        /// Deuxième rectangle regroupé (Bas / Droit)
        /// </summary>
        internal MovableRectangleParam rect2
        {
            get
            {
                return _rect2;
            }
            set
            {
                if (_rect2 != null)
                {
                    _rect2.Move -= new EventHandler(rect2_ResizeMove);
                    _rect2.Resize -= new EventHandler(rect2_ResizeMove);
                } ;
                _rect2 = value;
                if (value != null)
                {
                    _rect2.Move += new EventHandler(rect2_ResizeMove);
                    _rect2.Resize += new EventHandler(rect2_ResizeMove);
                }
                else
                {
                    if (rect1 != null) rect1 = null;
                }
            }
        }
        #endregion

        #region Events
        /// <summary>
        /// Resize du rectangle haut/gauche -> déplacer le rectangle bas/droit
        /// </summary>
        private void rect1_ResizeMove(object sender, EventArgs e)
        {
            // Moving rect2 raises its own Move and Resize events. The flag makes rect2_ResizeMove
            // ignore them; without it, that handler would move rect1 back and start a loop of
            // updates.
            if (ignore_rect1_ResizeMove) { return; }
            ignore_rect2_ResizeMove = true;
            // rect2 takes rect1's width (or height) and its left (or top) edge, and the icon sits
            // 11 pixels before the shared border. In a vertical group, rect1 at Left 0 with Width
            // 100 puts rect2 at Left 100 and the icon at Left 89.
            if (_orientation == Orientation.Horizontal)
            {
                rect2.Top = rect1.Top + rect1.Height;
                rect2.Width = rect1.Width;
                rect2.Left = rect1.Left;
                this.Left = rect1.Left;
                this.Top = rect2.Top - 11;
            }
            else
            {
                rect2.Left = rect1.Left + rect1.Width;
                rect2.Height = rect1.Height;
                rect2.Top = rect1.Top;
                this.Top = rect1.Top;
                this.Left = rect2.Left - 11;
            }
            ignore_rect2_ResizeMove = false;
        }

        /// <summary>
        /// Resize du rectangle bas/droit -> déplacer le rectangle haut/gauche
        /// </summary>
        private void rect2_ResizeMove(object sender, EventArgs e)
        {
            if (ignore_rect2_ResizeMove) { return; }
            ignore_rect1_ResizeMove = true;
            // rect1 keeps its own height or width and is placed just before rect2. In a horizontal
            // group, rect2 at Top 80 with rect1 at Height 40 gives rect1 a Top of 40.
            if (_orientation == Orientation.Horizontal)
            {
                rect1.Top = rect2.Top - rect1.Height;
                rect1.Width = rect2.Width;
                rect1.Left = rect2.Left;
                this.Left = rect1.Left;
                this.Top = rect2.Top - 11;
            }
            else
            {
                rect1.Left = rect2.Left - rect1.Width;
                rect1.Height = rect2.Height;
                rect1.Top = rect2.Top;
                this.Top = rect1.Top;
                this.Left = rect2.Left - 11;
            }
            ignore_rect1_ResizeMove = false;
        }
        #endregion

        #region Ungroup
        internal void Ungroup()
        {
            mi_Ungroup(null, null);
        }
        private void mi_Ungroup(object sender, EventArgs e)
        {
            // The links are cleared and the icon is removed through rect1's parent before the
            // rect1 and rect2 setters run, because those setters null both rectangles and unhook
            // their handlers.
            rect1.attachedRectangleId = null;
            rect2.attachedRectangleId = null;
            rect1.attachedRectangle = null;
            rect2.attachedRectangle = null;
            rect1.rectanglesAttach = null;
            rect2.rectanglesAttach = null;
            rect1.Parent.Controls.Remove(this);
            rect1 = null;
            rect2 = null;
        }
        #endregion
        #region Dispose
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            // Nulling the rectangles through their setters unhooks this control's handlers from
            // their events.
            if (disposing)
            {
                if (_rect1 != null) { rect1 = null; }
                if (_rect2 != null) { rect2 = null; }
            }
        }
        #endregion
        #region Variables membres
        Orientation _orientation;
        MovableRectangleParam _rect1;
        MovableRectangleParam _rect2;
        /// <summary>
        /// These flags are true only while one handler is moving the other rectangle.
        /// </summary>
        private bool ignore_rect1_ResizeMove = false;
        private bool ignore_rect2_ResizeMove = false;
        #endregion
    }
}
