using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Data;
using RennoRio.MovableControls.Interfaces;

namespace RennoRio.MovableControls.Tools
{
    // Cette classe est un regroupement diverses variables, méthodes et propriétés figurant dans d'autres classes situées également dans ce même Namespace.
    //  Elle permet un partage (via variable STATIC) de ITabItemExposer par exemple à partir du paramétrage d'un ActionForm, DataForm ou ReportForm
    internal static partial class MovableStatic
    {
        #region Events
        /// <summary>
        /// Reordering tabs counts as a change to the layout.
        /// </summary>
        private static void TabStrip_TabMoved(object sender, DevComponents.DotNetBar.TabStripTabMovedEventArgs e)
        {
            Modif = true;
        }

        // Evènement permettant d'afficher les fenêtres pouvant être collées aux bords de Form
        private static void timer_show_toolboxes_Tick(object sender, EventArgs e)
        {
            // The three windows are owned by the screen being configured, so they stay above it.
            // Form must be set before this tick fires.
            toolBoxLayout = new ToolBoxLayout();
            toolBoxLayout.Show(new MercatorTunnel.WindowWrapper(Form.Handle));

            toolBoxProperties = new ToolBoxProperties();
            toolBoxProperties.Show(new MercatorTunnel.WindowWrapper(Form.Handle));

            toolBoxControls = new ToolBoxControls();
            toolBoxControls.Show(new MercatorTunnel.WindowWrapper(Form.Handle));
        }
        #endregion




        /// <summary>
        /// Méthode intervenant à la fermeture du paramétrage permettant de libérer la mémoire utilisée
        /// </summary>
        internal static void EndParam()
        {
            // On se désabonne de l'évènement sur l'ordre des TabItems dans la barre à onglets
            Form.TabStrip.TabMoved -= TabStrip_TabMoved;

            // On sauvegarde la configuration et on libère la mémoire
            if (bleuProParam != null)
            {
                bleuProParam.save_config();
                bleuProParam = null;
            }

            // Traitement concernant la base de données
            try
            {
                // A null dbConn or a connection that is already closed throws here. The empty
                // catch swallows this, and the reference is cleared either way.
                dbConn.Connection.Close();
                dbConn.Connection.Dispose();
            }
            catch { }
            dbConn = null;

            // Form is cleared only after TabStrip has been unsubscribed above. EndParam therefore
            // needs Form to still be set when it is called.
            Form = null;

            idDevice = null;
            dtLignes = null;


            ListFieldsNonBoolNonCombo = null;
            ListFieldsNonBool = null;
            ListFieldsBool = null;
            ListStandardGridId = null;
            ListObjects = null;
            ListGridColumnsSource = null;
            ListGridColumnsSourceReadOnly = null;

            if (toolBoxControls != null)
            {
                // A window is closed and disposed only when it is visible and not already
                // disposing. Otherwise only the reference is dropped.
                if (!toolBoxControls.Disposing)
                {
                    if (toolBoxControls.Visible)
                    {
                        toolBoxControls.Close();
                        toolBoxControls.Dispose();
                    }
                }
            }
            toolBoxControls = null;


            if (toolBoxProperties != null)
            {
                if (!toolBoxProperties.Disposing)
                {
                    if (toolBoxProperties.Visible)
                    {
                        // il faut autoriser la fermeture
                        toolBoxProperties.FormClosable = true;

                        // Close runs before Dispose so that the window's closing logic still
                        // executes.
                        toolBoxProperties.Close();
                        toolBoxProperties.Dispose();
                    }
                }
            }
            toolBoxProperties = null;


            if (toolBoxLayout != null)
            {
                if (!toolBoxLayout.Disposing)
                {
                    if (toolBoxLayout.Visible)
                    {
                        toolBoxLayout.Close();
                        toolBoxLayout.Dispose();
                    }
                }
            }
            toolBoxLayout = null;

            if (highlighter != null)
            {
                // The highlighter is disposed here, and every other tool window is handled above.
                highlighter.Dispose();
                highlighter = null;
            }

            tabIndexGrips = null;



            // Fermeture des contrôles copiés
            if (copiedControlExposers != null)
            {
                foreach (PropExposer exposer in copiedControlExposers)
                {
                    // The control is disposed before its Exposer link is cleared. Both steps go
                    // through exposer.Control, so each exposer must still hold its control.
                    exposer.Control.Dispose();
                    exposer.Control.Exposer = null;
                }
                copiedControlExposers = null;
            }



            // Modif is reset last, so that nothing done during cleanup leaves the session flagged
            // as changed.
            Modif = false;
        }

