/*
 * An AdvPropertyGrid that shows bool properties as localized true and false texts. The constructor
 * reads both texts once, then handles three grid events: converting a value to display text,
 * converting text back to a bool, and supplying the two-item dropdown. Properties of any other
 * type are left to the grid's default handling. SetCol0Width splits the two columns by percentage.
 */
using System.Collections.Generic;
using DevComponents.DotNetBar;
using System.ComponentModel;
using MercatorApi;


namespace RennoRio._BaseClasses
{
    [DesignerCategory("")]
    [ToolboxItem(false)]
    public class TorlevikPropertyGrid : AdvPropertyGrid
    {
        string strTrue;
        string strFalse;


        public TorlevikPropertyGrid()
        {
            strTrue = Api.Iif_langue(Globals.Langue, 2);
            strFalse = Api.Iif_langue(Globals.Langue, 3);
            this.ConvertPropertyValueToString += new ConvertValueEventHandler(convertBool2String);
            this.ConvertFromStringToPropertyValue += new ConvertValueEventHandler(convertString2Bool);
            this.ProvidePropertyValueList += new PropertyValueListEventHandler(convertBool2StringList);
        }

        private void convertBool2String(object sender, ConvertValueEventArgs e)
        {
            // A null value is not marked as converted, so the grid handles it itself.
            if (e.PropertyDescriptor.PropertyType == typeof(bool) &&
                e.TypedValue != null)
            {
                if ((bool)e.TypedValue)
                    e.StringValue = strTrue;
                else
                    e.StringValue = strFalse;
                e.IsConverted = true;
            }
        }

        private void convertString2Bool(object sender, ConvertValueEventArgs e)
        {
            if (e.PropertyDescriptor.PropertyType == typeof(bool))
            {
                // Any text other than the exact true label becomes false.
                e.TypedValue = (e.StringValue == strTrue);
                e.IsConverted = true;
            }
        }

        private void convertBool2StringList(object sender, PropertyValueListEventArgs e)
        {
            if (e.PropertyDescriptor.PropertyType == typeof(bool))
            {
                e.ValueList = new List<string>(new string[] { strTrue, strFalse });
                e.IsListValid = true;
            }
        }






        public void SetCol0Width(int pixels)
        {
            // Integer percentages: with Width 400 and 100 pixels the columns get 25 and 75; a
            // Width of zero throws DivideByZeroException.
            this.PropertyTree.Columns[0].Width.Relative = 100 * pixels / this.Width;
            this.PropertyTree.Columns[1].Width.Relative = 100 - (100 * pixels / this.Width);
        }
    }
}
