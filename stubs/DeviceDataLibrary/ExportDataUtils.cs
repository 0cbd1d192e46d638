// Stand-in for the device maker's export library (DeviceDataLibrary), which cannot be had. It reads
// the device's training set (.f750ts, version 3 and up) and measurement (.f750dat) export files in
// the plain layout below, one Measurement per record.
//
// Layout, all numbers little-endian (as BinaryWriter writes them):
//   byte     major version: 3 (.f750ts files below 3 are read by the program's own reader)
//   byte     kind: 0 = training set (.f750ts), 1 = measurements (.f750dat)
//   int32    record count n (0 or more), then n records, each:
//     int32    specimen number (0 in measurement files)
//     byte     temperature code: 0 = max, 2 = mid, any other (1) = min
//     int64    created time as DateTime.Ticks (0 = empty record)
//     uint16   first wavelength in nm; point k lies at first + 3k nm
//     uint16   point count p
//     float32  p absorbance values, then p first derivative, then p second derivative values
//     string   file name as BinaryWriter.Write(string): 7-bit encoded byte length, UTF-8 bytes;
//              empty means the name of the file read
//   nothing after the last record.
// A file that breaks the layout throws InvalidDataException.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace DeviceDataLibrary
{
    public static class ExportDataUtils
    {
        /// <summary>
        /// Spectrum transform; each pair of names is one transform.
        /// </summary>
        public enum ExportType
        {
            Absorbance = 0,
            Raw = Absorbance,
            FirstDerivative = 1,
            FirstDeriv = FirstDerivative,
            SecondDerivative = 2,
            SecondDeriv_GainAdj = SecondDerivative
        }

        const byte MajorVersion = 3;

        /// <summary>
        /// Reads every record of a training set (isMeasurement false) or measurement file.
        /// </summary>
        public static List<Measurement> getMeasurements(string file, bool isMeasurement)
        {
            List<Measurement> measurements = new List<Measurement>();
            using (BinaryReader reader = new BinaryReader(File.OpenRead(file), Encoding.UTF8))
            {
                try
                {
                    byte version = reader.ReadByte();
                    if (version != MajorVersion)
                        throw Bad(file, "version " + version + " is not " + MajorVersion);
                    byte kind = reader.ReadByte();
                    if (kind != (isMeasurement ? 1 : 0))
                        throw Bad(file, "kind " + kind + " is not a " + (isMeasurement ? "measurement" : "training set") + " file");
                    int count = reader.ReadInt32();
                    if (count < 0)
                        throw Bad(file, "negative record count");

                    for (int i = 0; i < count; i++)
                    {
                        Measurement m = new Measurement();
                        m.TrainingSetSpecimenNumber = reader.ReadInt32();
                        m.TrainingSetTemp = reader.ReadByte();
                        long ticks = reader.ReadInt64();
                        if (ticks < 0 || ticks > DateTime.MaxValue.Ticks)
                            throw Bad(file, "record " + i + " has a bad created time");
                        m.CreatedDateTime = new DateTime(ticks);
                        m.FirstWavelength = reader.ReadUInt16();
                        int points = reader.ReadUInt16();
                        m.AbsorbanceSpectra = ReadFloats(reader, points);
                        m.FirstDerivativeSpectra = ReadFloats(reader, points);
                        m.SecondDerivativeSpectra = ReadFloats(reader, points);
                        string name = reader.ReadString();
                        m.Filename = name.Length > 0 ? name : Path.GetFileName(file);
                        measurements.Add(m);
                    }
                }
                catch (EndOfStreamException)
                {
                    throw Bad(file, "it is too short");
                }
                if (reader.BaseStream.Position != reader.BaseStream.Length)
                    throw Bad(file, "bytes follow the last record");
            }
            return measurements;
        }

        static float[] ReadFloats(BinaryReader reader, int count)
        {
            float[] values = new float[count];
            for (int i = 0; i < count; i++)
                values[i] = reader.ReadSingle();
            return values;
        }

        static InvalidDataException Bad(string file, string reason)
        {
            return new InvalidDataException("Not a device export file (" + reason + "): " + file);
        }
    }

    public class Common
    {
        public string Filename { get; set; }
    }

    /// <summary>
    /// One record of an export file: a spectrum in three transforms.
    /// </summary>
    public class Measurement : Common
    {
        public byte TrainingSetTemp { get; set; }
        public int TrainingSetSpecimenNumber { get; set; }
        public DateTime CreatedDateTime { get; set; }
        public ushort FirstWavelength { get; set; }
        public float[] AbsorbanceSpectra { get; set; }
        public float[] FirstDerivativeSpectra { get; set; }
        public float[] SecondDerivativeSpectra { get; set; }
    }
}
