/*
 * Lets the user drag a WinForms control with the mouse and resize it through a small grip picture
 * placed inside its bottom-right corner or on its right edge. Mouse-down stores the starting mouse
 * position and the control's location or size and raises a flag. Mouse-move adds the mouse's
 * offset to those stored values. Mouse-up clears the flag and, if something changed, records one
 * undo entry for the whole selection. When the property grid holds several selected objects, each
 * handler repeats itself on the other selected controls' MoverResizer with a null sender, so the
 * whole selection moves or resizes together.
 */
using RennoRio.MovableControls.Interfaces;
using System;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Drawing.Design;
using RennoRio.Widgets;
using RennoRio.MovableControls;
using System.ComponentModel.Design;

namespace RennoRio.MovableControls.Tools
{
    public class MoverResizer
    {
		/// <summary>
		/// Starts as BottomRight to match the grip setup in the constructor, so the setter's
		/// equality check skips redundant work for that style.
		/// </summary>
		private GripStyle _gripstyle = GripStyle.BottomRight;
		private PictureBox pictureBoxGrip;
		/// <summary>
		/// Set between grip mouse-down and mouse-up; grip mouse-move does nothing while it is
		/// false.
		/// </summary>
		internal bool allowResize;
		internal bool allowMove;
		/// <summary>
		/// Screen positions and starting bounds captured on mouse-down; mouse-move and mouse-up
		/// both compute against them, so a down event must come before either.
		/// </summary>
		private Point mouseDragInitialPosition;
		private Point mouseResizeInitialPosition;
		private Point controlDragInitialPosition;
		private Size controlInitialSize;

		private Cursor moveCursor;
		private Control LinkedControl;

		public MoverResizer(Control linkedControl)
		{
			LinkedControl = linkedControl;
			//************Picture grip initializations
			pictureBoxGrip = new PictureBox();
			pictureBoxGrip.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			pictureBoxGrip.Cursor = Cursors.SizeNWSE;
			//Set the grip image
			Stream stream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("RennoRio.Images.MovableControlGrip.png");
			pictureBoxGrip.Image = Image.FromStream(stream);
			pictureBoxGrip.Name = "pictureBoxGrip$" + linkedControl.Name;
			pictureBoxGrip.Size = new Size(6, 6);
			pictureBoxGrip.SizeMode = PictureBoxSizeMode.AutoSize;
			pictureBoxGrip.TabStop = false;
			pictureBoxGrip.MouseMove += new MouseEventHandler(pictureBoxGrip_MouseMove);
			pictureBoxGrip.MouseDown += new MouseEventHandler(pictureBoxGrip_MouseDown);
			pictureBoxGrip.MouseUp += new MouseEventHandler(pictureBoxGrip_MouseUp);
			linkedControl.Controls.Add(pictureBoxGrip);
			// Places the grip 6 pixels in from the right and bottom edges, matching the 6x6 size
			// set above; the anchor then keeps it in the corner as the control resizes.
			pictureBoxGrip.Location = new Point(linkedControl.Width - 6, linkedControl.Height - 6);

			//========Cursor for controlx moving========
			Stream moveCursorStream = Assembly.GetExecutingAssembly().GetManifestResourceStream("RennoRio.Ui.Images.movecursor.cur");
			// The cursor is built from the resource stream, and the stream is disposed even if
			// construction throws.
			try
			{
				moveCursor = new Cursor(moveCursorStream);
			}
			finally
			{
				moveCursorStream?.Dispose();
			}
			linkedControl.Cursor = moveCursor;
			//============end Cursor for controlx moving==========
			linkedControl.MinimumSize = new Size(12, 12);
			linkedControl.MouseDown += new MouseEventHandler(control_MouseDown);
			linkedControl.MouseUp += new MouseEventHandler(control_MouseUp);
			linkedControl.MouseMove += new MouseEventHandler(control_MouseMove);

			// Combo boxes only get a horizontal grip, while rating stars and check boxes get none,
			// so they can be moved but not resized.
			if (linkedControl is MovableComboBoxParam)
			{
				gripstyle = GripStyle.Right;
			}
			else if (linkedControl is MovableRatingStarsParam || linkedControl is MovableCheckBoxParam)
			{
				gripstyle = GripStyle.None;
			}
		}

