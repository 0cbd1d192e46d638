using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

namespace ModelBuilder.Data {
    [Serializable]
    [XmlRoot("SpectraRangeRowXML")]
    public class SpectraRangeRow {
        #region Fields
        [XmlIgnore]
        public F750ModelFileData ModelFile = null;

        /// <summary>
        /// ID of the KnownValueColumn whose model uses these ranges.
        /// </summary>
        [XmlElement("KnownValueID")]
        public Guid KnownValueID = Guid.Empty;

        [XmlElement("SpectraRanges")]
        public List<SpectraRange> SpectraRanges = new List<SpectraRange>();

        [XmlElement("WavelengthHuntMinimumR2")]
        public float WavelengthHuntMinimumR2 = 0;

        /// <summary>
        /// Each entry is one excluded wavelength {v} or an excluded span {min, max}.
        /// </summary>
        [XmlArray("ExcludedWavelengths")]
        public float[][] ExcludedWavelengths = new float[0][];
        #endregion

        #region Constructors
        public SpectraRangeRow() {
        }
        public SpectraRangeRow(F750ModelFileData aModelFile, Guid aKnownValueID) {
            this.ModelFile = aModelFile;
            this.KnownValueID = aKnownValueID;
        }
        #endregion

    }
}
