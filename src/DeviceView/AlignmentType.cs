namespace ModelBuilder.DeviceView
{
    /// <summary>
    /// Stores a list of Alignment Types for use with the Paintable DataGridView Cell.
    /// </summary>
    public enum AlignmentType { Left = 0, Right = 1 };
}
