/*
 * Records one property change made to one or several selected objects so that it can be reverted
 * and reapplied. Undo writes each object's old value and Redo its new value, pairing objects and
 * values by position. Each then refreshes the property grid row for that property when the grid
 * shows that object alone or shows a multi-selection. The names $Left, $Top, $Height and $Width
 * address the geometry of a PropExposer's Control; any other name is set by reflection on the
 * object's public property. Dispose disposes the controls behind PropExposer selections.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using System.Drawing.Design;
using RennoRio.MovableControls.Interfaces;
using MercatorApi;
using Dialogs2;

namespace RennoRio.MovableControls.Tools
{
    internal class UndoRedoProperties : UndoRedoBase
    {
        /// <summary>
        /// Holds the name of a public property, or one of the $ geometry names handled in
        /// changeProperty.
        /// </summary>
        private string _propName;
        /// <summary>
        /// Parallel to _newValues and _oldValues: element i of each value array belongs to element
        /// i here, so both must be at least as long.
        /// </summary>
        private object[] _selectedObjects;
        private object[] _newValues;
        private object[] _oldValues;

        /// <summary>
        /// The single-object form wraps each argument in a one-element array so that Undo and Redo
        /// run the same loop.
        /// </summary>
        public UndoRedoProperties(IMovableTabItem tab, object selectedObject, string propName, object newValue, object oldValue)
        {
            _tab = tab;
            _selectedObjects = new object[] { selectedObject };
            _propName = propName;
            _newValues = new object[] { newValue };
            _oldValues = new object[] { oldValue };
        }

        public UndoRedoProperties(IMovableTabItem tab, object[] selectedObjects, string propName, object[] newValues, object[] oldValues)
        {
            _tab = tab;
            _selectedObjects = selectedObjects;
            _propName = propName;
            _newValues = newValues;
            _oldValues = oldValues;
        }

        internal override void Undo()
        {
            // i advances before the grid refresh, so the continue below cannot leave it out of
            // step with the objects.
            int i = 0;
            foreach (object o in _selectedObjects)
            {
                changeProperty(o, _oldValues[i]);
                i += 1;
                if (MovableStatic.PropertyGridSelectedObject != null)
                {
                    // When the grid shows exactly this object, one refresh is enough and the
                    // multi-selection check is skipped.
                    if (MovableStatic.PropertyGridSelectedObject == o)
                    {
                        MovableStatic.PropertyGrid.UpdatePropertyValue(_propName);
                        continue;
                    }
                }
                if (MovableStatic.PropertyGridSelectedObjects != null)
                {
                    // With a multi-selection the refresh runs once for each changed object.
                    if (MovableStatic.PropertyGridSelectedObjects.Length > 1)
                    {
                        MovableStatic.PropertyGrid.UpdatePropertyValue(_propName);
                    }
                }
            }
            undoSuite();
        }

        internal override void Redo()
        {
            int i = 0;
            foreach (object o in _selectedObjects)
            {
                changeProperty(o, _newValues[i]);
                i += 1;
                if (MovableStatic.PropertyGridSelectedObject != null)
                {
                    if (MovableStatic.PropertyGridSelectedObject == o)
                    {
                        MovableStatic.PropertyGrid.UpdatePropertyValue(_propName);
                        continue;
                    }
                }
                if (MovableStatic.PropertyGridSelectedObjects != null)
                {
                    if (MovableStatic.PropertyGridSelectedObjects.Length > 1)
                    {
                        MovableStatic.PropertyGrid.UpdatePropertyValue(_propName);
                    }
                }
            }

            redoSuite();
        }

        private void changeProperty(object targetObject, object targetValue)
        {
            // Geometry names bypass reflection: the target must be a PropExposer, and the value
            // goes through Convert.ToInt32, so a boxed long or a numeric string also works.
            if (_propName == "$Left")
            {
                PropExposer pe1 = (PropExposer)targetObject;
                RennoRio.MovableControls.Interfaces.IMovableControlParam movableControl = pe1.Control;
                movableControl.Left = Convert.ToInt32(targetValue);
                return;
            }
            if (_propName == "$Top")
            {
                PropExposer pe2 = (PropExposer)targetObject;
                RennoRio.MovableControls.Interfaces.IMovableControlParam movableControl = pe2.Control;
                movableControl.Top = Convert.ToInt32(targetValue);
                return;
            }
            if (_propName == "$Height")
            {
                PropExposer pe3 = (PropExposer)targetObject;
                RennoRio.MovableControls.Interfaces.IMovableControlParam movableControl = pe3.Control;
                movableControl.Height = Convert.ToInt32(targetValue);
                return;
            }
            if (_propName == "$Width")
            {
                PropExposer pe4 = (PropExposer)targetObject;
                RennoRio.MovableControls.Interfaces.IMovableControlParam movableControl = pe4.Control;
                movableControl.Width = Convert.ToInt32(targetValue);
                return;
            }
            // Any other name needs a public property with a public setter on the object's runtime
            // type; the value is passed unchanged, so it must already have the property's type or
            // Invoke throws.
            MethodInfo setter = targetObject.GetType().GetProperty(_propName).GetSetMethod();
            object o = setter.Invoke(targetObject, new object[] { targetValue });
        }

        public override void Dispose()
        {
            // Only PropExposer entries own a Control to dispose and other objects are left alone;
            // the array is then cleared, so a second Dispose call does nothing.
            if (_selectedObjects != null)
            {
                foreach (object o in _selectedObjects)
                {
                    if (o is PropExposer)
                    {
                        PropExposer p = (PropExposer)o;
                        if (p.Control != null)
                        {
                            p.Control.Dispose();
                            p.Control.Exposer = null;
                        }
                    }
                }
            }
            _selectedObjects = null;
        }
    }
}
