using System;
using System.Reflection;
using System.Windows.Forms;

namespace ModelBuilder.Utils
{
    public static class DataGridViewExtensions
    {
        /// <summary>
        /// Sets the grid's protected DoubleBuffered property, so large grids redraw without flicker.
        /// </summary>
        public static void DoubleBuffered(this DataGridView aGrid, bool aValue)
        {
            typeof(DataGridView).GetProperty("DoubleBuffered", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(aGrid, aValue, null);
        }
    }
}
