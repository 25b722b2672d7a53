/*
 * Pairs a grid column with a RuptureCalculations value and, optionally, one or two further columns
 * held in a list. The two-argument constructor leaves that list null. The other constructors chain
 * to it first, then create the list and add their extra columns in argument order, without
 * filtering nulls or duplicates.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace RennoRio.GridPro
{
    public class DataGridViewColumnForRuptureCalculation
    {
        public DataGridViewColumn dataGridViewColumn;
        /// <summary>
        /// Null when the object was built with the two-argument constructor, so code that reads it
        /// must check before iterating.
        /// </summary>
        public List<DataGridViewColumn> dataGridViewColumnsCheckUniqueValue;
        public RuptureCalculations ruptureCalculation;

        public DataGridViewColumnForRuptureCalculation(DataGridViewColumn _dataGridViewColumn, RuptureCalculations _ruptureCalculation)
        {
            dataGridViewColumn = _dataGridViewColumn;
            ruptureCalculation = _ruptureCalculation;
        }

        public DataGridViewColumnForRuptureCalculation(DataGridViewColumn _dataGridViewColumn, RuptureCalculations RuptureCalculation, DataGridViewColumn _dataGridViewColumnCheckUniqueValue)
            : this(_dataGridViewColumn, RuptureCalculation)
        {
            dataGridViewColumnsCheckUniqueValue = new List<DataGridViewColumn>();
            dataGridViewColumnsCheckUniqueValue.Add(_dataGridViewColumnCheckUniqueValue);
        }

        /// <summary>
        /// Holds two entries afterwards, first then second; passing the same column twice stores it
        /// twice.
        /// </summary>
        public DataGridViewColumnForRuptureCalculation(DataGridViewColumn _dataGridViewColumn, RuptureCalculations RuptureCalculation, DataGridViewColumn _dataGridViewColumnCheckUniqueValue1, DataGridViewColumn _dataGridViewColumnCheckUniqueValue2)
            : this(_dataGridViewColumn, RuptureCalculation)
        {
            dataGridViewColumnsCheckUniqueValue = new List<DataGridViewColumn>();
            dataGridViewColumnsCheckUniqueValue.Add(_dataGridViewColumnCheckUniqueValue1);
            dataGridViewColumnsCheckUniqueValue.Add(_dataGridViewColumnCheckUniqueValue2);
        }
    }
}
