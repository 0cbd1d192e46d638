using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DeviceDataLibrary;
using ModelBuilder.Data;
using Xunit;

namespace ModelBuilder.Tests
{
    /// <summary>
    /// Small device files written for the tests.
    /// </summary>
    static class DeviceFiles
    {
        const int Record = 16383;

        /// <summary>
        /// Old-format training set as F750ModelFileData.ImportTrainingSet reads it: version byte 2, a
        /// 16-bit specimen count, then three records per specimen from byte 2 on. Each record holds
        /// a sign date (ticks from 1601; none in the records listed as empty), an empty ID, 301
        /// points from 300 nm and, after the 10 KiB buffer, the values OldValue(record, point).
        /// </summary>
        public static string OldTrainingSet(int specimens, params int[] emptyRecords)
        {
            byte[] file = new byte[2 + specimens * 3 * Record];
            file[0] = 2;
            BitConverter.GetBytes((ushort)specimens).CopyTo(file, 1);
            long signDate = new DateTime(2020, 5, 1).Ticks - new DateTime(1601, 1, 1).Ticks;
            for (int j = 0; j < specimens * 3; j++)
            {
                if (emptyRecords.Contains(j)) continue;
                int i = 2 + j * Record + 2;
                BitConverter.GetBytes(signDate).CopyTo(file, i);
                i += 8 + 1;
                foreach (ushort v in new ushort[] { 300, 1200, 300, 301 })
                {
                    BitConverter.GetBytes(v).CopyTo(file, i);
                    i += 2;
                }
                i += 16 + 10240 + 301 * 4;
                for (int k = 0; k < 301; k++)
                    BitConverter.GetBytes(OldValue(j, k)).CopyTo(file, i + 4 * k);
            }
            return Write("old.f750ts", file);
        }

        public static float OldValue(int record, int point)
        {
            return record + point / 1024f;
        }

        /// <summary>
        /// Export file in the DeviceDataLibrary stand-in's layout: each record is (specimen, temperature
        /// code, year of its created time, 0 for none); three points from 300 nm, absorbance 1.5,
        /// 2.5, 3.5, first derivative 10 more, second derivative 20 more.
        /// </summary>
        public static string Export(string name, bool measurements, params int[][] records)
        {
            using (MemoryStream stream = new MemoryStream())
            using (BinaryWriter writer = new BinaryWriter(stream))
            {
                writer.Write((byte)3);
                writer.Write((byte)(measurements ? 1 : 0));
                writer.Write(records.Length);
                foreach (int[] r in records)
                {
                    writer.Write(r[0]);
                    writer.Write((byte)r[1]);
                    writer.Write(r[2] == 0 ? 0L : new DateTime(r[2], 3, 1).Ticks);
                    writer.Write((ushort)300);
                    writer.Write((ushort)3);
                    foreach (float offset in new float[] { 0, 10, 20 })
                        for (int k = 0; k < 3; k++)
                            writer.Write(1.5f + k + offset);
                    writer.Write("");
                }
                writer.Flush();
                return Write(name, stream.ToArray());
            }
        }

        public static string Write(string name, byte[] data)
        {
            string dir = Path.Combine(Path.GetTempPath(), "imp-tests");
            Directory.CreateDirectory(dir);
            string path = Path.Combine(dir, name);
            File.WriteAllBytes(path, data);
            return path;
        }

        public static string Write(string name, string text)
        {
            return Write(name, System.Text.Encoding.ASCII.GetBytes(text));
        }
    }

    public class ImportTests
    {
        static string[] NamesAndNumbers(F750ModelFileData model)
        {
            return model.TrainingSetRows.Select(r => r.Name + " " + r.SpecimenNumber).ToArray();
        }

        [Fact]
        public void OldTrainingSetCountsAndExcludesEmptyRecordsNamesSpecimensAndPlacesSpectra()
        {
            // Three specimens; record 4 (specimen 2, Mid) and record 8 (specimen 3, Max) are empty.
            string path = DeviceFiles.OldTrainingSet(3, 4, 8);
            F750ModelFileData model = new F750ModelFileData();
            Assert.Equal(2, model.GetEmptyTrainingSetRowCount(path));

            // As the import calls it after "exclude these empty records?" Yes, numbering after
            // specimen 10.
            model.ImportTrainingSet(path, true, true, 2, 10);
            Assert.Equal(new[] { "Min Temp 11", "Mid Temp 11", "Max Temp 11", "Min Temp 12", "Max Temp 12", "Min Temp 13", "Mid Temp 13" },
                NamesAndNumbers(model));
            // Record 5: 300 nm is position 5; positions below 20 stay 0.
            float[] spectra = model.TrainingSetRows[4].Spectra;
            Assert.Equal(0, spectra[19]);
            Assert.Equal(DeviceFiles.OldValue(5, 15), spectra[20]);
            Assert.Equal(DeviceFiles.OldValue(5, 300), spectra[305]);
            Assert.Equal(spectra, model.TrainingSetRows[4].SecondDerivativeSpectra);

            // Answering No keeps the empty records; without overwrite they are added.
            model.ImportTrainingSet(path, false, false, 2, 0);
            Assert.Equal(16, model.TrainingSetRows.Count);
            Assert.Equal("Mid Temp 2", NamesAndNumbers(model)[11]);
            Assert.All(model.TrainingSetRows[11].Spectra, v => Assert.Equal(0, v));
        }

