namespace RennoRio.MovableControls
{
    // Runtime kinds chosen by MovableStatic.ReadFromCtl from a layout row's CTLNAME and CTLUNICODE. Each takes
    // the look and behaviour of the movable control it is a kind of; a CTLNAME holder's name is its own name.

    /// <summary>Object kinds of an object row (ObjectType) that the property grid treats apart.</summary>
    internal enum EnumMovableObject { GridColumn, GridColumnW, GridColumnR }

    internal enum _movableButtonCode { FORCEPAY, DELLINE, PAYHISTO, ADDCARD, CARDCREDIT, CARDDBT, DELETE }

    internal class MovableText : MovableLabel
    {
        internal const string ControlName = nameof(MovableText);
        internal enum enumUnicode { h1 = 1, h2 = 2, h3 = 3, h4 = 4, h127 = 127 }
    }

    internal class MovableSimplestring : MovableLabel
    {
        internal const string ControlName = nameof(MovableSimplestring);
        internal enum enumUnicode { NONE, OVERLAY, OVERLAY2, OVERLAY3, OVERLAY4 }
    }

    internal class MovableShellComboBox : MovableComboBox { internal const string ControlName = nameof(MovableShellComboBox); }
    internal class MovableCheckBox1 : MovableCheckBox { internal const string ControlName = nameof(MovableCheckBox1); }
    internal class MovableTorlevikPicture : MovablePictureBox { internal const string ControlName = nameof(MovableTorlevikPicture); }

    internal class MovableHeader : MovableLabel { }
    internal class MovableOverlayText : MovableLabel { }
    internal class MovableShellComboBox2 : MovableComboBox { }
    internal class MovableBlueCheckBox : MovableCheckBox { }
    internal class MovableOrangeButton : MovableButton { }
    internal class MovableYellowButton : MovableButton { }
    internal class MovableBlueButton : MovableButton { }
    internal class MovableGreenButton : MovableButton { }
    internal class MovableGreenButtonBilling : MovableButton { }
    internal class MovableDownGreenButton : MovableButton { }
    internal class MovableRedButton : MovableButton { }
    internal class MovableGreyButton : MovableButton { }
    internal class MovableRotatableImage : MovablePictureBox { }
    internal class MovableCalendarGrid : _BaseClasses.MercatorRectangle { }
    internal class MovableSigProductsGridView : _BaseClasses.MercatorRectangle { }
    internal class MovableHourGrid : _BaseClasses.MercatorRectangle { }
    internal class MovableBreadCrumbGrid : _BaseClasses.MercatorRectangle { }
    internal class MovableBreadGrid : _BaseClasses.MercatorRectangle { }
    internal class MovableSigTicketsPayGrid : _BaseClasses.MercatorRectangle { }
    internal class MovableSigStockUstationGrid : _BaseClasses.MercatorRectangle { }
    internal class MovableSyntaxicGrid : _BaseClasses.MercatorRectangle { }
    internal class MovableSigTransferGrid : _BaseClasses.MercatorRectangle { }
    internal class MovableInventoryGrid1 : _BaseClasses.MercatorRectangle { }
    internal class MovableGrid2 : _BaseClasses.MercatorRectangle { }
    internal class MovableCalendar : _BaseClasses.MercatorRectangle { }
    internal class MovableSigProductsGridView2 : _BaseClasses.MercatorRectangle { }
    internal class MovableMiniCalendar : _BaseClasses.MercatorRectangle { }
    internal class MovableBreadCrumb : _BaseClasses.MercatorRectangle { }
    internal class MovableBread : _BaseClasses.MercatorRectangle { }
    internal class MovableSigTicketsPayGridBilling : _BaseClasses.MercatorRectangle { }
    internal class MovableSigStockUstationGridInventory : _BaseClasses.MercatorRectangle { }
    internal class MovableSigStockUstationGridInventory2 : _BaseClasses.MercatorRectangle { }
    internal class MovableSmartGrid : _BaseClasses.MercatorRectangle { }
    internal class MovableSigTransferGridTransfer : _BaseClasses.MercatorRectangle { }
    internal class MovableSigTransferGridCompanion : _BaseClasses.MercatorRectangle { }
    internal class MovableSigGrid : _BaseClasses.MercatorRectangle { }
    internal class MovableSigJournalGridBilling : _BaseClasses.MercatorRectangle { }
    internal class MovableJournalGrid : _BaseClasses.MercatorRectangle { }
    internal class MovableSigGridSyntheticJournal : _BaseClasses.MercatorRectangle { }
    internal class MovableSigInputLinesBCTBilling : _BaseClasses.MercatorRectangle { }
    internal class MovableSigGridStatusBilling : _BaseClasses.MercatorRectangle { }
    internal class MovableSigGridDayBilling : _BaseClasses.MercatorRectangle { }
    internal class MovableSigGridRelatedDocBilling : _BaseClasses.MercatorRectangle { }
    internal class MovableSigGridBudgetDocBilling : _BaseClasses.MercatorRectangle { }
    internal class MovableSigGridOrders1Billing : _BaseClasses.MercatorRectangle { }
    internal class MovableSigGridOrders1Tickets : _BaseClasses.MercatorRectangle { }
    internal class MovableSimpleGrid : _BaseClasses.MercatorRectangle { }
}
