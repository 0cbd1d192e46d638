using System;

namespace ModelBuilder.DeviceView
{
    /// <summary>
    /// A label showing one of the device program's values.
    /// </summary>
    [Serializable]
    public class ProgramVariableLabel : Label
    {
        /// <summary>
        /// The device program's values; the names are those of the variables in the model code.
        /// </summary>
        public enum ProgramVariableType
        {
            Prediction1, Prediction2, Prediction1Fit, Prediction2Fit, MeasurementNumberAndCount, LotNumber, SampleNumber,
            Prediction1LotAverage, Prediction1LotStandardDeviation, CreatedDateTime, ModelName, SampleNumberAndLotNumber,
            FileName, GPSLocation
        };

        public ProgramVariableType Variable { get; set; } = ProgramVariableType.Prediction1;
        /// <summary>
        /// "D<n>" shows n decimals, "T<n>" cuts the text to n characters; a date takes a date format.
        /// </summary>
        public string Format { get; set; } = "";
        public string Prefix { get; set; } = "";
        public string Suffix { get; set; } = "";
    }
}
