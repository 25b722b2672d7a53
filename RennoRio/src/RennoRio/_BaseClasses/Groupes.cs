using System.ComponentModel;
using System.Windows.Forms;

namespace RennoRio._BaseClasses
{
    /// <summary>Box holding a user's groups as one bindable text (Value), like Droits does for rights.</summary>
    [DesignerCategory("")]
    [ToolboxItem(false)]
    public class Groupes : UserControl, INotifyPropertyChanged
    {
        private string value = "";

        public event PropertyChangedEventHandler PropertyChanged;

        [DefaultValue("")]
        public string Value
        {
            get { return value; }
            set
            {
                if (this.value == (value ?? "")) return;
                this.value = value ?? "";
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Value)));
            }
        }
    }
}
