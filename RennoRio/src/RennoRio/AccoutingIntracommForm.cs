/*
 * Declares, inside the partial form class, a nested enum with five explicitly numbered values.
 */
namespace RennoRio
{
    namespace Forms.Accounting
    {
        public partial class AccoutingIntracommForm : _BaseClasses.BaseForm, Dialogs2.IPreviousFiduString
        {
            #region "Declarations"
            public enum IntracommType
            {
                /// <summary>
                /// Zero is the default value of any IntracommType variable or field that is never
                /// assigned.
                /// </summary>
                _none = 0,
                Purchase = 1,
                Sale = 2,
                L = 3,
                S = 4
            }
            #endregion
        }
    }
}
