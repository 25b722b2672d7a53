/*
 * Adds to the base field descriptor a duplicable flag, true by default, and a value stored with
 * it; SetNonDuplicable and SetDuplicable change both together, so the value is null after
 * SetDuplicable.
 */
namespace RennoRio.Sig.Tools
{
    public class FieldDescriptor : _BaseClasses.FieldDescriptor
    {
        private bool isDuplicable = true;
        private object defaultValue;

        public FieldDescriptor(int length, int xtype, string nameCaseSensitive, string collation) : base(length, xtype, nameCaseSensitive, collation)
        { }

        public bool IsDuplicable
        {
            get
            {
                return isDuplicable;
            }
        }

        public object DefautlValue
        {
            get
            {
                return defaultValue;
            }
        }

        /// <summary>
        /// DefautlValue returns the value given here until SetDuplicable resets it.
        /// </summary>
        public void SetNonDuplicable(object defautlValue)
        {
            isDuplicable = false;
            defaultValue = defautlValue;
        }

        public void SetDuplicable()
        {
            isDuplicable = true;
            defaultValue = null;
        }
    }
}
