/*
 * Serializable row of known values for one specimen, holding an ID, a specimen number and a list
 * of floats written to XML. The owning model reference is excluded from XML and is set only by the
 * parameterized constructor.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

namespace ModelBuilder.Data {
    [Serializable]
    [XmlRoot("KnownValueRowXML")]
    public class KnownValueRow {
        #region Static Methods
        /// <summary>
        /// Comparison for List.Sort that orders rows by ascending SpecimenNumber. Rows with equal
        /// numbers compare as 0, and List.Sort does not keep their original relative order.
        /// </summary>
        public static int Sort(KnownValueRow RowA, KnownValueRow RowB) {
            return RowA.SpecimenNumber.CompareTo(RowB.SpecimenNumber);
        }
        #endregion

        #region Fields
        [XmlIgnore]
        public F750ModelFileData ModelFile = null;

        [XmlElement("ID")]
        public Guid ID = Guid.NewGuid();

        [XmlElement("SpecimenNumber")]
        public int SpecimenNumber = 1;

        [XmlElement("Values")]
        public List<float> Values = new List<float>();
        #endregion

        #region Constructors
        public KnownValueRow() {
        }
        public KnownValueRow(F750ModelFileData aModelFile, float[] aValues, int aSpecimenNumber) {
            this.ModelFile = aModelFile;
            Values.AddRange(aValues);
            this.SpecimenNumber = aSpecimenNumber;
        }
        #endregion

    }
}