        [Fact]
        public void OldTrainingSetReadsRecordsOfEveryVersionByteAndFirstPoint()
        {
            // After the first record, each record starts with 1 and its sign date's low byte is 0,
            // so it keeps the offset of the record before; record 2 is empty and left out.
            byte[] file = File.ReadAllBytes(DeviceFiles.OldTrainingSet(2, 2));
            for (int j = 1; j < 6; j++)
                file[2 + j * 16383] = 1;
            F750ModelFileData model = new F750ModelFileData();
            model.ImportTrainingSet(DeviceFiles.Write("versions.f750ts", file), true, true, 2, 0);
            Assert.Equal(new[] { "Min Temp 1", "Mid Temp 1", "Min Temp 2", "Mid Temp 2", "Max Temp 2" }, NamesAndNumbers(model));
            Assert.Equal(DeviceFiles.OldValue(5, 300), model.TrainingSetRows[4].Spectra[305]);

            // A first point of 301 nm, between two model wavelengths, starts at 300 nm's position.
            file = File.ReadAllBytes(DeviceFiles.OldTrainingSet(1));
            BitConverter.GetBytes((ushort)301).CopyTo(file, 2 + 15);
            model.ImportTrainingSet(DeviceFiles.Write("offgrid.f750ts", file), true, true, 2, 0);
            Assert.Equal(DeviceFiles.OldValue(0, 15), model.TrainingSetRows[0].Spectra[20]);
        }

        [Fact]
        public void ExportFilesGiveEachTransformsSpectraAtTheirWavelengths()
        {
            string ts = DeviceFiles.Export("v3.f750ts", false, new[] { 7, 2, 2021 }, new[] { 7, 0, 0 }, new[] { 8, 1, 2021 });
            F750ModelFileData model = new F750ModelFileData();
            // The import passes Raw, FirstDeriv or SecondDeriv_GainAdj as the checked transform.
            ExportDataUtils.ExportType[] types = { ExportDataUtils.ExportType.Raw, ExportDataUtils.ExportType.FirstDeriv, ExportDataUtils.ExportType.SecondDeriv_GainAdj };
            for (int t = 0; t < types.Length; t++)
            {
                model.ImportTrainingSetV2(types[t], false, new[] { ts }, true, true, t, 0);
                Assert.Equal(new[] { "Mid Temp 7", "Min Temp 8" }, NamesAndNumbers(model));
                float[] spectra = model.TrainingSetRows[1].Spectra;
                Assert.NotNull(spectra);
                Assert.Equal(new[] { 0, 1.5f + 10 * t, 2.5f + 10 * t, 3.5f + 10 * t, 0 }, spectra.Skip(4).Take(5).ToArray());
            }

            // Auto-increment after specimen 100 adds it to the file's numbers.
            model.ImportTrainingSetV2(ExportDataUtils.ExportType.Raw, false, new[] { ts }, false, true, 0, 100);
            Assert.Equal(new[] { "Mid Temp 107", "Min Temp 108" }, NamesAndNumbers(model).Skip(2).ToArray());

            // A .f750dat keeps its empty records (the import does not ask), names rows by file and
            // numbers them 0.
            string dat = DeviceFiles.Export("m.f750dat", true, new[] { 0, 1, 2021 }, new[] { 0, 1, 0 });
            model.ImportTrainingSetV2(ExportDataUtils.ExportType.Raw, true, new[] { dat }, false, false, 0, 100);
            Assert.Equal(new[] { "m.f750dat 0", "m.f750dat 0" }, NamesAndNumbers(model).Skip(4).ToArray());
            Assert.Equal(1.5f, model.TrainingSetRows[5].Spectra[5]);
        }

        [Fact]
        public void AnUnreadableTrainingSetFileLeavesTheFormEnabled()
        {
            using (MainForm form = App.Start())
            {
                // A version 3 file cut off after its record count.
                string path = DeviceFiles.Write("cut.f750ts", new byte[] { 3, 0, 5, 0, 0, 0 });
                FileDialog dialog = App.Get<FileDialog>(form, "importTrainingSetDialog");
                Assert.Throws<InvalidDataException>(() => App.Answering(dialog, path, DialogResult.Yes,
                    () => App.Call(form, "mnuImportTrainingSet_Click", null, EventArgs.Empty)));
                Assert.True(form.Enabled);
                Assert.False(form.UseWaitCursor);
            }
        }

