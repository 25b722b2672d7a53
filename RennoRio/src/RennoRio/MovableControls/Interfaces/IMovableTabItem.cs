/*
 * Describes a tab of movable controls: Niveau, Dept and two Require flags, four captions (TextF,
 * TextN, TextE and TextD), color and layout settings, the attached WinForms control, and its
 * IMovableTabPage. The ListUndo and ListRedo lists of UndoRedoBase entries are held at tab-item
 * level, and callers can replace them.
 */
using System;
using System.Collections.Generic;
using DevComponents.DotNetBar;
using System.Windows.Forms;
using RennoRio.MovableControls.Tools;

namespace RennoRio.MovableControls.Interfaces
{
    public interface IMovableTabItem
    {
        #region members

        String Name { get; }
        int Niveau { get; }
        string Dept { get; }

        bool RequireGescom { get; }
        bool RequireAccounting { get; }

        String TextF { get; }
        String TextN { get; }

        String TextE { get; }
        String TextD { get; }

        // divers
        eTabItemColor PredefinedColor { get; set; }
        bool PageColoredAsTab { get; set; }
        bool AutoScroll { get; set; }
        FlowDirection FlowDirection { get; }
        Padding Padding { get; }

        System.Windows.Forms.Control AttachedControl { get; }

        IMovableTabPage Page { get; }

        List<UndoRedoBase> ListUndo { get; set; }

        List<UndoRedoBase> ListRedo { get; set; }

        #endregion members

    }
}
