/*
 * Reads and writes model files for a spectral model builder and imports training spectra and
 * reference values into the in-memory model. Save writes a version byte, a length-prefixed model
 * data block, a length-prefixed plugin block and then the XML form of this object; Load skips the
 * binary blocks by version and deserializes the rest. ImportTrainingSet parses a binary file of
 * fixed-size records, three per specimen (min, mid and max temperature), into TrainingSetRows.
 * ImportTrainingSetV2 builds the same rows from measurements read through DeviceDataLibrary.
 * ImportReferenceValues fills KnownValueColumns and KnownValueRows from comma-separated lines.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using System.Windows.Forms;
using System.IO;
using System.Xml;
using System.Diagnostics;

namespace ModelBuilder.Data
{
    /// <summary>
    /// Serialize and Deserialize both override this root name with "ModelXML", so files written by
    /// this class use that root; the two overrides must stay the same or saved files will not load.
    /// </summary>
    [XmlRoot("SpectraRangeXML")]
    [Serializable()]
    public class F750ModelFileData
    {
        /// <summary>
        /// Marked XmlIgnore, so screen elements are not stored in the model file and are empty
        /// after Load.
        /// </summary>
        [XmlIgnore]
        public List<DeviceView.ScreenElement> ScreenElements = new List<DeviceView.ScreenElement>();
        [XmlElement("ScreenRule")]
        public List<DeviceView.ScreenRule> ScreenRules = new List<DeviceView.ScreenRule>();
        [XmlElement("ProgramVariableLabel")]
        public List<DeviceView.ProgramVariableLabel> ProgramVariableLabels = new List<DeviceView.ProgramVariableLabel>();
        [XmlElement("StaticTextLabel")]
        public List<DeviceView.StaticTextLabel> StaticTextLabels = new List<DeviceView.StaticTextLabel>();
        [XmlElement("SimulatedEnvironment")]
        public DeviceView.SimulatedEnvironment SimulatedEnvironment = new DeviceView.SimulatedEnvironment();
        [XmlElement("RatioIndices")]
        public List<DeviceView.RatioIndexLabel> RatioIndices = new List<DeviceView.RatioIndexLabel>();
        [XmlElement("Macros")]
        public List<DeviceView.Macro> Macros = new List<DeviceView.Macro>();
        /// <summary>
        /// "(empty)" is the default text when no transform macro has been set.
        /// </summary>
        [XmlElement("TransformMacro")]
        public string TransformMacro = "(empty)";
        [XmlElement("TransformMacroEnabled")]
        public bool TransformMacroEnabled = false;

        /// <summary>
        /// 306 wavelengths in nm, from 285 to 1200 in steps of 3, so position i is 285 + 3 * i.
        /// Every spectrum array built by the imports has this length and uses this spacing, and the
        /// shift calculations depend on it. It is not serialized.
        /// </summary>
        [XmlIgnore]
        public float[] ModelWavelengths = new float[]{285, 288, 291, 294, 297, 300, 303, 306, 309, 312, 315, 318, 321, 324, 327, 330, 333, 336, 339, 342, 345, 348, 351, 354, 357, 360, 363, 366, 369, 372, 375, 378, 381, 384, 387, 390, 393, 396, 399, 402, 405, 408, 411, 414, 417, 420, 423, 426, 429, 432, 435, 438, 441, 444, 447, 450, 453, 456, 459, 462, 465, 468, 471, 474, 477, 480, 483, 486, 489, 492, 495, 498, 501, 504, 507, 510, 513, 516, 519, 522, 525, 528, 531, 534, 537, 540, 543, 546, 549, 552, 555, 558, 561, 564, 567, 570, 573, 576, 579, 582, 585, 588, 591, 594, 597, 600, 603, 606, 609, 612, 615, 618, 621, 624, 627, 630, 633, 636, 639, 642, 645, 648, 651, 654, 657, 660, 663, 666, 669, 672, 675, 678, 681, 684, 687, 690, 693, 696, 699, 702, 705, 708, 711, 714, 717, 720, 723, 726, 729, 732, 735, 738, 741, 744, 747, 750, 753, 756, 759, 762, 765, 768, 771, 774, 777, 780, 783, 786, 789, 792, 795, 798, 801, 804, 807, 810, 813, 816, 819, 822, 825, 828, 831, 834, 837, 840, 843, 846, 849, 852, 855, 858, 861, 864, 867, 870, 873, 876, 879, 882, 885, 888, 891, 894, 897, 900, 903, 906, 909, 912, 915, 918, 921, 924, 927, 930, 933, 936, 939, 942, 945, 948, 951, 954, 957, 960, 963, 966, 969, 972, 975, 978, 981, 984, 987, 990, 993, 996, 999, 1002, 1005, 1008, 1011, 1014, 1017, 1020, 1023, 1026, 1029, 1032, 1035, 1038, 1041, 1044, 1047, 1050, 1053, 1056, 1059, 1062, 1065, 1068, 1071, 1074, 1077, 1080, 1083, 1086, 1089, 1092, 1095, 1098, 1101, 1104, 1107, 1110, 1113, 1116, 1119, 1122, 1125, 1128, 1131, 1134, 1137, 1140, 1143, 1146, 1149, 1152, 1155, 1158, 1161, 1164, 1167, 1170, 1173, 1176, 1179, 1182, 1185, 1188, 1191, 1194, 1197, 1200 };

        [XmlElement("TrainingSetRows")]
        public List<TrainingSetRow> TrainingSetRows = null;
        [XmlElement("KnownValueRows")]
        public List<KnownValueRow> KnownValueRows = null;
        [XmlElement("KnownValueColumns")]
        public List<KnownValueColumn> KnownValueColumns = null;
        [XmlElement("SpectraRangeRows")]
        public List<SpectraRangeRow> SpectraRangeRows = null;
        [XmlElement("DefaultSuggestSpectraR2s")]
        public List<double> DefaultSuggestSpectraR2s = null;
        [XmlElement("SelectedSuggestSpectraR2s")]
        public List<double> SelectedSuggestSpectraR2s = null;
        /// <summary>
        /// Holds the name of a SpectraTransform value as a string, written under the element name
        /// CurrentSpectraTransform; it defaults to SecondDerivative.
        /// </summary>
        [XmlElement("CurrentSpectraTransform")]
        public string CurrentSpectraType = SpectraTransform.SecondDerivative.ToString();

        /// <summary>
        /// An array of result lists that is never written to the file, so it is null after Load.
        /// </summary>
        [XmlIgnore]
        public List<ModelBuilder.Utils.SearchSpectra.WavelengthHuntResults>[] huntingResults = null;

        public enum SpectraTransform
        {
            Absorbance, FirstDerivative, SecondDerivative, Custom
        }
        /// <summary>
        /// Fixed size in bytes of one record in the binary training set file; records are read back
        /// to back at multiples of this size. Being private, it is not serialized.
        /// </summary>
        int lengthOfTrainingSetRecord = 16383;


        /// <summary>
        /// Replaces the null list fields with empty lists. XmlSerializer also runs this
        /// constructor, so a loaded model whose XML lacks one of these lists still has an empty,
        /// non-null list.
        /// </summary>
        public F750ModelFileData()
        {
            TrainingSetRows = new List<TrainingSetRow>();
            KnownValueRows = new List<KnownValueRow>();
            SpectraRangeRows = new List<SpectraRangeRow>();
            KnownValueColumns = new List<KnownValueColumn>();
            DefaultSuggestSpectraR2s = new List<double>();
            SelectedSuggestSpectraR2s = new List<double>();
        }

        /// <summary>
        /// Counts the records in a binary training set file whose sign date falls outside the
        /// accepted range, using the same record count header as ImportTrainingSet. It reads
        /// records from the start of the file and checks the date at offset 3 of each record.
        /// </summary>
        public int GetEmptyTrainingSetRowCount(string aPath)
        {
            int emptyRows = 0;

            byte[] lFile = File.ReadAllBytes(aPath);

            int index = 0;

            int recordsCount = 0;
            // A first byte below 9 means the specimen count is a 16-bit value at bytes 1 and 2;
            // otherwise the first byte itself is the specimen count. Each specimen has three
            // records, so a first byte of 10 gives 30 records.
            if (lFile[0] < 9)
            {
                index++;

                recordsCount = BitConverter.ToUInt16(lFile, index) * 3;
            }
            else
                recordsCount = lFile[0] * 3;
            ArrayList spectraRecords = new ArrayList();

            // Convert each training set record to an array of bytes.

            try
            {
                for (int j = 0; j < recordsCount; j++)
                {
                    byte[] record = new byte[lengthOfTrainingSetRecord];

                    // If the file holds fewer records than the header says, Array.Copy throws on
                    // the short record, the empty catch ends the loop, and only the records copied
                    // so far are counted.
                    Array.Copy(lFile, index + (j * lengthOfTrainingSetRecord), record, 0, record.Length);

                    spectraRecords.Add(record);
                }
            }
            catch (Exception) { }

            // Serialize records.

            foreach (object o in spectraRecords)
            {
                byte[] specimen = (byte[])o;

                if (IsTrainingSetSpectraEmpty(specimen, 3)) emptyRows++;
            }
            return emptyRows;
        }
        /// <summary>
        /// Treats the 8 bytes at offset as a count of 100 ns intervals since 1 January 1601 and
        /// reports the record as empty unless that date is strictly after 2010-01-01 and before
        /// 2050-01-01. A value that is out of range for DateTime makes the constructor throw, and
        /// the catch turns that into "empty".
        /// </summary>
        bool IsTrainingSetSpectraEmpty(byte[] aSpectra, int offset)
        {
            Int64 longdatetime = BitConverter.ToInt64(aSpectra, offset);

            // DateTime ticks count from year 1 in the same 100 ns units, so adding the ticks of
            // 1601-01-01 turns the stored count into a DateTime tick value.
            longdatetime += DateTime.Parse("01/01/1601 00:00:00").Ticks;

            DateTime signDate;
            try
            {
                signDate = new DateTime(longdatetime);

                if (signDate.Ticks > new DateTime(2010, 1, 1).Ticks &&
                    signDate.Ticks < new DateTime(2050, 1, 1).Ticks)
                    return false;
            }
            catch (Exception) { }

            return true;
        }
        /// <summary>
        /// Applies the same 2010 to 2050 date window to a DateTime that has already been decoded,
        /// as supplied by the V2 import.
        /// </summary>
        bool IsTrainingSetSpectraEmptyV2(DateTime aTime)
        {
            try
            {
                if (aTime.Ticks > new DateTime(2010, 1, 1).Ticks &&
                    aTime.Ticks < new DateTime(2050, 1, 1).Ticks)
                    return false;
            }
            catch (Exception) { }

            return true;
        }

        /// <summary>
        /// Runs in two passes over the same records. The first pass copies each fixed-size record,
        /// names it, and writes all but its first byte to a .dat file in the temp folder. The
        /// second pass decodes each record's header and spectrum into a TrainingSetRow.
        /// aSpectraNumber is not used.
        /// </summary>
        public void ImportTrainingSet(string aPath, bool aClearTrainingSet, bool aExcludeEmptyRows, int aSpectraNumber, int specimenNumberToStartFrom)
        {
            if (aClearTrainingSet) 
                TrainingSetRows.Clear();

            byte[] lFile = File.ReadAllBytes(aPath);

            int index = 0;

            int recordsCount = 0;

            if (lFile[0] < 9)
            {
                index++;

                recordsCount = BitConverter.ToUInt16(lFile, index) * 3;
            }
            else
            {
                recordsCount = lFile[0] * 3;
            }
            // Moves past the count header: index is 2 after a 16-bit count and 1 after a
            // single-byte count. The copy offsets of every record and the initial recordStart
            // depend on this.
            index++;

            ArrayList spectraRecords = new ArrayList();

            // Convert each training set record to an array of bytes.

            int rowType = 1;
            int key = 1;
            string name = "";

            try
            {
                for (int j = 0; j < recordsCount; j++)
                {
                    byte[] record = new byte[lengthOfTrainingSetRecord];

                    Array.Copy(lFile, index + (j * lengthOfTrainingSetRecord), record, 0, record.Length);

                    spectraRecords.Add(record);

                    #region name toggle switch logic

                    // Names cycle MinTemp, MidTemp, MaxTemp, and key advances only after MaxTemp.
                    // With specimenNumberToStartFrom = 100, records 0 to 2 get suffix 101 and
                    // record 3 starts suffix 102.
                    if (rowType == 1)
                    {
                        name = "MinTemp_" + (specimenNumberToStartFrom + key);
                        rowType = 2;
                    }
                    else if (rowType == 2)
                    {
                        name = "MidTemp_" + (specimenNumberToStartFrom + key);
                        rowType = 3;
                    }
                    else
                    {
                        name = "MaxTemp_" + (specimenNumberToStartFrom + key);
                        key++;
                        rowType = 1;
                    }

                    #endregion

                    // The name cycle has already advanced, so skipping an empty record keeps the
                    // names of later records in step. Empty records are still kept in
                    // spectraRecords and are filtered again in the second pass.
                    if (aExcludeEmptyRows && IsTrainingSetSpectraEmpty(record, 2)) continue;
                    byte[] spectra = new byte[record.Length - 1];

                    Array.Copy(record, 1, spectra, 0, record.Length - 1);

                    String LINameOnly = Path.GetFileNameWithoutExtension(aPath);

                    // Temp file names combine the source file name and the row name, for example
                    // "batch_MinTemp_101.dat" for a file called batch; importing the same file
                    // again overwrites these files.
                    File.WriteAllBytes(
                            Path.Combine(Path.GetTempPath(), LINameOnly + "_" + name + ".dat"), spectra
                        );
                }
            }
            catch (Exception ex) { Debug.Print(ex.ToString()); }

            // The second pass restarts the name cycle so that each row's Name and SpecimenNumber
            // match the .dat file written for the same record.
            rowType = 1;
            key = 1;

            // Serialize records.

            int recordStart = index;
            foreach (object o in spectraRecords)
            {
                byte[] specimen = (byte[])o;

                TrainingSetRow row = new TrainingSetRow();

                #region Name logic

                if (rowType == 1)
                {
                    row.Name = "Min Temp";
                    row.SpecimenNumber = specimenNumberToStartFrom + key;
                    rowType = 2;
                }
                else if (rowType == 2)
                {
                    row.Name = "Mid Temp";
                    row.SpecimenNumber = specimenNumberToStartFrom + key;
                    rowType = 3;
                }
                else
                {
                    row.Name = "Max Temp";
                    row.SpecimenNumber = specimenNumberToStartFrom + key;
                    key++;
                    rowType = 1;
                }
                #endregion

                if (aExcludeEmptyRows && IsTrainingSetSpectraEmpty(specimen, 2))
                {
                    index = index + lengthOfTrainingSetRecord;
                    continue;
                }

                // Determine offset by version

                index = recordStart;
                if (specimen[0] == 0)
                {
                    // Header layout varies by record version: these versions start the flag at
                    // byte 1, others keep the previous record's start.
                    index = 1;
                }
                else if (specimen[2] > 5)
                {
                    index = 1;
                }
                // The chosen start is remembered, so a record that meets neither condition reuses
                // the start of the record before it.
                recordStart = index;

                // Record header layout from here: flag byte, 8-byte sign date, ID length byte
                // followed by that many UTF-8 bytes, four 16-bit values (first and last
                // wavelength, first point, point count), and then four floats. Only firstPoint and
                // numberOfPoints affect the spectrum that is read.
                int Flag = specimen[index];

                index += 1;					// 2nd or 3rd byte.

                // Some records have an invalid sign date so it's bypassed.

                long longdatetime = BitConverter.ToInt64(specimen, index);

                index += 8;

                // ID is read here but not used.  Added to potentially fix backwards signal index problems with old training sets.

                int IDLength = (int)specimen[index];
                index += 1;

                byte[] IDBytes = new byte[IDLength];
                Array.Copy(specimen, index, IDBytes, 0, IDLength);
                // Because the ID length is read from the record itself, the positions of every
                // later field move with it.
                string ID = new string(System.Text.Encoding.UTF8.GetChars(IDBytes));

                index += IDLength;

                UInt16 firstWavelength = BitConverter.ToUInt16(specimen, index);

                index += 2;

                UInt16 lastWavelength = BitConverter.ToUInt16(specimen, index);

                index += 2;

                int firstPoint = (int)BitConverter.ToUInt16(specimen, index);

                index += 2;

                int numberOfPoints = (int)BitConverter.ToUInt16(specimen, index);

                index += 2;

                float slopeFactor = BitConverter.ToSingle(specimen, index);

                index += 4;

                float offset = BitConverter.ToSingle(specimen, index);

                index += 4;

                float r2 = BitConverter.ToSingle(specimen, index);

                index += 4;

                float sep = BitConverter.ToSingle(specimen, index);

                index += 4;

                // The spectrum floats start after a 10 KiB buffer and one block of numberOfPoints
                // floats, counted from the end of the header. With 300 points the spectrum begins
                // 10240 + 1200 = 11440 bytes after the header.
                int BufferLength = 1024 * 10;
                int DataLengthInBytes = numberOfPoints * 4;
                int SpectraOffset = BufferLength + DataLengthInBytes;

                row.Spectra = new float[ModelWavelengths.Length];

                // firstPoint is turned into the model wavelength position where the device
                // spectrum starts in the 306-point array, e.g. 300 nm gives (300 - 285) / 3 = 5.
                int shift = (firstPoint - 285) / 3;
                // shift + numberOfPoints must not exceed 306, the length of row.Spectra. A larger
                // value makes the write throw, and this second pass has no catch.
                for (int k = 0; k < numberOfPoints; k++)
                {
                    // Positions below 20, the first 20 wavelengths from 285 to 342 nm, are always
                    // zeroed instead of read; points before 285 nm are dropped.
                    if (shift + k < 20)
                    {
                        if (shift + k >= 0) row.Spectra[shift + k] = 0;
                        continue;
                    }
                    row.Spectra[shift + k] = BitConverter.ToSingle(
                        specimen,
                        index + SpectraOffset + (k * 4)
                        );
                }

                // Each of the three spectra gets its own copy of the raw data, so changing one of
                // them later leaves the others and Spectra unchanged.
                row.AbsorbanceSpectra = (float[])row.Spectra.Clone();
                row.FirstDerivativeSpectra = (float[])row.Spectra.Clone();
                row.SecondDerivativeSpectra = (float[])row.Spectra.Clone();

                TrainingSetRows.Add(row);

                index = index + lengthOfTrainingSetRecord;
            }
        }

        /// <summary>
        /// Builds training rows from measurements that DeviceDataLibrary reads from each of aFiles.
        /// aType chooses which of the three spectra becomes row.Spectra. aSpectraNumber is not
        /// used.
        /// </summary>
        public void ImportTrainingSetV2(DeviceDataLibrary.ExportDataUtils.ExportType aType, bool aMeasurement, string[] aFiles, bool aClearTrainingSet, bool aExcludeEmptyRows, int aSpectraNumber, int specimenNumberToStartFrom)
        {
            if (aClearTrainingSet) 
                TrainingSetRows.Clear();

            for (int fileIndex = 0; fileIndex < aFiles.Length; fileIndex++)
            {
                List<DeviceDataLibrary.Measurement> measurements = DeviceDataLibrary.ExportDataUtils.getMeasurements(aFiles[fileIndex], aMeasurement);
                foreach (DeviceDataLibrary.Measurement m in measurements)
                {
                    TrainingSetRow row = new TrainingSetRow();

                    if (aMeasurement)
                    {
                        // In measurement mode, rows are named after the source file and carry
                        // specimen number 0.
                        row.Name = ((DeviceDataLibrary.Common)m).Filename;
                        row.SpecimenNumber = 0;
                    }
                    else
                    {
                        string nameToUse = "";
                            // The temperature code maps 0 to Max, 2 to Mid, and every other value
                            // to Min.
                            if (m.TrainingSetTemp == 0)
                            {
                                nameToUse = "Max Temp";
                            }
                            else if (m.TrainingSetTemp == 2)
                            {
                                nameToUse = "Mid Temp";
                            }
                            else
                            {
                                nameToUse = "Min Temp";
                            }
                        row.Name = nameToUse;

                        row.SpecimenNumber = specimenNumberToStartFrom + m.TrainingSetSpecimenNumber;
                    }

                    // Unlike the binary import, this skips an empty measurement before any row
                    // data is filled in, and no temp files are written.
                    if (aExcludeEmptyRows && IsTrainingSetSpectraEmptyV2(m.CreatedDateTime)) continue;
                    row.FirstDerivativeSpectra = new float[306];
                    row.SecondDerivativeSpectra = new float[306];
                    row.AbsorbanceSpectra = new float[306];
                    // Places the measurement on the 285 to 1200 nm grid. A first wavelength of 276
                    // gives shift -3, so the first three points are dropped. Unlike
                    // ImportTrainingSet, the low wavelengths are copied here and not zeroed.
                    int shift = (m.FirstWavelength - 285) / 3;
                    for (int k = 0; k < m.FirstDerivativeSpectra.Length; k++)
                    {
                        if (k + shift < 0) continue;
                        row.FirstDerivativeSpectra[k + shift] = m.FirstDerivativeSpectra[k];
                        row.SecondDerivativeSpectra[k + shift] = m.SecondDerivativeSpectra[k];
                        row.AbsorbanceSpectra[k + shift] = m.AbsorbanceSpectra[k];
                    }
                    // For any other aType, row.Spectra is left as the new TrainingSetRow has it;
                    // this method does not assign it.
                    if (aType == DeviceDataLibrary.ExportDataUtils.ExportType.FirstDerivative)
                    {
                        row.Spectra = row.FirstDerivativeSpectra;
                    }
                    else if (aType == DeviceDataLibrary.ExportDataUtils.ExportType.SecondDerivative)
                    {
                        row.Spectra = row.SecondDerivativeSpectra;
                    }
                    else if (aType == DeviceDataLibrary.ExportDataUtils.ExportType.Absorbance)
                    {
                        row.Spectra = row.AbsorbanceSpectra;
                    }

                    TrainingSetRows.Add(row);
                }
            }
        }

        /// <summary>
        /// Reads comma-separated lines where the first field of each line is ignored and the
        /// remaining fields are reference values. With a title line "Id,Fat,Protein", columns Fat
        /// and Protein are added, and the data line "A,1.5,x" becomes the row [1.5, 0]. An empty
        /// file throws, because lines[0] is read.
        /// </summary>
        public void ImportReferenceValues(string aPath, bool aClearReferenceValues, bool aFirstLineIsTitle)
        {
            if (aClearReferenceValues)
            {
                KnownValueColumns.Clear();
                KnownValueRows.Clear();
            }

            string[] lines = File.ReadAllLines(aPath);

            string[] kvs;

            if (aFirstLineIsTitle)
            {
                kvs = lines[0].Split(new char[] { ',' });

                // Without a clear, these title columns are appended after any columns that already
                // exist.
                for (int i = 1; i < kvs.Length; i++) KnownValueColumns.Add(new KnownValueColumn(this, kvs[i]));
            }

            while (KnownValueColumns.Count() < lines[0].Split(new char[] { ',' }).Length - 1)
                KnownValueColumns.Add(new KnownValueColumn(this, "Reference Value #" + (KnownValueColumns.Count() + 1)));

            int rowNumber = 0;
            for (int i = (aFirstLineIsTitle ? 1 : 0); i < lines.Length; i++)
            {
                rowNumber++;

                string s = lines[i];

                kvs = s.Split(new char[] { ',' });

                float[] refValues = new float[kvs.Count() - 1];

                // A field that does not parse leaves 0 in its slot. A line with fewer fields than
                // another simply gives a shorter array.
                for (int k = 0; k < refValues.Length; k++) float.TryParse(kvs[k + 1], out refValues[k]);

                // rowNumber starts at 1 for the first data line, whether or not a title line was
                // present.
                KnownValueRows.Add(new KnownValueRow(this, refValues, rowNumber));
            }
        }

        /// <summary>
        /// The file layout is: version byte 6, a 32-bit length and the bytes of the file at
        /// aModelDataPath, a 32-bit length and aPluginData, and then the UTF-8 XML of aModel. Load
        /// must read the blocks in exactly this order.
        /// </summary>
        public static void Save(string aPath, F750ModelFileData aModel, string aModelDataPath, byte[] aPluginData)
        {
            try
            {
                // If the delete fails, the user sees the message and execution continues to
                // File.Create.
                File.Delete(aPath);
            }
            catch (Exception)
            {
                MessageBox.Show("The specified file has been locked by another application and it cannot be overwritten.  Close any apps that might have this file open and try again.");
            }

            FileStream fileStream = File.Create(aPath);

            MemoryStream outStream = new MemoryStream();

            // The XML is built in memory first and written only after both binary blocks.
            Serialize(outStream, aModel);

            fileStream.WriteByte((byte)6);

            byte[] modelData = File.ReadAllBytes(aModelDataPath);

            int modelDataLength = modelData.Length;

            // BitConverter uses the machine's byte order; Load reads the value back with
            // BitConverter in the same way.
            byte[] lengthBytes = BitConverter.GetBytes(modelDataLength);

            fileStream.Write(lengthBytes, 0, lengthBytes.Length);
            fileStream.Write(modelData, 0, modelData.Length);

            byte[] pluginDataLength = BitConverter.GetBytes(aPluginData.Length);

            fileStream.Write(pluginDataLength, 0, pluginDataLength.Length);
            fileStream.Write(aPluginData, 0, aPluginData.Length);

            byte[] outBytes = outStream.ToArray();

            fileStream.Write(outBytes, 0, outBytes.Length);

            fileStream.Flush();

            fileStream.Close();
        }

        /// <summary>
        /// Writes indented UTF-8 XML under the root "ModelXML". Disposing the XmlWriter flushes
        /// everything into output before Save reads the buffer.
        /// </summary>
        static void Serialize(Stream output, F750ModelFileData obj)
        {
            XmlRootAttribute xRoot = new XmlRootAttribute();
            xRoot.ElementName = "ModelXML";
            xRoot.IsNullable = true;

            XmlSerializer serializer = new XmlSerializer(obj.GetType(), xRoot);

            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Encoding = Encoding.UTF8;
            settings.Indent = true;
            settings.NewLineChars = Environment.NewLine;
            settings.ConformanceLevel = ConformanceLevel.Document;

            using (XmlWriter xmlWriter = XmlWriter.Create(output, settings))
            {
                serializer.Serialize(xmlWriter, obj);
            }
        }

        /// <summary>
        /// Finds where the XML starts from the first byte. Version 2 has a one-byte length at byte
        /// 1 and data from byte 2. Versions 3 to 6 have a 32-bit length at bytes 1 to 4 and data
        /// from byte 5, and versions 4 to 6 also have a plugin block after it. For any other first
        /// byte, the whole file is parsed as XML.
        /// </summary>
        public static F750ModelFileData Load(string aPath)
        {
            F750ModelFileData model = null;

            byte[] lFile = File.ReadAllBytes(aPath);

            int offset = 0;		// Start of the model data, after the format byte and its length.

            int modelDataLength = 0;
            int pluginLength = 0;

            if (lFile[0] == 2)
            {
                modelDataLength = lFile[1];

                offset = 2;

                byte[] modelDataBytes = new byte[modelDataLength];

                Array.Copy(lFile, offset, modelDataBytes, 0, modelDataLength);
            }
            else if (lFile[0] == 3 || lFile[0] == 4 || lFile[0] == 5 || lFile[0] == 6)
            {
                modelDataLength = BitConverter.ToInt32(lFile, 1);

                offset = 5;

                byte[] modelDataBytes = new byte[modelDataLength];

                Array.Copy(lFile, offset, modelDataBytes, 0, modelDataLength);

                if (lFile[0] == 4 || lFile[0] == 5 || lFile[0] == 6)
                {
                    // The plugin block is a 4-byte length followed by that many bytes, so the 4 is
                    // added to skip the length field itself.
                    pluginLength = 4 + BitConverter.ToInt32(lFile, offset + modelDataLength);
                }
            }

            // For version 6 with 1000 bytes of model data and a 50-byte plugin, the XML starts at
            // 5 + 1000 + 54 = 1059.
            byte[] xmlData = new byte[lFile.Length - (offset + modelDataLength + pluginLength)];

            Array.Copy(lFile, offset + modelDataLength + pluginLength, xmlData, 0, xmlData.Length);

            lFile = xmlData;

            MemoryStream rdr = new MemoryStream(lFile);

            model = Deserialize(rdr);

            rdr.Flush();
            rdr.Close();

            // Spectrum arrays missing from the XML are filled with Spectra. This assigns the same
            // array instance, so those arrays share data with Spectra.
            foreach (TrainingSetRow row in model.TrainingSetRows)
            {
                if (row.AbsorbanceSpectra == null)
                {
                    row.AbsorbanceSpectra = row.Spectra;
                }
                if (row.FirstDerivativeSpectra == null)
                {
                    row.FirstDerivativeSpectra = row.Spectra;
                }
                if (row.SecondDerivativeSpectra == null)
                {
                    row.SecondDerivativeSpectra = row.Spectra;
                }

                // Removes CR and LF characters that may have ended up in names.
                row.Name = row.Name.Replace("\n", "").Replace("\r", "");
            }

            return model;
        }

        /// <summary>
        /// Parses the XML with the same "ModelXML" root override that Serialize uses. It then sets
        /// each row's ModelFile link, and each range's SpectraRangeRow link, to the newly loaded
        /// objects.
        /// </summary>
        static F750ModelFileData Deserialize(Stream aFile)
        {
            XmlRootAttribute xRoot = new XmlRootAttribute();
            xRoot.ElementName = "ModelXML";
            xRoot.IsNullable = true;
            StreamReader rdr = new StreamReader(aFile, Encoding.UTF8);
            XmlSerializer serializer = new XmlSerializer(typeof(F750ModelFileData), xRoot);
            XmlReaderSettings readerSettings = new XmlReaderSettings();
            // DTDs are rejected and, with no resolver, no external resources are fetched while
            // reading.
            readerSettings.DtdProcessing = DtdProcessing.Prohibit;
            readerSettings.XmlResolver = null;
            F750ModelFileData data = (F750ModelFileData)serializer.Deserialize(XmlReader.Create(rdr, readerSettings));

            foreach (TrainingSetRow row in data.TrainingSetRows) row.ModelFile = data;

            foreach (SpectraRangeRow row in data.SpectraRangeRows)
            {
                row.ModelFile = data;

                foreach (SpectraRange range in row.SpectraRanges) range.SpectraRangeRow = row;
            }

            foreach (KnownValueRow row in data.KnownValueRows) row.ModelFile = data;

            return data;
        }

    }
}
