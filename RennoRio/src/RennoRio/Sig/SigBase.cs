/*
 * Abstract partial base for a module that keeps its settings in private fields (module kind,
 * browse and insert SQL, key field, column list and configurations, filter) plus one private
 * delegate field per event. Each subclass must supply a caption per language, a 16-pixel image, a
 * default search clause, a shortcut, a table-creation query and a delete query, and must apply
 * itself to a SigForm and react after a control is left.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using DevComponents.DotNetBar;
using MercatorApi;
using RennoRio.Forms.Sig;
using RennoRio.Sig.SigClasses;
using RennoRio.Sig.Tools;

namespace RennoRio.Sig
{
    public abstract partial class SigBase {
        private _SigEnum moduleKind;
        private string browseSql;
        private string keyField;
        private string insertSql;

        internal string label;

        private string fieldsForSelect;
        private string columnList;
        private string displayName;
        private string description;
        private List<ListeConfig> columnConfigs;
        private string filter;

        internal bool isAlternateLetter=false;
        internal object customizer;

        /// <summary>
        /// Keyed by string and protected, so subclasses can fill and read it directly.
        /// </summary>
        protected Dictionary<string, FieldDescriptor> _fieldList;

        private BeforeSearchEventHandler beforeSearchHandler;
        private BeforeSearch2EventHandler beforeSearch2Handler;
        private ImportingEventHandler importingHandler;
        private BeforeRecordDeleteEventHandler beforeRecordDeleteHandler;
        private BeforeRecordDuplicateEventHandler beforeRecordDuplicateHandler;
        private AfterRecordDuplicateEventHandler afterRecordDuplicateHandler;
        private FilteringEventHandler filteringHandler;
        private FilteredEventHandler filteredHandler;
        private ExportingFieldsEventHandler exportingFieldsHandler;
        private MenuUpdatedEventHandler menuUpdatedHandler;

        #region Propriétés

        #region Propriétés abstraites
        /// <summary>
        /// Holds one caption per ApiLangues value; a language absent from the dictionary has no
        /// caption to look up.
        /// </summary>
        public abstract Dictionary<ApiLangues, string> Caption { get; }
        public abstract Image Image16 { get; }
        public abstract string SearchDefaultWhereClause { get; }
        /// <summary>
        /// This is the only abstract property with a setter; the others are get-only.
        /// </summary>
        public abstract eShortcut ShortCutKey { get; set; }
        public abstract string CreateTableQuery { get; }
        #endregion
        #endregion

        #region Fonctions specifiques a ce module

        public abstract string RecordDeleteReqSql();
        #endregion

        #region Evenements
        internal abstract void ApplyToForm(SigForm formSig);

        /// <param name="form">Le formulaire SIG cible.</param>
        /// <param name="control">Le controle cible.</param>
        public abstract void AfterLeaveControl(SigForm form, Control control);
        #endregion

        /// <summary>
        /// Chains to the three-argument constructor, passing null for both remaining arguments, so
        /// only the module kind is given here.
        /// </summary>
        public SigBase(_SigEnum module) : this(module, null, null)
        {
        }
    }
}
