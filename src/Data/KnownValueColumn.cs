/*
 * Serializable description of one known-value column: an ID and a title written to XML. The
 * back-reference to the owning model is marked XmlIgnore, so it is not written and must be
 * assigned again after deserializing.
 */
using System;
using System.Xml;
using System.Xml.Serialization;

namespace ModelBuilder.Data {
    [Serializable]
    [XmlRoot("KnownValueColumnXML")]
    public class KnownValueColumn {
        #region Fields
        [XmlIgnore]
        public F750ModelFileData ModelFile = null;

        [XmlElement("ID")]
        public Guid ID = Guid.NewGuid();

        [XmlElement("Title")]
        public string Title = String.Empty;
        #endregion

        #region Constructors
        public KnownValueColumn() {
        }
        public KnownValueColumn(F750ModelFileData aModelFile, String aTitle) {
            this.ModelFile = aModelFile;
            this.Title = aTitle;
        }
        #endregion

    }
}
