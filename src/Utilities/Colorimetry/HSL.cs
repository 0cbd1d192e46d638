using System;
using System.ComponentModel;

namespace ModelBuilder.Utilities.Colorimetry
{
    /// <summary>
    /// <p>HSL color structure.</p>
    /// </summary>
    public struct HSL
    {
        #region Public static members
        /// <summary>
        /// <p>Represents HSL structure that is not set.</p>
        /// </summary>
        public static readonly HSL Empty = new HSL();

        /// <summary>
        /// <p>Compares two <see cref="HSL"/> objects. The result specifies whether the values of the <b>Hue</b>, <b>Saturation</b>
        /// and <b>Luminance</b> properties of the two <see cref="HSL"/>
        /// objects are equal.</p>
        /// </summary>
        /// <param name="item1">A <see cref="HSL"/> to compare.</param>
        /// <param name="item2">A <see cref="HSL"/> to compare.</param>
        /// <returns>This operator returns <b>true</b> if the <b>Hue</b>, <b>Saturation</b> and <b>Luminance</b> values 
        /// of the two <see cref="HSL"/> are equal; otherwise, false.</returns>
        public static bool operator == (HSL item1, HSL item2)
        {
            // Exact double comparison; values that differ only by rounding are unequal.
            return item1.Hue == item2.Hue && item1.Saturation == item2.Saturation && item1.Luminance == item2.Luminance;
        }

        /// <summary>
        /// <p>Compares two <see cref="HSL"/> objects. The result specifies whether the values of the <b>Hue</b>, <b>Saturation</b>
        /// or <b>Luminance</b> properties of the two <see cref="HSL"/> 
        /// objects are unequal.</p>
        /// </summary>
        /// <param name="item1">A <see cref="HSL"/> to compare.</param>
        /// <param name="item2">A <see cref="HSL"/> to compare.</param>
        /// <returns>This operator returns <b>true</b> if any of the <b>Hue</b>, <b>Saturation</b> or <b>Luminance</b> values 
        /// of the two <see cref="HSL"/> are unequal; otherwise, false.</returns>
        public static bool operator != (HSL item1, HSL item2)
        {
            // Exact negation of ==, so the pair of operators stays consistent.
            return item1.Hue != item2.Hue || item1.Saturation != item2.Saturation || item1.Luminance != item2.Luminance;
        }
        #endregion
        #region Private data
        /// <summary>
        /// All fields default to zero, so Empty is indistinguishable from HSL(0, 0, 0).
        /// </summary>
        private double hue;
        private double saturation;
        private double luminance;
        #endregion
        #region Public constructors
        /// <summary>
        /// <p>Creates a <see cref="HSL"/> structure from the specified hue, saturation and luminance values.</p>
        /// <remarks>
        /// <p>Hue is clamped to 0:360 and Saturation and Luminance are clamped to 0:1.</p>
        /// </remarks>
        /// </summary>
        /// <param name="h">The hue component value for the new <see cref="HSL"/>.</param>
        /// <param name="s">The saturation component value for the new <see cref="HSL"/>.</param>
        /// <param name="l">The luminance component value for the new <see cref="HSL"/>.</param>
        public HSL(double h, double s, double l)
        {
            // Inputs are clamped, never rejected: HSL(-10, 0.5, 1.2) stores 0, 0.5 and 1. NaN
            // passes through unclamped.
            hue = h > 360 ? 360 : h < 0 ? 0 : h;
            saturation = s > 1 ? 1 : s < 0 ? 0 : s;
            luminance = l > 1 ? 1 : l < 0 ? 0 : l;
        }
        #endregion

        #region Public properties
        /// <summary>
        /// <p>Gets or sets the hue value of this <see cref="HSL"/> structure.</p>
        /// <p>The real value is clamped in the range 0:360. This is set when the value
        /// is outside this range.</p>
        /// </summary>
        /// <value>
        /// <p>The hue component value of this <see cref="HSL"/>.</p>
        /// </value>
        [Description("Hue component")]
        public double Hue
        {
            get { return hue; }
            // Clamped rather than wrapped, so 365 becomes 360 instead of 5.
            set { hue = value > 360 ? 360 : value < 0 ? 0 : value; }
        }
        /// <summary>
        /// <p>Gets or sets the saturation value of this <see cref="HSL"/> structure.</p>
        /// <p>The real value is clamped in the range 0:1. This is set when the value
        /// is outside this range.</p>
        /// </summary>
        /// <value>
        /// <p>The saturation component value of this <see cref="HSL"/>.</p>
        /// </value>
        [Description("Saturation component")]
        public double Saturation
        {
            get { return saturation; }
            // Same 0 to 1 clamp as the constructor keeps the invariant after mutation.
            set { saturation = value > 1 ? 1 : value < 0 ? 0 : value; }
        }
        /// <summary>
        /// <p>Gets or sets the luminance value of this <see cref="HSL"/> structure.</p>
        /// <p>The real value is clamped in the range 0:1. This is set when the value
        /// is outside this range.</p>
        /// </summary>
        /// <value>
        /// <p>The luminance component value of this <see cref="HSL"/>.</p>
        /// </value>
        [Description("Luminance component")]
        public double Luminance
        {
            get { return luminance; }
            set { luminance = value > 1 ? 1 : value < 0 ? 0 : value; }
        }
        #endregion

        #region Public methods
        /// <summary>
        /// <p>Tests whether the specified object is a 
        /// <see cref="HSL"/> and is equivalent to this <see cref="HSL"/>.</p>
        /// </summary>
        /// <param name="obj">An <see cref="Object"/> to test.</param>
        /// <returns>
        /// <p>This method returns <b>true</b> if <b>obj</b> is a <see cref="HSL"/>
        /// and has the same values as this <see cref="HSL"/>; otherwise, 
        /// <b>false</b>.</p>
        /// </returns>
        public override bool Equals(object obj)
        {
            // Exact type match is required, so an HSB never equals an HSL even with equal numbers.
            if (obj == null || GetType() != obj.GetType())
                return false;
            else
                return this == (HSL)obj;
        }

        /// <summary>
        /// <p>Returns a hash code for this instance.</p>
        /// </summary>
        public override int GetHashCode()
        {
            // XOR of component hashes; equal structs always hash equally, which Dictionary lookups
            // rely on.
            return hue.GetHashCode() ^ saturation.GetHashCode() ^ luminance.GetHashCode();
        }
        #endregion
    }
}
