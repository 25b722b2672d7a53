using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using MercatorApi;
using RennoRio.Interfaces;

namespace RennoRio._BaseClasses
{
    [DesignerCategory("")]
    [ToolboxItem(false)]
    public class BindableSwitchButton : DevComponents.DotNetBar.Controls.SwitchButton, IBindableControl
    {
        private string _source = "";
        /// <summary>
        /// Value is the switch's on/off state; this default is what ClearBinding resets to false.
        /// </summary>
        private string _bindedProperty = "Value";

        /// <summary>
        /// Default constructor.
        /// </summary>
        public BindableSwitchButton()
        {
        }

        #region [ DescribedPublicProperties ]
        /// <summary>
        /// Access to the field of the associated DataTable
        /// </summary>
        [Category("Data"), Description("Mercator : field in the bounded DataTable"), DefaultValue("")]
        public String Source
        {
            get { return _source; }
            set { _source = value; }
        }

        /// <summary>
        /// Access to the property of this control binded, ie BackColor or Text
        /// </summary>
        [Category("Data"), Description("Mercator : binded property of this control"), DefaultValue("Value")]
        public String BindedProperty
        {
            get { return _bindedProperty; }
            set { _bindedProperty = value; }
        }
        #endregion


        #region [ IBindable Implement ]
        /// <summary>
        /// Create the databinding between the BindingSource and the control.
        /// </summary>
        public void CreateBinding(BindingSource bindingSource)
        {
            // Api.IsNull result compared with "": an empty Source means nothing is bound, and the
            // control keeps its enabled state.
            if (Api.IsNull(_source) != "")
            {
                // Adding a second binding for the same property throws, so ClearBinding must run
                // before binding again.
                Binding bind = this.DataBindings.Add(this._bindedProperty, bindingSource, Source);
                // With OnValidation, the field is written only when the control is validated, not
                // on every toggle, so the record is saved manually.
                bind.DataSourceUpdateMode = DataSourceUpdateMode.OnValidation; //avoid the automatic record save on parent CurrencyManager position change, we want to save the data manualy !
                this.Enabled = true;
            }
        }

        /// <summary>
        /// Create the databinding between the DataTable and the control.
        /// </summary>
        public void CreateBinding(DataTable dt)
        {
            if (Api.IsNull(_source) != "")
            {
                Binding bind = this.DataBindings.Add(this._bindedProperty, dt, Source);
                bind.DataSourceUpdateMode = DataSourceUpdateMode.OnValidation; //avoid the automatic record save on parent CurrencyManager position change, we want to save the data manualy !
                this.Enabled = true;
            }
        }

        /// <summary>
        /// Clear the control databinding, set a reset value.
        /// </summary>
        public void ClearBinding()
        {
            // Clear the bindings before resetting Value, so the reset value is not written back
            // into the record.
            this.DataBindings.Clear();
            // The reset to off only happens while the bound property is still the default Value;
            // any other bound property keeps its last value after the binding is cleared.
            if (_bindedProperty == "Value")
                this.Value = false;
            this.Enabled = false;
        }
        #endregion
    }
}
