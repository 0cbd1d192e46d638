/*
 * Checks that App.Start opens a blank model with four tabs, one training row, one reference column
 * and a ten-element default screen whose preview shows nine labels.
 */
using System.Linq;
using System.Windows.Forms;
using ModelBuilder.DeviceView;
using ModelBuilder.Utils;
using Xunit;

namespace ModelBuilder.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartOpensBlankModelWithDefaultScreen()
        {
            // The using block disposes the form even when an assert fails.
            using (MainForm form = App.Start())
            {
                TabControl tabs = App.Get<TabControl>(form, "tcModel");
                // Tab texts are trimmed before comparing, so padding around a title doesn't fail
                // the test.
                Assert.Equal(new[] { "Training Set", "Reference Values", "Model Spectra", "Device View" },
                    tabs.TabPages.Cast<TabPage>().Select(p => p.Text.Trim()).ToArray());

                Assert.Single(form.currentModel.TrainingSetRows);
                Assert.Equal("Reference Value #1", form.currentModel.KnownValueColumns.Single().Title);

                Assert.Equal(10, form.currentModel.ScreenElements.Count);
                Assert.IsType<SimulatedEnvironment>(form.currentModel.ScreenElements[0]);
                // The preview shows the default screen's nine labels as the compiled model code lays them out.
                Assert.Equal(9, AssemblyUtils.Text.Length);
                Assert.Contains("PredictionValueVariable", AssemblyUtils.ElementName);
                // Only direct children of picPreview are counted, so the nine labels must sit
                // straight on it.
                Assert.Equal(9, App.Get<Control>(form, "picPreview").Controls.Count);
            }
        }
    }
}
