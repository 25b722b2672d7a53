/*
 * Lets the form be closed and renamed through the external-form interface by forwarding to its own
 * Close and Name, and defines the event arguments and handler type used when a node is added. A
 * handler gets the node, can read its id from the node's data row, and can set combo items and
 * double or integer bounds for the raiser to read back.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Data;

using RennoRio._BaseClasses;

namespace RennoRio.Forms.Param
{
    public partial class ParamOptionsForm : BaseForm, Interfaces.IExternalForm
    {

        #region IExternalForm Members

        /// <summary>
        /// This is an explicit implementation, so the unqualified this.Close() inside it binds to
        /// the form's own Close rather than back to this member, and the call does not recurse.
        /// </summary>
        void RennoRio.Interfaces.IExternalForm.Close()
        {
            this.Close();
        }

        /// <summary>
        /// Forwards to the control's own Name, so the interface and the form always read and write
        /// the same value.
        /// </summary>
        string RennoRio.Interfaces.IExternalForm.Name
        {
            get
            {
                return this.Name;
            }
            set
            {
                this.Name = value;
            }
        }
        #endregion

        public class AddingNodeEventArgs : EventArgs
        {
            private string comboItems;
            private MinMaxDouble minMaxDoubleSetting;
            private MinMaxInt minMaxIntSetting;
            private DataRowNode node;

            public AddingNodeEventArgs(DataRowNode node)
            {
                this.node = node;
            }

            /// <summary>
            /// ComboItems and both bound settings start as null and stay null unless a handler
            /// assigns them.
            /// </summary>
            public string ComboItems
            {
                get { return this.comboItems; }
                set { this.comboItems = value; }
            }

            public MinMaxDouble MinMaxDouble
            {
                get { return this.minMaxDoubleSetting; }
                set { this.minMaxDoubleSetting = value; }
            }

            public MinMaxInt MinMaxInt
            {
                get { return this.minMaxIntSetting; }
                set { this.minMaxIntSetting = value; }
            }

            public DataRowNode Node
            {
                get { return this.node; }
            }

            public string Id
            {
                // Indexes the node's data row by the column name that StringPool returns for that
                // key and converts the cell to text, so a null node throws here.
                get { return this.node.dataRow[Dialogs2.StringPool.GetString(9782)].ToString(); }
            }
        }

        public class MinMaxDouble
        {
            private double minValue;
            private double maxValue;

            /// <summary>
            /// Stores the bounds as given, with no check that min is at most max.
            /// </summary>
            public MinMaxDouble(double min, double max)
            {
                this.Min = min;
                this.Max = max;
            }

            public double Min
            {
                get { return this.minValue; }
                set { this.minValue = value; }
            }

            public double Max
            {
                get { return this.maxValue; }
                set { this.maxValue = value; }
            }
        }

        public class MinMaxInt
        {
            private int minValue;
            private int maxValue;

            public MinMaxInt(int min, int max)
            {
                this.Min = min;
                this.Max = max;
            }

            public int Min
            {
                get { return this.minValue; }
                set { this.minValue = value; }
            }

            public int Max
            {
                get { return this.maxValue; }
                set { this.maxValue = value; }
            }
        }

        public delegate void AddingNodeEventHandler(object sender, AddingNodeEventArgs e);
    }
}