        internal static void DragDrop(string controlType, IContainerForMovableControls container, Point mousePosition)
        {

            #region ControlDragDropping
            // Ajout d'un nouveau contrôle au catalogue
            if (controlType == MovableLabelParam.TYPENAME)
            {
                MovableLabelParam ctrl = new MovableLabelParam(true);
                ctrl.AfterDragDrop(true);
                // A label is placed with its bottom-right corner at the cursor. Mouse (500,300)
                // and a 100x20 label give screen point (400,280), which is then converted to
                // container coordinates.
                ctrl.Location = container.PointToClient(new Point(mousePosition.X - ctrl.Width, mousePosition.Y - ctrl.Height));

                // On ajoute le contrôle à la suite pour l'ordre d'accès par katabord
                ctrl.TabIndex = container.MaxTabIndex + 1;

                container.Controls.Add(ctrl);
                ctrl.BringToFront();  // Rapproche le contrôle de l'avant de Form
                // The undo entry is recorded only after the control is in the container and
                // brought to front, so undo removes a control that is fully in place.
                addToUndo(ctrl, container);
            }

            else if (controlType == MovableButtonParam.TYPENAME)
            {
                MovableButtonParam ctrl = new MovableButtonParam(true); ctrl.AfterDragDrop(true);
                // Unlike the label, every other control has its bottom-left corner at the cursor,
                // so only the height is subtracted.
                ctrl.Location = container.PointToClient(new Point(mousePosition.X, mousePosition.Y - ctrl.Height));

                // On ajoute le contrôle à la suite pour l'ordre d'accès par katabord
                ctrl.TabIndex = container.MaxTabIndex + 1;

                container.Controls.Add(ctrl);
                ctrl.BringToFront();  // Rapproche le contrôle de l'avant de Form
                addToUndo(ctrl, container);
            }

            else if (controlType == MovableTextBoxParam.TYPENAME)
            {
                MovableTextBoxParam ctrl = new MovableTextBoxParam(true); ctrl.AfterDragDrop(true);
                ctrl.Location = container.PointToClient(new Point(mousePosition.X, mousePosition.Y - ctrl.Height));

                // On ajoute le contrôle à la suite pour l'ordre d'accès par katabord
                ctrl.TabIndex = container.MaxTabIndex + 1;

                container.Controls.Add(ctrl);
                ctrl.BringToFront();  // Rapproche le contrôle de l'avant de Form

                // The tags are set only when the screen being configured is an ActionForm. On
                // other forms they keep the values the constructor gave them.
                if (Form is RennoRio.Forms.Action.ActionForm)
                {
                    ctrl._tag1 = "RennoRio.Forms.Action.ActionForm"; // On affecte un tag1 de sorte que la boîte de dialogue soit correctement paramétrée
                    ctrl._tag2 = "Mvar";
                }

                addToUndo(ctrl, container);
            }

            else if (controlType == MovableExpressionParam.TYPENAME)
            {
                MovableExpressionParam ctrl = new MovableExpressionParam(true); ctrl.AfterDragDrop(true);
                ctrl.Location = container.PointToClient(new Point(mousePosition.X, mousePosition.Y - ctrl.Height));

                // On ajoute le contrôle à la suite pour l'ordre d'accès par katabord
                ctrl.TabIndex = container.MaxTabIndex + 1;

                container.Controls.Add(ctrl);
                ctrl.BringToFront();  // Rapproche le contrôle de l'avant de Form
                addToUndo(ctrl, container);
            }

            else if (controlType == MovableHtmlBoxParam.TYPENAME)
            {
                MovableHtmlBoxParam ctrl = new MovableHtmlBoxParam(true); ctrl.AfterDragDrop(true);
                ctrl.Location = container.PointToClient(new Point(mousePosition.X, mousePosition.Y - ctrl.Height));

                // On ajoute le contrôle à la suite pour l'ordre d'accès par katabord
                ctrl.TabIndex = container.MaxTabIndex + 1;

                container.Controls.Add(ctrl);
                ctrl.BringToFront();  // Rapproche le contrôle de l'avant de Form
                addToUndo(ctrl, container);
            }

            else if (controlType == MovablePictureBoxParam.TYPENAME)
            {
                MovablePictureBoxParam ctrl = new MovablePictureBoxParam(true); ctrl.AfterDragDrop(true);
                ctrl.Location = container.PointToClient(new Point(mousePosition.X, mousePosition.Y - ctrl.Height));

                // On ajoute le contrôle à la suite pour l'ordre d'accès par katabord
                ctrl.TabIndex = container.MaxTabIndex + 1;

                container.Controls.Add(ctrl);
                ctrl.BringToFront();  // Rapproche le contrôle de l'avant de Form
                addToUndo(ctrl, container);
            }

            else if (controlType == MovableCheckBoxParam.TYPENAME)
            {
                MovableCheckBoxParam ctrl = new MovableCheckBoxParam(true); ctrl.AfterDragDrop(true);
                ctrl.Location = container.PointToClient(new Point(mousePosition.X, mousePosition.Y - ctrl.Height));

                // On ajoute le contrôle à la suite pour l'ordre d'accès par katabord
                ctrl.TabIndex = container.MaxTabIndex + 1;

                container.Controls.Add(ctrl);
                ctrl.BringToFront();  // Rapproche le contrôle de l'avant de Form
                addToUndo(ctrl, container);
            }

            else if (controlType == MovableComboBoxParam.TYPENAME)
            {
                MovableComboBoxParam ctrl = new MovableComboBoxParam(true); ctrl.AfterDragDrop(true);
                ctrl.Location = container.PointToClient(new Point(mousePosition.X, mousePosition.Y - ctrl.Height));

                // On ajoute le contrôle à la suite pour l'ordre d'accès par katabord
                ctrl.TabIndex = container.MaxTabIndex + 1;

                container.Controls.Add(ctrl);
                ctrl.BringToFront();  // Rapproche le contrôle de l'avant de Form
                addToUndo(ctrl, container);
            }

            else if (controlType == MovableRatingStarsParam.TYPENAME)
            {
                MovableRatingStarsParam ctrl = new MovableRatingStarsParam(true); ctrl.AfterDragDrop(true);
                ctrl.Location = container.PointToClient(new Point(mousePosition.X, mousePosition.Y - ctrl.Height));

                // On ajoute le contrôle à la suite pour l'ordre d'accès par katabord
                ctrl.TabIndex = container.MaxTabIndex + 1;

                container.Controls.Add(ctrl);
                ctrl.BringToFront();  // Rapproche le contrôle de l'avant de Form
                addToUndo(ctrl, container);
            }

            else if (controlType == MovableGroupBoxParam.TYPENAME)
            {
                MovableGroupBoxParam ctrl = new MovableGroupBoxParam(true); ctrl.AfterDragDrop(true);
                ctrl.Location = container.PointToClient(new Point(mousePosition.X, mousePosition.Y - ctrl.Height));

                // On ajoute le contrôle à la suite pour l'ordre d'accès par katabord
                ctrl.TabIndex = container.MaxTabIndex + 1;

                container.Controls.Add(ctrl);
                ctrl.BringToFront();  // Rapproche le contrôle de l'avant de Form
                addToUndo(ctrl, container);
            }

            else if (controlType == MovableDetachableParam.TYPENAME)
            {
                MovableDetachableParam ctrl = new MovableDetachableParam(true); ctrl.AfterDragDrop(true);
                ctrl.Location = container.PointToClient(new Point(mousePosition.X, mousePosition.Y - ctrl.Height));

                // On ajoute le contrôle à la suite pour l'ordre d'accès par katabord
                ctrl.TabIndex = container.MaxTabIndex + 1;

                container.Controls.Add(ctrl);
                ctrl.BringToFront();  // Rapproche le contrôle de l'avant de Form
                addToUndo(ctrl, container);
            }

            else if (controlType == MovableLineParam.TYPENAME)
            {
                MovableLineParam ctrl = new MovableLineParam(true); ctrl.AfterDragDrop(true);
                ctrl.Location = container.PointToClient(new Point(mousePosition.X, mousePosition.Y - ctrl.Height));

                // Lines get no TabIndex, so they keep whatever default the control gives them.
                container.Controls.Add(ctrl);
                ctrl.BringToFront();  // Rapproche le contrôle de l'avant de Form
                addToUndo(ctrl, container);
            }

            else if (controlType == MovableRectangleParam.TYPENAME)
            {
                MovableRectangleParam ctrl = new MovableRectangleParam(true); ctrl.AfterDragDrop(true);
                ctrl.Location = container.PointToClient(new Point(mousePosition.X, mousePosition.Y - ctrl.Height));

                // On ajoute le contrôle à la suite pour l'ordre d'accès par katabord
                ctrl.TabIndex = container.MaxTabIndex + 1;

                container.Controls.Add(ctrl);
                ctrl.BringToFront();  // Rapproche le contrôle de l'avant de Form
                addToUndo(ctrl, container);
            }

            else if (controlType == MovableGridParam.TYPENAME)
            {
                MovableGridParam ctrl = new MovableGridParam(true); ctrl.AfterDragDrop(true);
                ctrl.Location = container.PointToClient(new Point(mousePosition.X, mousePosition.Y - ctrl.Height));

                // On ajoute le contrôle à la suite pour l'ordre d'accès par katabord
                ctrl.TabIndex = container.MaxTabIndex + 1;

                container.Controls.Add(ctrl);
                ctrl.BringToFront();  // Rapproche le contrôle de l'avant de Form
                addToUndo(ctrl, container);
            }

            else if (controlType == MovableInlineBrowserParam.TYPENAME)
            {
                MovableInlineBrowserParam ctrl = new MovableInlineBrowserParam(true); ctrl.AfterDragDrop(true);
                ctrl.Location = container.PointToClient(new Point(mousePosition.X, mousePosition.Y - ctrl.Height));

                // On ajoute le contrôle à la suite pour l'ordre d'accès par katabord
                ctrl.TabIndex = container.MaxTabIndex + 1;

                container.Controls.Add(ctrl);
                ctrl.BringToFront();  // Rapproche le contrôle de l'avant de Form
                addToUndo(ctrl, container);
            }

            else if (controlType == MovableObjectParam.TYPENAME)
            {
                MovableObjectParam ctrl = new MovableObjectParam(true); ctrl.AfterDragDrop(true);
                ctrl.Location = container.PointToClient(new Point(mousePosition.X, mousePosition.Y - ctrl.Height));

                // Object controls also get no TabIndex, unlike the other focusable types.
                container.Controls.Add(ctrl);
                ctrl.BringToFront();  // Rapproche le contrôle de l'avant de Form
                addToUndo(ctrl, container);
            }

            #endregion


            // Modif is set even when controlType matches none of the known types and nothing was
            // added.
            Modif = true;
        }

