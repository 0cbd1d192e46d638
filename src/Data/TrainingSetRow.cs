/*
 * One training-set measurement, serialized to XML as TrainingSetRowXML: its ID, specimen number,
 * name, exclusion flag and spectra for each transform, with a back reference to its model file.
 */
using System;
using System.Xml;
using System.Xml.Serialization;

namespace ModelBuilder.Data {
    [Serializable]
    [XmlRoot("TrainingSetRowXML")]
    public class TrainingSetRow {
        #region Fields
        /// <summary>
        /// XmlIgnore keeps the back reference out of the XML, so a row just deserialized has it
        /// null from this initializer.
        /// </summary>
        [XmlIgnore]
        public F750ModelFileData ModelFile = null;

        /// <summary>
        /// A new row gets a fresh Guid; on load the parameterless constructor runs first, then the
        /// stored ID replaces it.
        /// </summary>
        [XmlElement("ID")]
        public Guid ID = Guid.NewGuid();

        [XmlElement("Exclude")]
        public bool Exclude = false;

        [XmlElement("SpecimenNumber")]
        public int SpecimenNumber = 1;

        [XmlElement("Name")]
        public string Name = String.Empty;

        /// <summary>
        /// The spectrum of the current transform; it may be the same array as one of the three below.
        /// </summary>
        [XmlElement("Spectra")]
        public float[] Spectra = null;

        [XmlElement("AbsorbanceSpectra")]
        public float[] AbsorbanceSpectra = null;

        [XmlElement("FirstDerivativeSpectra")]
        public float[] FirstDerivativeSpectra = null;

        [XmlElement("SecondDerivativeSpectra")]
        public float[] SecondDerivativeSpectra = null;
        #endregion

        #region Constructors
        public TrainingSetRow() {
        }
        public TrainingSetRow(F750ModelFileData aModelFile) {
            this.ModelFile = aModelFile;
        }
        #endregion

    }
}
