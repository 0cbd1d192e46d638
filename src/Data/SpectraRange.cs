/*
 * Spectrum span stored as first and last indices into the model's wavelength array and serialized
 * to XML. Range converts between those indices and text of the form "first - last nm". Reading it
 * looks the indices up in ModelWavelengths; writing it finds, for each bound, the first wavelength
 * at or above that bound. Both directions go through SpectraRangeRow.ModelFile, and that
 * back-reference is not serialized, so it must be set before Range is used.
 */
using System;
using System.Xml;
using System.Xml.Serialization;

namespace ModelBuilder.Data {
    [Serializable]
    [XmlRoot("SpectraRangeXML")]
    public class SpectraRange {
        #region Fields
        [XmlIgnore]
        public SpectraRangeRow SpectraRangeRow = null;

        [XmlElement("FirstPixel")]
        public int FirstPixel = 0;

        [XmlElement("LastPixel")]
        public int LastPixel = 0;
        #endregion

        #region Constructors
        public SpectraRange() {
        }
        public SpectraRange(SpectraRangeRow aSpectraRangeRow) {
            this.SpectraRangeRow = aSpectraRangeRow;
        }
        #endregion

        #region Properties
        [XmlIgnore]
        public String Range {
            // Both pixels at or below 0 read as an empty string, so a range covering only index 0
            // also reads as empty. The getter clamps a negative FirstPixel to 0 in the field
            // itself.
            get {
                if (FirstPixel <= 0 && LastPixel <= 0)
                    return "";

                if (FirstPixel < 0)
                    FirstPixel = 0;

                return SpectraRangeRow.ModelFile.ModelWavelengths[FirstPixel] + " - " + SpectraRangeRow.ModelFile.ModelWavelengths[LastPixel] + " nm";
            }
            // Example: with wavelengths 398, 401, 404, …, "400 - 500 nm" splits into "400 " and "
            // 500 ", and float.Parse accepts the surrounding spaces. start becomes 1, and the loop
            // stops at the first wavelength at or above 500. If the second bound is reached before
            // the first, the loop stops while start is still −1.
            set {
                // A bound that does not parse throws; the exception is swallowed and the defaults
                // are used.
                var values = value.Replace("nm", "").Split('-');

                int end = -1;
                int start = -1;

                try {

                    float first = float.Parse(values[0]);
                    float last = float.Parse(values[1]);

                    for (int i = 0; i < SpectraRangeRow.ModelFile.ModelWavelengths.Length; i++) {
                        if (start == -1) {
                            if (SpectraRangeRow.ModelFile.ModelWavelengths[i] >= first) {
                                start = i;
                            }
                        }
                        if (end == -1) {
                            if (SpectraRangeRow.ModelFile.ModelWavelengths[i] >= last) {
                                end = i;
                                break;
                            }
                        }
                    }
                }
                catch (Exception) {
                    /*  Do Nothing */
                }
                // When no hyphen is given, a bound fails to parse, or a bound lies beyond the
                // spectrum, the missing ends fall back to 0 and the last index, so the range
                // widens to the full spectrum on that side.
                if (start == -1)
                    start = 0;

                if (end == -1) end = SpectraRangeRow.ModelFile.ModelWavelengths.Length-1;

                //assign from and to values
                this.FirstPixel = start;//start pixel of range
                this.LastPixel = end;//end pixel of range
            }
        }
        #endregion
    }
}
