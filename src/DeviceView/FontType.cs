namespace ModelBuilder.DeviceView
{
    /// <summary>
    /// Stores a list of Font Sizes for use with the Paintable DataGridView Cell.
    /// </summary>
    public enum FontType { Small = 0, Medium = 1, Large = 2 };
}
