/*
 * Grid button cell that draws one of three images over a standard push button, choosing the image
 * and visual state from the enabled flag, the row under the pointer, and whether the column
 * created the cell. The mouse handlers write `_hotRow` and `_buttonState`, and Paint reads them on
 * the next redraw. The `Enabled` setter moves the state to Normal or Disabled. While the cell is
 * disabled the handlers leave the state alone, so the disabled image persists. Clone sets the
 * three images and the column flag on the copy, so each row's cell inherits the template's images.
 */
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using System.Drawing;
using System.ComponentModel;

namespace RennoRio._BaseClasses
{
    [ToolboxItem(false)]
    public class DataGridViewImageButtonCell : DataGridViewButtonCell
    {
        /// <summary>
        /// True only when built by the image column; it makes Paint pick the image from ButtonState
        /// instead of from the hovered row.
        /// </summary>
        private bool _containedInImageButtonColumn = false;

        private Image _buttonImageHot, _buttonImageNormal, _buttonImageDisabled;

        /// <summary>
        /// Row index of the row under the pointer or last pressed, or -1 when there is none.
        /// </summary>
        private int _hotRow = -1;

        private bool _enabled = true;

        /// <summary>
        /// Read by Paint and ButtonImage, and written by Enabled, the ButtonState setter and the
        /// mouse handlers.
        /// </summary>
        private PushButtonState _buttonState = PushButtonState.Normal;

        public DataGridViewImageButtonCell()
        {
        }

        /// <summary>
        /// Leaves the column flag false, so Paint draws the normal image everywhere except in the
        /// hot row.
        /// </summary>
        public DataGridViewImageButtonCell(Image buttonImageHot, Image buttonImageNormal, Image buttonImageDisabled)
            : this(buttonImageHot, buttonImageNormal, buttonImageDisabled, false) { }

        public DataGridViewImageButtonCell(Image buttonImageHot, Image buttonImageNormal, Image buttonImageDisabled, bool containedInImageButtonColumn)
        {
            _buttonImageHot = buttonImageHot;
            _buttonImageNormal = buttonImageNormal;
            _buttonImageDisabled = buttonImageDisabled;
            _containedInImageButtonColumn = containedInImageButtonColumn;
        }

        public bool Enabled
        {
            get { return _enabled; }
            set
            {
                _enabled = value;
                // Re-enabling always resets the state to Normal, which drops any Hot or Pressed
                // state.
                _buttonState = value ? PushButtonState.Normal : PushButtonState.Disabled;
            }
        }

        public Image ButtonImageHot
        {
            get { return _buttonImageHot; }
            set { _buttonImageHot = value; }
        }

        public Image ButtonImageNormal
        {
            get { return _buttonImageNormal; }
            set { _buttonImageNormal = value; }
        }

        public Image ButtonImageDisabled
        {
            get { return _buttonImageDisabled; }
            set { _buttonImageDisabled = value; }
        }

        /// <summary>
        /// The setter does not consult Enabled, so a caller can set Hot or Normal on a disabled
        /// cell.
        /// </summary>
        public PushButtonState ButtonState
        {
            get { return _buttonState; }
            set { _buttonState = value; }
        }

        public Image ButtonImage
        {
            get
            {
                // Only Disabled and Hot have their own images; Pressed, Default and any other
                // value fall back to the normal image.
                switch (_buttonState)
                {
                    case PushButtonState.Disabled: return _buttonImageDisabled;
                    case PushButtonState.Hot: return _buttonImageHot;
                    case PushButtonState.Normal: return _buttonImageNormal;
                    case PushButtonState.Pressed: return _buttonImageNormal;
                    case PushButtonState.Default: return _buttonImageNormal;
                    default: return _buttonImageNormal;
                }
            }
        }

        protected override void Paint(
            Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex, DataGridViewElementStates elementState, object value, object formattedValue, string errorText, DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            // The base paint runs first, and DrawButton then draws the button and image over the
            // whole cell bounds.
            base.Paint(graphics, clipBounds, cellBounds, rowIndex, elementState, value,
                    formattedValue, errorText, cellStyle, advancedBorderStyle, paintParts);

            Image image;
            PushButtonState state;
            // Cells created by the image column draw the image for the current state, the row under
            // the pointer draws the hot image; both use the current state. Others draw the normal
            // image as Normal.
            if (_containedInImageButtonColumn || _hotRow == rowIndex)
            {
                image = _containedInImageButtonColumn ? ButtonImage : ButtonImageHot;
                state = ButtonState;
            }
            else
            {
                image = _buttonImageNormal;
                state = PushButtonState.Normal;
            }

            // Centres the image using the chosen image's size for the offset: a 40 px wide cell
            // with a 16 px image starts at X + (40-16)/2 = X + 12. The rectangle's size comes from
            // ButtonImage.
            Rectangle imageBounds = new Rectangle(
                cellBounds.X + (cellBounds.Width - image.Width) / 2,
                cellBounds.Y + (cellBounds.Height - image.Height) / 2,
                ButtonImage.Width, ButtonImage.Height);

            // Passing false draws no focus rectangle.
            ButtonRenderer.DrawButton(graphics, cellBounds, image, imageBounds, false, state);
        }

        protected override void OnMouseDown(DataGridViewCellMouseEventArgs e)
        {
            // Uses the cell's own RowIndex, whereas the enter and leave handlers use the row index
            // they are passed.
            _hotRow = RowIndex;

            base.OnMouseDown(e);

            if (_enabled)
                _buttonState = PushButtonState.Pressed;

            // Repaints at once so the Pressed state shows while the button is held.
            DataGridView.InvalidateCell(DataGridView.Rows[RowIndex].Cells[ColumnIndex]);
        }

        protected override void OnMouseUp(DataGridViewCellMouseEventArgs e)
        {
            // No invalidate happens here, so the Normal state appears on the cell's next repaint.
            base.OnMouseUp(e);

            if (_enabled)
                _buttonState = PushButtonState.Normal;
        }

        protected override void OnMouseEnter(int rowIndex)
        {
            _hotRow = rowIndex;

            base.OnMouseEnter(rowIndex);

            if (_enabled)
                _buttonState = PushButtonState.Hot;
        }

        protected override void OnMouseLeave(int rowIndex)
        {
            // Clears only when leaving the row that is currently hot, so a leave from another row
            // keeps the hot row.
            if (rowIndex == _hotRow)
                _hotRow = -1;

            base.OnMouseLeave(rowIndex);
            if (_enabled)
                _buttonState = PushButtonState.Normal;

            // Repaints the row being left so its hot image is replaced by the normal one.
            DataGridView.InvalidateCell(DataGridView.Rows[rowIndex].Cells[ColumnIndex]);
        }

        public override object Clone()
        {
            // The copy gets the image fields and column flag assigned here.
            DataGridViewImageButtonCell cell = (DataGridViewImageButtonCell)base.Clone();
            cell.ButtonImageHot = this.ButtonImageHot;
            cell.ButtonImageNormal = this.ButtonImageNormal;
            cell.ButtonImageDisabled = this.ButtonImageDisabled;
            cell._containedInImageButtonColumn = this._containedInImageButtonColumn;
            return cell;
        }
    }
}