		internal GripStyle gripstyle
		{
			get { return _gripstyle; }
			set
			{
				// Assigning the current style again returns at once, leaving the grip's position
				// and visibility untouched.
				if (value == _gripstyle) return;

				_gripstyle = value;

				if (value == GripStyle.BottomRight)
				{
					pictureBoxGrip.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
					pictureBoxGrip.Cursor = Cursors.SizeNWSE;
					pictureBoxGrip.Location = new Point(LinkedControl.Width - 6, LinkedControl.Height - 6);
					pictureBoxGrip.Visible = true;
				}
				else if (value == GripStyle.Right)
				{
					pictureBoxGrip.Anchor = AnchorStyles.Right;
					pictureBoxGrip.Cursor = Cursors.SizeWE;
					// Centres the 6-pixel grip vertically: for a control 21 pixels high, Y is 21 /
					// 2 - 3 = 7.
					pictureBoxGrip.Location = new Point(LinkedControl.Width - 6, LinkedControl.Height / 2 - 3);
					pictureBoxGrip.Visible = true;
				}
				else if (value == GripStyle.None)
				{
					pictureBoxGrip.Visible = false;
				}
			}
		}

		/// <summary>
		/// Public access goes through the internal setter so that changing the style also
		/// repositions or hides the grip.
		/// </summary>
		public GripStyle Gripstyle
		{
			get { return _gripstyle; }
			set { gripstyle = value; }
		}

		private void control_MouseDown(object sender, MouseEventArgs e)
		{
			// No drag starts while MovableStatic.tabIndexGripsVisible is set, so move and resize
			// are disabled in that state.
			if (MovableStatic.tabIndexGripsVisible) return;

			if (LinkedControl is IMovableControlParam)
			{
				IMovableControlParam movableControlParam = (IMovableControlParam)LinkedControl;
				// A null sender marks a call forwarded from another selected control; only a real
				// click may link this control to the property grid.
				if (sender != null)
				{
					if (!this.selectedObjectsContains(movableControlParam))
						movableControlParam.LinkToPropGrid(false);
				}
			}
			// Screen coordinates are used because the control moves under the mouse, so
			// event-relative coordinates would shift during the drag.
			mouseDragInitialPosition = Control.MousePosition;
            controlDragInitialPosition = LinkedControl.Location;
            allowMove = true;
			if (sender != null)
			{
				// Forwarding happens only for a real click with more than one selected object, and
				// the forwarded call passes null so it does not forward again.
				if (MovableStatic.PropertyGridSelectedObjects != null)
					if (MovableStatic.PropertyGridSelectedObjects.Length > 1)
						foreach (PropExposer propExposer in MovableStatic.PropertyGridSelectedObjects)
						{
							if ((propExposer.Control != null) && ((Control)propExposer.Control) != LinkedControl)
							{
								MoverResizer moverResizer = propExposer.Control.MoverResizer;
								moverResizer.control_MouseDown(null, null);
							}
						}
			}
		}

		private void control_MouseUp(object sender, MouseEventArgs e)
		{
			allowMove = false;
			if (sender != null)
				if (MovableStatic.PropertyGridSelectedObjects != null)
					if (MovableStatic.PropertyGridSelectedObjects.Length > 1)
						foreach (PropExposer propExposer in MovableStatic.PropertyGridSelectedObjects)
						{
							if ((propExposer.Control != null) && ((Control)propExposer.Control) != LinkedControl)
							{
								MoverResizer moverResizer = propExposer.Control.MoverResizer;
								moverResizer.control_MouseUp(null, null);
							}
						}

			// Only the control that was actually clicked records undo, and only if its location
			// changed.
			if (sender != null)
			{
				Point point = LinkedControl.Location;
				if ((point.X != controlDragInitialPosition.X) || (LinkedControl.Location.Y != controlDragInitialPosition.Y))
					if (MovableStatic.PropertyGridSelectedObjects != null)
					{
						// Parallel arrays, one entry per selected object: the controls, their
						// current locations, and the starting locations each MoverResizer stored
						// during its own forwarded mouse-down.
						object[] selectedControls = new object[MovableStatic.PropertyGridSelectedObjects.Length];
						object[] newValues = new object[MovableStatic.PropertyGridSelectedObjects.Length];
						object[] oldValues = new object[MovableStatic.PropertyGridSelectedObjects.Length];
						for (int i = 0; i < MovableStatic.PropertyGridSelectedObjects.Length; i++)
						{
							PropExposer propExposer2 = (PropExposer)MovableStatic.PropertyGridSelectedObjects[i];
							// If any selected entry has no control, the method returns without
							// recording an undo entry.
							if (propExposer2.Control == null) return;
							selectedControls[i] = propExposer2.Control;
							newValues[i] = propExposer2.Control.Location;
							oldValues[i] = propExposer2.Control.MoverResizer.controlDragInitialPosition;
						}
						IMovableTabItem iMovableTabItem = MovableStatic.Form.TabStrip.SelectedTab as IMovableTabItem;
						{
							iMovableTabItem.ListUndo.Add(new UndoRedoProperties(iMovableTabItem, selectedControls, "Location", newValues, oldValues));
						}
					}
			}
		}

