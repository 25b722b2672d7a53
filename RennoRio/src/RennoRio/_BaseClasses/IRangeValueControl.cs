namespace RennoRio._BaseClasses
{
    /// <summary>A numeric input with bounds.</summary>
    public interface IRangeValueControl
    {
        double Value { get; set; }
        double MinValue { get; set; }
        double MaxValue { get; set; }
        bool ShowUpDown { get; set; }
        double Increment { get; set; }
    }
}
