using System;
using System.ComponentModel;

namespace ModelBuilder.Utilities.Colorimetry
{
    /// <summary>
    /// <p>HSB color structure.</p>
    /// </summary>
    public struct HSB
    {
        #region Public static members
        /// <summary>
        /// <p>Represents HSB structure that is not set.</p>
        /// </summary>
        public static readonly HSB Empty = new HSB();

        /// <summary>
        /// <p>Compares two <see cref="HSB"/> objects. The result specifies whether the values of the <b>Hue</b>, <b>Saturation</b>
        /// and <b>Brightness</b> properties of the two <see cref="HSB"/>
        /// objects are equal.</p>
        /// </summary>
        /// <param name="item1">A <see cref="HSB"/> to compare.</param>
        /// <param name="item2">A <see cref="HSB"/> to compare.</param>
        /// <returns>This operator returns <b>true</b> if the <b>Hue</b>, <b>Saturation</b> and <b>Brightness</b> values 
        /// of the two <see cref="HSB"/> are equal; otherwise, false.</returns>
        public static bool operator == (HSB item1, HSB item2)
        {
            // Fields are compared with exact double equality, so values differing only by rounding
            // count as unequal.
            return item1.Hue == item2.Hue && item1.Saturation == item2.Saturation && item1.Brightness == item2.Brightness;
        }

        /// <summary>
        /// <p>Compares two <see cref="HSB"/> objects. The result specifies whether the values of the <b>Hue</b>, <b>Saturation</b>
        /// or <b>Brightness</b> properties of the two <see cref="HSB"/> 
        /// objects are unequal.</p>
        /// </summary>
        /// <param name="item1">A <see cref="HSB"/> to compare.</param>
        /// <param name="item2">A <see cref="HSB"/> to compare.</param>
        /// <returns>This operator returns <b>true</b> if any of the <b>Hue</b>, <b>Saturation</b> or <b>Brightness</b> values 
        /// of the two <see cref="HSB"/> are unequal; otherwise, false.</returns>
        public static bool operator != (HSB item1, HSB item2)
        {
            // Kept as the exact negation of ==, so one of the two operators is always true for any
            // pair.
            return item1.Hue != item2.Hue || item1.Saturation != item2.Saturation || item1.Brightness != item2.Brightness;
        }
        #endregion
        #region Private data
        /// <summary>
        /// Default value is zero for all three fields, which is what Empty holds; Empty therefore
        /// equals a genuinely black HSB(0, 0, 0).
        /// </summary>
        private double hue;
        private double saturation;
        private double brightness;
        #endregion
        #region Public constructors
        /// <summary>
        /// <p>Creates a <see cref="HSB"/> structure from the specified hue, saturation and brightness values.</p>
        /// <remarks>
        /// <p>Hue is clamped to 0:360 and Saturation and Brightness are clamped to 0:1.</p>
        /// </remarks>
        /// </summary>
        /// <param name="h">The hue component value for the new <see cref="HSB"/>.</param>
        /// <param name="s">The saturation component value for the new <see cref="HSB"/>.</param>
        /// <param name="b">The brightness component value for the new <see cref="HSB"/>.</param>
        public HSB(double h, double s, double b)
        {
            // Out-of-range input is clamped rather than rejected, so HSB(400, 2, -1) stores 360, 1
            // and 0. NaN fails both comparisons and is stored as given.
            hue = h > 360 ? 360 : h < 0 ? 0 : h;
            saturation = s > 1 ? 1 : s < 0 ? 0 : s;
            brightness = b > 1 ? 1 : b < 0 ? 0 : b;
        }
        #endregion

        #region Public properties
        /// <summary>
        /// <p>Gets or sets the hue value of this <see cref="HSB"/> structure.</p>
        /// <p>The real value is clamped in the range 0:360. This is set when the value
        /// is outside this range.</p>
        /// </summary>
        /// <value>
        /// <p>The hue component value of this <see cref="HSB"/>.</p>
        /// </value>
        [Description("Hue component")]
        public double Hue
        {
            get { return hue; }
            // Hue is clamped, not wrapped: 370 becomes 360, not 10.
            set { hue = value > 360 ? 360 : value < 0 ? 0 : value; }
        }
        /// <summary>
        /// <p>Gets or sets the saturation value of this <see cref="HSB"/> structure.</p>
        /// <p>The real value is clamped in the range 0:1. This is set when the value
        /// is outside this range.</p>
        /// </summary>
        /// <value>
        /// <p>The saturation component value of this <see cref="HSB"/>.</p>
        /// </value>
        [Description("Saturation component")]
        public double Saturation
        {
            get { return saturation; }
            // Same 0 to 1 clamp as the constructor, so a value can never leave range through the
            // setter either.
            set { saturation = value > 1 ? 1 : value < 0 ? 0 : value; }
        }
        /// <summary>
        /// <p>Gets or sets the brightness value of this <see cref="HSB"/> structure.</p>
        /// <p>The real value is clamped in the range 0:1. This is set when the value
        /// is outside this range.</p>
        /// </summary>
        /// <value>
        /// <p>The brightness component value of this <see cref="HSB"/>.</p>
        /// </value>
        [Description("Brightness component")]
        public double Brightness
        {
            get { return brightness; }
            set { brightness = value > 1 ? 1 : value < 0 ? 0 : value; }
        }
        #endregion

        #region Public methods
        /// <summary>
        /// <p>Tests whether the specified object is a 
        /// <see cref="HSB"/> and is equivalent to this <see cref="HSB"/>.</p>
        /// </summary>
        /// <param name="obj">An <see cref="Object"/> to test.</param>
        /// <returns>
        /// <p>This method returns <b>true</b> if <b>obj</b> is a <see cref="HSB"/>
        /// and has the same values as this <see cref="HSB"/>; otherwise, 
        /// <b>false</b>.</p>
        /// </returns>
        public override bool Equals(object obj)
        {
            // The exact type check means a boxed HSL with equal numbers is never equal to an HSB.
            if (obj == null || GetType() != obj.GetType())
                return false;
            else
                return this == (HSB)obj;
        }

        /// <summary>
        /// <p>Returns a hash code for this instance.</p>
        /// </summary>
        public override int GetHashCode()
        {
            // XOR of the three hashes is symmetric, so swapping equal saturation and brightness
            // values gives the same hash; this only affects spread, not correctness.
            return hue.GetHashCode() ^ saturation.GetHashCode() ^ brightness.GetHashCode();
        }
        #endregion
    }
}