        /// <summary>
        /// Holds Ctrl down in Mono's X11 keyboard state, which Control.ModifierKeys reads.
        /// </summary>
        static void HoldCtrl(bool down)
        {
            object keyboard = typeof(Control).Assembly.GetType("System.Windows.Forms.XplatUIX11")
                .GetField("Keyboard", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            byte[] keys = (byte[])keyboard.GetType().GetField("key_state_table", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(keyboard);
            keys[(int)Keys.ControlKey] = (byte)(down ? 0x80 : 0);
        }

        /// <summary>
        /// Paints the spectra graph and returns the highest curve pixel below the wavelength strip.
        /// </summary>
        static Point TopCurvePixel(MainForm form)
        {
            using (Bitmap bitmap = App.PaintSpectraGraph(form))
            {
                for (int y = 40; y < bitmap.Height; y++)
                    for (int x = 0; x < bitmap.Width; x++)
                        if (bitmap.GetPixel(x, y).GetBrightness() > 0.35f)
                            return new Point(x, y);
            }
            return Point.Empty;
        }

        [Fact]
        public void ImportedRowsFillTheGridAndTheGraphWhereCtrlClickSelectsACurve()
        {
            using (MainForm form = App.Start())
            {
                // Specimen 2's spectrum peaks at 750 nm; the others are flat at 0.
                float[] flat = new float[306];
                float[] peak = flat.Select((v, i) => (float)Math.Exp(-Math.Pow((i - 155) / 8.0, 2))).ToArray();
                form.currentModel.TrainingSetRows.Clear();
                for (int i = 0; i < 4; i++)
                    form.currentModel.TrainingSetRows.Add(new TrainingSetRow { SpecimenNumber = i + 1, Name = "Min Temp", SecondDerivativeSpectra = i == 1 ? peak : flat, Spectra = i == 1 ? peak : flat });
                // As the import does it, with the form disabled.
                form.Enabled = false;
                App.Call(form, "UpdateUIWithModel");
                form.Enabled = true;
                form.RenderSpectraGraph();
                DataGridView grid = App.Get<DataGridView>(form, "gridTrainingSet");
                Assert.Equal(5, grid.Rows.Count);
                Assert.Equal("2", grid[1, 1].Value);
                Assert.Equal(peak[155].ToString(), grid[158, 1].Value);

                Point top = TopCurvePixel(form);
                Assert.NotEqual(Point.Empty, top);
                // Ctrl+click on the peak selects its row; a click under it, on no curve, changes nothing.
                HoldCtrl(true);
                try
                {
                    App.Call(form, "picSpectraGraph_MouseUp", null, new MouseEventArgs(MouseButtons.Left, 1, top.X, top.Y, 0));
                    App.Call(form, "picSpectraGraph_MouseUp", null, new MouseEventArgs(MouseButtons.Left, 1, top.X, top.Y + 40, 0));
                }
                finally
                {
                    HoldCtrl(false);
                }
                Assert.Equal(new[] { 1 }, grid.SelectedRows.Cast<DataGridViewRow>().Select(r => r.Index).ToArray());

                // Excluding the row through its check box takes its curve out of the graph.
                grid.CurrentCell = grid[0, 1];
                App.Call(form, "gridTrainingSet_CellClick", grid, new DataGridViewCellEventArgs(0, 1));
                Assert.True(form.currentModel.TrainingSetRows[1].Exclude);
                Assert.Equal(Point.Empty, TopCurvePixel(form));
            }
        }

        [Fact]
        public void SpectraGraphDrawsPositiveSpectraInItsLayerRisingWithTheirValues()
        {
            F750ModelFileData model = new F750ModelFileData();
            // Absorbance is positive; this spectrum rises from 1 to 2 across the wavelengths.
            model.TrainingSetRows.Add(new TrainingSetRow { Spectra = Enumerable.Range(0, 306).Select(i => 1 + i / 305f).ToArray() });
            using (ModelBuilder.Controls.SpectraGraph graph = new ModelBuilder.Controls.SpectraGraph())
            {
                graph.InitImages(612, 300);
                graph.UpdateSpectra(model, new Guid[0], new Color[1]);
                Bitmap layer = App.Get<Bitmap>(graph, "spectraLayer");
                // The top curve pixel of a column, -1 if the column shows only the background.
                Func<int, int> curveY = x => Enumerable.Range(0, layer.Height).Where(y => layer.GetPixel(x, y).ToArgb() != Color.SlateGray.ToArgb()).DefaultIfEmpty(-1).First();
                int left = curveY(100), right = curveY(500);
                Assert.True(right > 0 && left > right, left + " " + right);
            }
        }
    }
}
