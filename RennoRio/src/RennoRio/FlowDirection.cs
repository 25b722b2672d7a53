namespace RennoRio
{
    /// <summary>
    /// Layout of a movable page: Inactive places the controls where they were put; the other values
    /// flow them like System.Windows.Forms.FlowDirection, whose names they share.
    /// </summary>
    public enum FlowDirection { Inactive, LeftToRight, TopDown, RightToLeft, BottomUp }
}
