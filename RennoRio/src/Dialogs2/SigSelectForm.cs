namespace Dialogs2
{
    internal partial class SigSelectForm : RennoRio._BaseClasses.BaseForm2007
    {
    }
}
