/*
 * Drives the Device View tab of a live MainForm: the default screen's values, adding, dragging,
 * editing and removing elements, rule actions, macro failures, the custom transform and closing.
 * Changes take effect through ReDrawPreview or CompileModelCode. The checks read the preview's
 * child controls by element name, or the static AssemblyUtils arrays after a compile. Each test
 * starts its own form. Only one test changes the working folder, and it sets it back in a finally
 * block.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ModelBuilder.DeviceView;
using ModelBuilder.Utils;
using Xunit;

namespace ModelBuilder.Tests
{
    /// <summary>
    /// The device screen design (Device View tab) and the custom transform macro, both built by
    /// CompileModelCode through CompileAll.bat and run by AssemblyUtils.
    /// </summary>
    public class DeviceViewTests
    {
        /// <summary>
        /// Text of the preview control named after the element. When no control has that name,
        /// reading Text throws NullReferenceException.
        /// </summary>
        static string Preview(MainForm form, string name)
        {
            return App.Get<Control>(form, "picPreview").Controls[name].Text;
        }

        /// <summary>
        /// Runs an Add menu handler and returns the element it appended, which is the list's last
        /// one.
        /// </summary>
        static T Add<T>(MainForm form, string handler) where T : ScreenElement
        {
            App.Call(form, handler, null, EventArgs.Empty);
            return (T)form.currentModel.ScreenElements.Last();
        }

        /// <summary>
        /// Hidden and ElementName line up by index. A name missing from ElementName gives -1, which
        /// makes the indexer throw.
        /// </summary>
        static bool HiddenInPreview(string name)
        {
            return AssemblyUtils.Hidden[Array.IndexOf(AssemblyUtils.ElementName, name)];
        }

        [Fact]
        public void DefaultScreenShowsTheSimulatedDeviceState()
        {
            using (MainForm form = App.Start())
            {
                Assert.True((bool)App.Call(form, "CompileModelCode"));
                App.Call(form, "ReDrawPreview");
                // Values shown from the default simulated state: prediction 12.34, model Moist,
                // fit 0.9876, lot 7 and sample 3.
                Assert.Equal("Prediction Value Name", Preview(form, "PredictionValueLabel"));
                Assert.Equal("12.34", Preview(form, "PredictionValueVariable"));
                Assert.Equal("Moist", Preview(form, "ModelNameVariable"));
                Assert.Equal("0.9876", Preview(form, "ModelFitScoreVariable"));
                Assert.Equal("Lot/Sample: 7/3", Preview(form, "LotAndSampleVariable"));
                Assert.Equal("Created: " + new DateTime(2024, 5, 14, 10, 30, 0), Preview(form, "CreatedDateVariable"));

                ((SimulatedEnvironment)form.currentModel.ScreenElements[0]).Prediction1 = "5.5";
                App.Call(form, "ReDrawPreview");
                // "5.5" is shown with two decimals, as 12.34 was.
                Assert.Equal("5.50", Preview(form, "PredictionValueVariable"));

                // Another working folder, as a file dialog may leave it, still finds the template.
                Environment.CurrentDirectory = Path.GetTempPath();
                // The finally block restores the base directory, so later tests still find files
                // by relative name, such as BlankTransformTemplate.cs.txt.
                try
                {
                    Assert.True((bool)App.Call(form, "CompileModelCode"));
                }
                finally
                {
                    Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
                }
            }
        }

        [Fact]
        public void ElementsAreAddedEditedMovedAndRemoved()
        {
            using (MainForm form = App.Start())
            {
                StaticTextLabel text = Add<StaticTextLabel>(form, "mnuAddStaticText_Click");
                // The new element becomes the property grid's selection.
                Assert.Same(text, App.Get<PropertyGrid>(form, "pgScreenElements").SelectedObject);
                text.Text = "Hello";
                text.Location = new Point(200, 100);
                App.Call(form, "ReDrawPreview");
                Control label = App.Get<Control>(form, "picPreview").Controls[text.Name];
                Assert.Equal("Hello", label.Text);
                Assert.Equal(new Point(200, 100), label.Location);

                // Dragging the label by (10, 20) moves the element.
                App.Call(form, "newLabel_MouseDown", label, new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
                // The mouse went down at (5, 5) and up at (15, 25) in label coordinates. That
                // moves the element from (200, 100) by 10 and 20 to (210, 120).
                App.Call(form, "newLabel_MouseMove", label, new MouseEventArgs(MouseButtons.Left, 0, 15, 25, 0));
                App.Call(form, "newLabel_MouseUp", label, new MouseEventArgs(MouseButtons.Left, 1, 15, 25, 0));
                Assert.Equal(new Point(210, 120), text.Location);
                // Quotes and backslashes are shown as typed; the labels of the last redraw are disposed.
                text.Text = "Say \"hi\" C:\\";
                // This redraw builds new labels, which is why the label found above is disposed
                // afterwards.
                App.Call(form, "ReDrawPreview");
                Assert.Equal("Say \"hi\" C:\\", Preview(form, text.Name));
                Assert.True(label.IsDisposed);

                ProgramVariableLabel variable = Add<ProgramVariableLabel>(form, "mnuAddProgramVariable_Click");
                // Format D1 turns the prediction 12.34 into 12.3.
                variable.Format = "D1";
                variable.Prefix = "P: ";
                RatioIndexLabel ratio = Add<RatioIndexLabel>(form, "mnuAddRatioIndex_Click");
                ratio.Formula = "A[970]/A[300]";
                ratio.Format = "D3";
                Macro macro = Add<Macro>(form, "macroToolStripMenuItem_Click");
                // The macro returns "M: " and twice p[0] with one decimal: 12.34 × 2 = 24.68,
                // shown as 24.7.
                macro.Value = "namespace Plugin { public class %MacroName% { public string Execute(ref float[] p, float[] s, float[] i, int mc, string mn, float[] f, string gps, string fn, System.DateTime dt, string sl, int sn, int ln, float la, float lsd, int fw, float[] a, float[] d1, float[] d2, float[] ms) { return \"M: \" + (p[0] * 2).ToString(\"F1\"); } } }";
                App.Call(form, "ReDrawPreview");
                Assert.Equal("P: 12.3", Preview(form, variable.Name));
                // A[970]/A[300] under the simulated spectrum, to three places.
                Assert.Equal("2.266", Preview(form, ratio.Name));
                Assert.Equal("M: 24.7", Preview(form, macro.Name));
                // Without a format the whole formula's value is shown.
                ratio.Format = "";
                App.Call(form, "ReDrawPreview");
                // An empty string means no error is set on the preview's icon.
                Assert.Equal("", App.Get<ErrorProvider>(form, "errDeviceView").GetError(App.Get<Control>(form, "picPreview")));
                Assert.StartsWith("2.266", Preview(form, ratio.Name));
                // A reference without its closing bracket is reported by the compiler.
                ratio.Formula = "A[970";
                // The broken reference reaches the generated code, so the failure is a C# compiler
                // error shown on the preview icon.
                Assert.False((bool)App.Call(form, "CompileModelCode"));
                Assert.Contains("error CS", App.Get<ErrorProvider>(form, "errDeviceView").GetError(App.Get<Control>(form, "picPreview")));
                // Restored so later compiles in this test succeed.
                ratio.Formula = "A[970]/A[300]";

                // Removal acts on the combo's selected entry, whose index follows ScreenElements.
                App.Get<ToolStripComboBox>(form, "lstScreenElements").SelectedIndex = form.currentModel.ScreenElements.IndexOf(text);
                App.Call(form, "mnuRemoveScreenElement_Click", null, EventArgs.Empty);
                Assert.DoesNotContain(text, form.currentModel.ScreenElements);
                Assert.Null(App.Get<Control>(form, "picPreview").Controls[text.Name]);

                App.Call(form, "mnuLoadDefaultTemplate_Click", null, EventArgs.Empty);
                Assert.Equal(10, form.currentModel.ScreenElements.Count);
                // The ten template elements give nine preview controls.
                Assert.Equal(9, App.Get<Control>(form, "picPreview").Controls.Count);
            }
        }

        [Fact]
        public void RulesBeepOrHideAnElementWhenTheirConditionHolds()
        {
            using (MainForm form = App.Start())
            {
                // A new rule beeps once when Prediction1 > 0.
                ScreenRule rule = Add<ScreenRule>(form, "mnuAddRule_Click");
                // One entry per beep after adding the rule.
                Assert.Equal(new[] { 1 }, AssemblyUtils.Beeps);
                ((ScreenRule.BeepAction)rule.ActionDetails).NumberOfBeeps = 3;
                // NumberOfBeeps takes effect only through the compile.
                Assert.True((bool)App.Call(form, "CompileModelCode"));
                Assert.Equal(new[] { 1, 1, 1 }, AssemblyUtils.Beeps);

                // Changing Action swaps in a HideScreenElementAction, so the cast below needs this
                // assignment first.
                rule.Action = ScreenRule.ScreenRuleActionType.HideScreenElement;
                ((ScreenRule.HideScreenElementAction)rule.ActionDetails).ElementToHide = "PredictionValueLabel";
                Assert.True((bool)App.Call(form, "CompileModelCode"));
                Assert.True(HiddenInPreview("PredictionValueLabel"));
                Assert.False(HiddenInPreview("PredictionValueVariable"));

                // With LessThan, the prediction 12.34 is not below the rule's value, so nothing is
                // hidden.
                rule.Condition = ScreenRule.ScreenRuleConditionType.LessThan;
                Assert.True((bool)App.Call(form, "CompileModelCode"));
                Assert.False(HiddenInPreview("PredictionValueLabel"));

                // A text hidden below a Value above the prediction is hidden, and above it is shown.
                StaticTextLabel text = Add<StaticTextLabel>(form, "mnuAddStaticText_Click");
                ((ScreenRule.HideScreenElementAction)rule.ActionDetails).ElementToHide = text.Name;
                rule.Value = "20";
                // 12.34 is below 20, so LessThan holds and hides the text. With GreaterThan on the
                // next compile it does not hold.
                Assert.True((bool)App.Call(form, "CompileModelCode"));
                Assert.True(HiddenInPreview(text.Name));
                rule.Condition = ScreenRule.ScreenRuleConditionType.GreaterThan;
                Assert.True((bool)App.Call(form, "CompileModelCode"));
                Assert.False(HiddenInPreview(text.Name));

                // A text set Hidden is left out of the screen, so a rule that hides it finds nothing to hide.
                text.Hidden = true;
                // Value 0 makes GreaterThan hold, yet the hidden text is absent from ElementName
                // altogether.
                rule.Value = "0";
                Assert.True((bool)App.Call(form, "CompileModelCode"));
                Assert.DoesNotContain(text.Name, AssemblyUtils.ElementName);
            }
        }

        [Fact]
        public void MacroThatFailsShowsTheCompilerOrRunMessageInTheErrorIcon()
        {
            using (MainForm form = App.Start())
            {
                ErrorProvider errors = App.Get<ErrorProvider>(form, "errDeviceView");
                Control preview = App.Get<Control>(form, "picPreview");
                Macro macro = Add<Macro>(form, "macroToolStripMenuItem_Click");

                // A class body with no valid member fails to compile, and the error names a file
                // called after the macro.
                macro.Value = "namespace Plugin { public class %MacroName% { oops } }";
                Assert.False((bool)App.Call(form, "CompileModelCode"));
                Assert.Contains(macro.Name + ".cs", CompilerUtils.compilerResponse);
                Assert.Contains("error CS", errors.GetError(preview));

                // This Execute compiles but throws when run.
                macro.Value = "namespace Plugin { public class %MacroName% { public string Execute(ref float[] p, float[] s, float[] i, int mc, string mn, float[] f, string gps, string fn, System.DateTime dt, string sl, int sn, int ln, float la, float lsd, int fw, float[] a, float[] d1, float[] d2, float[] ms) { throw new System.Exception(\"no lot\"); } } }";
                Assert.False((bool)App.Call(form, "CompileModelCode"));
                // The run failure's icon text ends with the exception's message.
                Assert.EndsWith("no lot", errors.GetError(preview));
            }
        }

        [Fact]
        public void CustomTransformMacroTransformsEveryRow()
        {
            using (MainForm form = App.Start())
            {
                var row = form.currentModel.TrainingSetRows[0];
                // Ramps starting at 1, 2 and 3, so the compare shows which spectrum the row ends
                // up with.
                row.AbsorbanceSpectra = Enumerable.Range(0, 306).Select(i => 1f + i).ToArray();
                row.FirstDerivativeSpectra = Enumerable.Range(0, 306).Select(i => 2f + i).ToArray();
                row.SecondDerivativeSpectra = Enumerable.Range(0, 306).Select(i => 3f + i).ToArray();
                row.Spectra = row.AbsorbanceSpectra;

                // What the macro editor starts from, saved unchanged: the row takes the second derivative.
                form.currentModel.TransformMacro = File.ReadAllText("BlankTransformTemplate.cs.txt");
                // Reads the template from the working folder, then applies it through the Custom
                // click.
                App.Call(form, "mnuTransformCustom_Click", null, null);

                Assert.True(form.currentModel.TransformMacroEnabled);
                Assert.Equal(row.SecondDerivativeSpectra, form.currentModel.TrainingSetRows[0].Spectra);
                Assert.Equal("Custom", form.currentModel.CurrentSpectraType);
                Assert.True(App.Get<ToolStripMenuItem>(form, "mnuTransformCustom").Checked);
            }
        }

        [Fact]
        public void ClosingAnUnsavedModelClosesWithoutAsking()
        {
            // Not in a using block: Close on an unchanged model must dispose the form without
            // waiting on a question.
            MainForm form = App.Start();
            form.Close();
            Assert.True(form.IsDisposed);
        }
    }
}
