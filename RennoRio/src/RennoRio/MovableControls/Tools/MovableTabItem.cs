/*
 * Represents one DotNetBar tab that carries a movable page together with settings: _niveau, _dept,
 * the two Require flags, four texts, colouring, scrolling, flow direction, padding and undo and
 * redo lists. Most settings are internal fields exposed read-only, so they are filled from inside
 * the assembly. setFlowDirection converts a stored direction name into the RennoRio FlowDirection
 * value, and disposal notifies MovableStatic. Two property-grid converters supply drop-down value
 * lists for string properties.
 */
using System.ComponentModel.Design;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using RennoRio;
using RennoRio.MovableControls.Interfaces;
using DevComponents.DotNetBar;
using System.Windows.Forms;
using System;
using System.Drawing.Design;
using System.Collections.Generic;
using System.Data;

namespace RennoRio.MovableControls.Tools
{
    [DesignerCategory("")]
    public class MovableTabItem : TabItem
    {
        internal IMovableTabPage _page;
        /// <summary>
        /// The undo and redo lists have no initial value here, so they stay null until assigned
        /// through ListUndo and ListRedo.
        /// </summary>
        internal List<UndoRedoBase> _listUndo;
        internal List<UndoRedoBase> _listRedo;
        internal int _niveau;
        internal bool _requireGescom;
        internal bool _requireAccounting;
        internal bool _pageColoredAsTab;
        internal bool _autoScroll;
        internal FlowDirection _flowDirection;
        /// <summary>
        /// These strings start as "" rather than null, so Dept and the Text properties return empty
        /// strings until filled.
        /// </summary>
        internal string _dept = "";
        internal string _textF = "";
        internal string _textN = "";
        internal string _textE = "";
        internal string _textD = "";
        internal System.Windows.Forms.Padding _padding = new System.Windows.Forms.Padding();

        /// <summary>
        /// The close button is always hidden. The gray border and white background apply only for
        /// the style Booking and for the style name held by StringPool entry 5669; any other style
        /// keeps the DotNetBar defaults.
        /// </summary>
        internal MovableTabItem(IContainer container) : base(container)
        {
            CloseButtonVisible = false;
            if (Globals.StyleName == "Booking" || Globals.StyleName == global::Dialogs2.StringPool.GetString(5669))
            {
                DarkBorderColor = Color.Gray;
                BackColor = Color.White;
            }
        }

        public IMovableTabPage Page
        {
            get { return _page; }
        }
        public List<UndoRedoBase> ListUndo
        {
            get { return _listUndo; }
            set { _listUndo = value; }
        }
        public List<UndoRedoBase> ListRedo
        {
            get { return _listRedo; }
            set { _listRedo = value; }
        }
        public int Niveau
        {
            get { return _niveau; }
        }
        public string Dept
        {
            get { return _dept; }
        }
        public bool RequireGescom
        {
            get { return _requireGescom; }
        }
        public bool RequireAccounting
        {
            get { return _requireAccounting; }
        }
        public string TextF
        {
            get { return _textF; }
        }
        public string TextN
        {
            get { return _textN; }
        }
        public string TextE
        {
            get { return _textE; }
        }
        public string TextD
        {
            get { return _textD; }
        }
        public bool PageColoredAsTab
        {
            get { return _pageColoredAsTab; }
            set { _pageColoredAsTab = value; }
        }
        public bool AutoScroll
        {
            get { return _autoScroll; }
            set { _autoScroll = value; }
        }
        public FlowDirection FlowDirection
        {
            get { return _flowDirection; }
            set { _flowDirection = value; }
        }
        public System.Windows.Forms.Padding Padding
        {
            get { return _padding; }
            set { _padding = value; }
        }

        //#########################################################################
        //Overrides
        protected override void Dispose(bool disposing)
        {
            // The base tab is disposed first. MovableStatic.TabItemDispose runs only on explicit
            // disposal, not when called from a finalizer.
            base.Dispose(disposing);
            if (disposing)
            {
                MovableStatic.TabItemDispose(this);
            }
        }
        /// <summary>
        /// Trailing spaces are trimmed first. An empty name, or any name while
        /// Globals.VersionNumber is below 870, gives Inactive. Otherwise the name is matched
        /// against the WinForms FlowDirection names, and anything unmatched, including LeftToRight
        /// itself or an unknown word, ends as LeftToRight. For example, "TopDown  " trims to
        /// TopDown and yields TopDown.
        /// </summary>
        internal void setFlowDirection(string s)
        {
            s = s.TrimEnd();
            if (s == "" || Globals.VersionNumber < 870)
            {
                _flowDirection = FlowDirection.Inactive;
            }
            else if (s == System.Windows.Forms.FlowDirection.BottomUp.ToString())
            {
                _flowDirection = FlowDirection.BottomUp;
            }
            else if (s == System.Windows.Forms.FlowDirection.RightToLeft.ToString())
            {
                _flowDirection = FlowDirection.RightToLeft;
            }
            else if (s == System.Windows.Forms.FlowDirection.TopDown.ToString())
            {
                _flowDirection = FlowDirection.TopDown;
            }
            else
            {
                _flowDirection = FlowDirection.LeftToRight;
            }
        }
    }

    /// <summary>
    /// Offers MovableStatic.ListGridColumnsSourceReadOnly as drop-down values; the list is read
    /// again on every request.
    /// </summary>
    public class PropertyGridFieldGridSourceReadOnlyConverter : StringConverter
    {
        public PropertyGridFieldGridSourceReadOnlyConverter()
            : base()
        {
        }
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }
        // Use Drop-Down ListBox
        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            // Values outside the list are rejected only while MovableStatic.Form is a BookingForm;
            // on other forms free text may be typed.
            return MovableStatic.Form is RennoRio.Forms.Booking.BookingForm;
        }
        // Add List of Items to ListBox
        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            var c = new StandardValuesCollection(MovableStatic.ListGridColumnsSourceReadOnly);
            return c;
        }
    }

    /// <summary>
    /// Limits a string property to exactly four choices; the empty string is one of them, so the
    /// value can be cleared.
    /// </summary>
    public class PropertyGridSourceRightsConverter : StringConverter
    {
        public PropertyGridSourceRightsConverter()
            : base()
        {
        }
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }
        // Use Drop-Down ListBox
        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }
        // Add List of Items to ListBox
        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            var l = new[] { "RO", "NA", "RW", "" };
            return new StandardValuesCollection(l);
        }
    }
}