        /// <summary>
        /// The undo entry goes to the currently selected tab, which must implement IMovableTabItem.
        /// Each drop records one control with one parent, flagged as an addition.
        /// </summary>
        private static void addToUndo(Control control, IContainerForMovableControls parent)
        {
            IMovableTabItem movableTabItem = MovableStatic.Form.TabStrip.SelectedTab as IMovableTabItem;
            movableTabItem.ListUndo.Add(new UndoRedoControl(movableTabItem, new Control[] { control }, new IContainerForMovableControls[] { parent }, true));

        }

        /// <summary>
        /// Routes a selected control to the property panel. A plain click replaces the selection,
        /// and Shift-click adds the control to a multi-selection. If the panel is not shown,
        /// nothing happens.
        /// </summary>
        internal static void LinkToPropGrid(bool ignoreShiftKey, PropExposer exposer)
        {
            if (MovableStatic.PropertyGridSelectedObject != null)
            {
                // A tab item cannot be mixed with controls in a multi-selection, so Shift is
                // ignored and the tab item is replaced.
                if (MovableStatic.PropertyGridSelectedObject is ITabItemExposer) { ignoreShiftKey = true; }
            }

            // On affiche les propriétés du contrôle dans la PropGrid
            if (MovableStatic.PropertyGrid != null)
            {
                if (ignoreShiftKey || ((Control.ModifierKeys & Keys.Shift) != Keys.Shift))
                {
                    // SelectedObjects is cleared first so that the single object set next is the
                    // only thing shown.
                    MovableStatic.PropertyGridSelectedObjects = null;
                    MovableStatic.PropertyGridSelectedObject = exposer;
                }
                else
                {
                    if (MovableStatic.PropertyGridSelectedObject == null)
                    {
                        if (MovableStatic.PropertyGridSelectedObjects == null)
                        {
                            // With nothing selected, a Shift-click simply selects this one
                            // control.
                            MovableStatic.PropertyGridSelectedObject = exposer;
                            return;
                        }
                    }
                    if (MovableStatic.PropertyGridSelectedObject != null)
                    {
                        // A single selection becomes a two-item array, with the old object first
                        // and the new one second.
                        if (MovableStatic.PropertyGridSelectedObjects == null || MovableStatic.PropertyGridSelectedObjects.Length == 1)
                        {
                            object objPropGrid = MovableStatic.PropertyGridSelectedObject;
                            MovableStatic.PropertyGridSelectedObject = null;
                            MovableStatic.PropertyGridSelectedObjects = new object[] { objPropGrid, exposer };
                            return;
                        }
                    }

                    // The array grows by one on each Shift-click. With 3 selected, a new array of
                    // 4 is built with the new exposer last. The same exposer is not checked for
                    // and can appear twice.
                    object[] tab = new object[MovableStatic.PropertyGridSelectedObjects.Length + 1];
                    int i = 0;
                    foreach (object obj in MovableStatic.PropertyGridSelectedObjects)
                    {
                        tab[i] = obj;
                        i++;
                    }
                    tab[MovableStatic.PropertyGridSelectedObjects.Length] = exposer;

                    MovableStatic.PropertyGridSelectedObjects = tab;
                }
            }
        }


    }
}
