/*
 * Holds one item's text, selection flag, status and record index. Status changes are forwarded to
 * BoundCheckBox when one is attached.
 */
using System.Windows.Forms;
using RennoRio.Forms.Mcd.McdClasses;

namespace RennoRio.McdClient.McdClientClasses
{
    public class McdItemDescriptor
    {
        private string _text;
        internal McdCheckBox BoundCheckBox;
        public bool _selected;
        /// <summary>
        /// Starts at Undefined, the same state McdCheckBox starts in.
        /// </summary>
        private McdItemValueEnum _value = McdItemValueEnum.Undefined;
        /// <summary>
        /// Stays -1 until assigned; RecCount returns it as is.
        /// </summary>
        internal int RecordIndex = -1;
        public enum McdItemValueEnum
        {
            Undefined,
            Ok,
            Error
        }
        public McdItemDescriptor(string text)
        {
            _text = text;
        }
        internal string Text
        {
            get
            {
                return _text;
            }
        }
        public bool Selected
        {
            get
            {
                return _selected;
            }
            set
            {
                _selected = value;
            }
        }
        public McdItemValueEnum Value
        {
            get
            {
                return _value;
            }
            set
            {
                // The value is stored first, so an unbound descriptor still keeps its status.
                _value = value;
                if (BoundCheckBox !=null)
                {
                    BoundCheckBox.Value = _value;
                }
            }
        }
        /// <summary>
        /// Returns RecordIndex, not a count, so it reads -1 when no index was assigned.
        /// </summary>
        public int RecCount
        {
            get
            {
                return RecordIndex;
            }
        }
    }
     
}
