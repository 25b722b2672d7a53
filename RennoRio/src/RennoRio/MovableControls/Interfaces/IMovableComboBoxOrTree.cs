/*
 * Extends IMovableControl for list controls, either combo or tree. DataSource, ValueMember,
 * DisplayMember and SelectedValue use the WinForms ListControl names, and DisplayMembers adds a
 * plural string. PopulateList fills the list from a module name and a list of MercatorSqlParam
 * values.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using MercatorApi;

namespace RennoRio.MovableControls.Interfaces
{
    public interface IMovableComboBoxOrTree : IMovableControl
    {
        #region members

        // publics
        String Source { get; set; }

        bool ReadOnly { get; set; }

        string ParentField { get; set; }

        /// <summary>
        /// Children are typed as this same interface, so a combo can hold tree children and the
        /// reverse, alongside the ParentField name.
        /// </summary>
        List<IMovableComboBoxOrTree> ChildComboBoxesOrTrees { get; set; }

        #endregion members

        #region methods

        ControlBindingsCollection DataBindings { get; }

        object SelectedValue { get; set; }

        #endregion methods

        #region interface ComboBox implementation 

        object DataSource { get; set; }
        string ValueMember { get; set; }
        string DisplayMember { get; set; }
        string DisplayMembers { get; set; }

        #endregion interface ComboBox implementation

        #region methods implementation

        void PopulateList(string Smodule, List<MercatorSqlParam> listParams);

        #endregion methods implementation

    }
}