		private void control_MouseMove(object sender, MouseEventArgs e)
		{
			if (!allowMove) return;

			// New location = starting location + mouse offset: a control at (100,50), pressed at
			// (400,300) with the mouse now at (420,290), moves to (120,40).
			Point pt = new Point(controlDragInitialPosition.X + Control.MousePosition.X - mouseDragInitialPosition.X,
                                 controlDragInitialPosition.Y + Control.MousePosition.Y - mouseDragInitialPosition.Y);
			// A WidgetContainer is clamped so it stays inside the Hublot area: Y between 1 and
			// height - 15, and X between -width + 15 and Hublot width - 15. For a container 200
			// wide, X cannot go below -185.
			if ((LinkedControl is WidgetContainer))
			{
				if (pt.Y < 1) pt.Y = 1;
				if (pt.Y > (Globals.StarterMainFormInstance.Hublot.Height - 15)) pt.Y = Globals.StarterMainFormInstance.Hublot.Height - 15;
				if (pt.X < (-LinkedControl.Width + 15)) pt.X = -LinkedControl.Width + 15;
				if (pt.X > (Globals.StarterMainFormInstance.Hublot.Width - 15)) pt.X = Globals.StarterMainFormInstance.Hublot.Width - 15;
			}

			LinkedControl.Location = pt;

			// Refreshes the grid's Location row so it follows the drag live.
			if (MovableStatic.PropertyGrid != null) MovableStatic.PropertyGrid.UpdatePropertyValue("Location");

			//call the method for each selected object except for the sender control
			if (!(LinkedControl is WidgetContainer))
			{
				MovableStatic.Modif = true;
				if (sender != null)
					if (MovableStatic.PropertyGridSelectedObjects != null && MovableStatic.PropertyGridSelectedObjects.Length > 1)
						foreach (PropExposer propExposer in MovableStatic.PropertyGridSelectedObjects)
						{
							if ((propExposer.Control != null) && ((Control)propExposer.Control) != LinkedControl)
							{
								MoverResizer moverResizer = propExposer.Control.MoverResizer;
								moverResizer.control_MouseMove(null, null);
							}
						}
			}
		}

		private void pictureBoxGrip_MouseDown(object sender, MouseEventArgs e)
		{
			if (MovableStatic.tabIndexGripsVisible) return;

			if (LinkedControl is IMovableControlParam)
			{
				IMovableControlParam movableControlParam = (IMovableControlParam)LinkedControl;
				if (sender != null)
				{
					if (!this.selectedObjectsContains(movableControlParam))
						movableControlParam.LinkToPropGrid(false);
				}
			}
			mouseResizeInitialPosition = Control.MousePosition;
            controlInitialSize = LinkedControl.Size;
            allowResize = true;
			if (sender != null)
			{
				if (MovableStatic.PropertyGridSelectedObjects != null)
					if (MovableStatic.PropertyGridSelectedObjects.Length > 1)
						foreach (PropExposer propExposer in MovableStatic.PropertyGridSelectedObjects)
						{
							if ((propExposer.Control != null) && ((Control)propExposer.Control) != LinkedControl)
							{
								MoverResizer moverResizer = propExposer.Control.MoverResizer;
								moverResizer.pictureBoxGrip_MouseDown(null, null);
							}
						}
			}
		}

