/*
 * Event data reporting whether user preferences existed for the grid when they were applied.
 */
namespace RennoRio.GridPro
{
    public class PrefUserAppliedEventArgs : System.EventArgs
    {
        #region "Declarations(s)"

        private System.Boolean _prefUserExistsForThisGrid;

        #endregion

        #region "Constructor(s)"

        /// <summary>
        /// The flag is fixed here and is read-only afterwards.
        /// </summary>
        public PrefUserAppliedEventArgs(System.Boolean prefUserExistsForThisGrid)
        {
            _prefUserExistsForThisGrid = prefUserExistsForThisGrid;
        }

        #endregion

        #region "Properties"

        public System.Boolean PrefUserExistsForThisGrid
        {
            get
            {
                return _prefUserExistsForThisGrid;
            }
        }

        #endregion
    }
}
