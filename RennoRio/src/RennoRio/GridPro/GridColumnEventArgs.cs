/*
 * Event arguments for two grid column events. One carries the row index and character of a refused
 * key press, and the other carries the display format in use before a change. All values are set
 * once in the constructors and exposed read-only.
 */
using System;
using System.Windows.Forms;

namespace RennoRio.GridPro
{
    public class KeyPressedRefusedEventArgs : EventArgs
    {
        private int _rowIndex;
        private char _KeyChar;

        public KeyPressedRefusedEventArgs(int rowIndex, char keyChar)
        {
            _rowIndex = rowIndex;
            _KeyChar = keyChar;
        }

        public int RowIndex
        {
            get { return _rowIndex; }
        }

        public char KeyChar
        {
            get { return _KeyChar; }
        }
    }

    public class DisplayFormatChangedEventArgs : EventArgs
    {
        private string _previousDisplayFormat;

        public DisplayFormatChangedEventArgs(string previousDisplayFormat)
        {
            _previousDisplayFormat = previousDisplayFormat;
        }

        public string PreviousDisplayFormat
        {
            get { return _previousDisplayFormat; }
        }
    }
}