		private void pictureBoxGrip_MouseUp(object sender, MouseEventArgs e)
		{
			allowResize = false;
			if (sender != null)
				if (MovableStatic.PropertyGridSelectedObjects != null)
					if (MovableStatic.PropertyGridSelectedObjects.Length > 1)
						foreach (PropExposer propExposer in MovableStatic.PropertyGridSelectedObjects)
						{
							if ((propExposer.Control != null) && ((Control)propExposer.Control) != LinkedControl)
							{
								MoverResizer moverResizer = propExposer.Control.MoverResizer;
								moverResizer.pictureBoxGrip_MouseUp(null, null);
							}
						}

			if (sender != null)
			{
				Size size = LinkedControl.Size;
				if ((size.Width != controlInitialSize.Width) || (LinkedControl.Size.Height != controlInitialSize.Height))
					if (MovableStatic.PropertyGridSelectedObjects != null)
					{
						object[] selectedControls = new object[MovableStatic.PropertyGridSelectedObjects.Length];
						object[] newValues = new object[MovableStatic.PropertyGridSelectedObjects.Length];
						object[] oldValues = new object[MovableStatic.PropertyGridSelectedObjects.Length];
						for (int i = 0; i < MovableStatic.PropertyGridSelectedObjects.Length; i++)
						{
							PropExposer propExposer2 = (PropExposer)MovableStatic.PropertyGridSelectedObjects[i];
							if (propExposer2.Control == null) return;
							selectedControls[i] = propExposer2.Control;
							newValues[i] = propExposer2.Control.Size;
							oldValues[i] = propExposer2.Control.MoverResizer.controlInitialSize;
						}
						IMovableTabItem iMovableTabItem = MovableStatic.Form.TabStrip.SelectedTab as IMovableTabItem;
						{
							iMovableTabItem.ListUndo.Add(new UndoRedoProperties(iMovableTabItem, selectedControls, "Size", newValues, oldValues));
						}
					}
			}
		}

		private void pictureBoxGrip_MouseMove(object sender, MouseEventArgs e)
		{
			if (!allowResize) return;

			//This statement sets our new size
			if (_gripstyle == GripStyle.BottomRight)
			{
				// Both dimensions follow the mouse: an 80x20 control dragged by (+10,+5) becomes
				// 90x25. The 12x12 MinimumSize set in the constructor stops it shrinking further.
				LinkedControl.Size = new Size((controlInitialSize.Width) + (Control.MousePosition.X - mouseResizeInitialPosition.X),
												(controlInitialSize.Height) + (Control.MousePosition.Y - mouseResizeInitialPosition.Y));
			}
			else
			{
				// For the Right style only the width follows the mouse, and the height stays at
				// its starting value.
				LinkedControl.Size = new Size((controlInitialSize.Width) + (Control.MousePosition.X - mouseResizeInitialPosition.X),
												controlInitialSize.Height);
			}

			if (MovableStatic.PropertyGrid != null) MovableStatic.PropertyGrid.UpdatePropertyValue("Size");

			// Resizing always marks the document modified, unlike moving, which skips
			// WidgetContainer.
			MovableStatic.Modif = true;
			if (sender != null)
				if (MovableStatic.PropertyGridSelectedObjects != null && MovableStatic.PropertyGridSelectedObjects.Length > 1)
					foreach (PropExposer propExposer in MovableStatic.PropertyGridSelectedObjects)
					{
						if ((propExposer.Control != null) && ((Control)propExposer.Control) != LinkedControl)
						{
							MoverResizer moverResizer = propExposer.Control.MoverResizer;
							moverResizer.pictureBoxGrip_MouseMove(null, null);
						}
					}
		}

		/// <summary>
		/// Tells whether the given control is already one of the property grid's selected objects.
		/// </summary>
		private Boolean selectedObjectsContains(IMovableControlParam movableControlParam)
		{
			if (MovableStatic.PropertyGridSelectedObjects == null) return false;
			foreach (PropExposer propExposer in MovableStatic.PropertyGridSelectedObjects)
				if ((object)propExposer.Control == (object)movableControlParam) return true;
			return false;
		}
	}
}
