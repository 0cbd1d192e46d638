/*
 * Turns the model's screen elements into C# source, compiles it and runs the result to draw the
 * device preview. CompileModelCode sorts the elements into the model's per-kind collections, then
 * walks them in alphabetical name order. Labels fill parallel lists of text, position, font and
 * alignment, and screen rules become if-blocks. The lists, rule blocks and macro calls are joined
 * into one code block that replaces %ModelCode% in a template file. The source files are written
 * next to the executable and compiled, and any compile or run error is shown as an error icon on
 * the preview picture.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

using ModelBuilder.Data;
using ModelBuilder.DeviceView;
using ModelBuilder.Dialogs;
using ModelBuilder.Utils;

namespace ModelBuilder
{
  public partial class MainForm : Form
  {
    #region Private Methods
    /// <summary>
    /// Returns true only when the generated code both compiles and runs. On either failure it
    /// leaves an error icon on picPreview and returns false. It rebuilds everything from
    /// currentModel.ScreenElements on each call.
    /// </summary>
    private bool CompileModelCode()
    {
      bool compileSucceeded = false;

      //Initializations
      List<string> texts = new List<string>();
      // Parallel lists, one entry per emitted label, all at the same index. The output loop walks
      // them by texts.Count, so every label branch must add exactly one entry to each list.
      List<int> lefts = new List<int>();
      List<int> tops = new List<int>();
      List<int> fontSizes = new List<int>();
      List<bool> alignRights = new List<bool>();
      List<string> elementNames = new List<string>();
      List<bool> hidden = new List<bool>();
      List<string> ruleIfs = new List<string>();
      List<string> ruleBlocks = new List<string>();
      // These collections are cleared and refilled on every compile. SimulatedEnvironment is not
      // cleared; it is only replaced when such an element is found.
      currentModel.ScreenRules.Clear();
      currentModel.StaticTextLabels.Clear();
      currentModel.ProgramVariableLabels.Clear();
      currentModel.Macros.Clear();
      currentModel.RatioIndices.Clear();
      foreach (ScreenElement se in currentModel.ScreenElements)
      {
        // Exact type checks are used, so a subclass of one of these types matches none of them and
        // is not collected.
        if (se.GetType() == typeof(ScreenRule))
          currentModel.ScreenRules.Add((ScreenRule)se);
        else if (se.GetType() == typeof(Macro))
          currentModel.Macros.Add((Macro)se);
        else if (se.GetType() == typeof(ProgramVariableLabel))
          currentModel.ProgramVariableLabels.Add((ProgramVariableLabel)se);
        else if (se.GetType() == typeof(StaticTextLabel))
          currentModel.StaticTextLabels.Add((StaticTextLabel)se);
        else if (se.GetType() == typeof(SimulatedEnvironment))
          currentModel.SimulatedEnvironment = (SimulatedEnvironment)se;
        else if (se.GetType() == typeof(RatioIndexLabel))
          currentModel.RatioIndices.Add((RatioIndexLabel)se);
      }

      // Sort the screen elements by name
      string[] instantiationOrderedNames = new string[lstScreenElements.Items.Count];
      // The list box items are taken to be the element names in the same order as
      // currentModel.ScreenElements; one copy keeps that order and the other is sorted.
      string[] alphabeticalOrderedNames = new string[lstScreenElements.Items.Count];
      lstScreenElements.Items.CopyTo(instantiationOrderedNames, 0);
      lstScreenElements.Items.CopyTo(alphabeticalOrderedNames, 0);
      Array.Sort(alphabeticalOrderedNames, StringComparer.InvariantCulture);
      List<ScreenElement> sortedScreenElements = new List<ScreenElement>();
      for (int i = 0; i < alphabeticalOrderedNames.Length; i++)
      {
        // Each sorted name is mapped back to its position in the unsorted copy to fetch the
        // matching element. For duplicate names IndexOf returns the first match, so that element
        // is added once for each duplicate.
        sortedScreenElements.Add(currentModel.ScreenElements[Array.IndexOf(instantiationOrderedNames, alphabeticalOrderedNames[i])]);
      }

      // MacroCode holds one entry per emitted Macro label, empty when the macro has no Value.
      // numBeeps and numMacros are running counts that give array slots across all rules and
      // macros.
      List<string> MacroCode = new List<string>();
      int numBeeps = 0, numMacros = 0;
      foreach (ScreenElement se in sortedScreenElements)
      {
        if (se.GetType() == typeof(ScreenRule))
        {
          ScreenRule sr = (ScreenRule)se;
          bool hideRule = false;
          string ruleIf = "";
          // Builds the parenthesised condition. For example, Variable Prediction1, GreaterThan and
          // Value 5 give "(Prediction1 > 5)".
          ruleIf += "(" + sr.Variable;
          if (sr.Condition == ScreenRule.ScreenRuleConditionType.GreaterThan)
            ruleIf += " > ";
          else if (sr.Condition == ScreenRule.ScreenRuleConditionType.LessThan)
            ruleIf += " < ";
          else if (sr.Condition == ScreenRule.ScreenRuleConditionType.DoesNotEqual)
            ruleIf += " != ";
          else if (sr.Condition == ScreenRule.ScreenRuleConditionType.Equals)
            ruleIf += " == ";
          // Numeric variables take the value unquoted. CreatedDateTime wraps it in
          // DateTime.Parse(...), and every other variable compares against a quoted string
          // literal.
          if (sr.Variable == ProgramVariableLabel.ProgramVariableType.Prediction1 ||
              sr.Variable == ProgramVariableLabel.ProgramVariableType.Prediction2 ||
              sr.Variable == ProgramVariableLabel.ProgramVariableType.Prediction1Fit ||
              sr.Variable == ProgramVariableLabel.ProgramVariableType.Prediction2Fit ||
              sr.Variable == ProgramVariableLabel.ProgramVariableType.MeasurementNumberAndCount ||
              sr.Variable == ProgramVariableLabel.ProgramVariableType.LotNumber ||
              sr.Variable == ProgramVariableLabel.ProgramVariableType.SampleNumber ||
              sr.Variable == ProgramVariableLabel.ProgramVariableType.Prediction1LotAverage ||
              sr.Variable == ProgramVariableLabel.ProgramVariableType.Prediction1LotStandardDeviation)
            ruleIf += sr.Value + ")";
          else if (sr.Variable == ProgramVariableLabel.ProgramVariableType.CreatedDateTime)
            ruleIf += "DateTime.Parse(" + sr.Value + "))";
          else
            ruleIf += "\"" + sr.Value + "\")";
          string ruleBlock = "";
          if (sr.Action == ScreenRule.ScreenRuleActionType.Beep)
          {
            // Each beep takes the next global slot. Two rules with 2 and 3 beeps fill Beeps[0..1]
            // and Beeps[2..4], and numBeeps (5) later sizes the array.
            for (int i = 0; i < ((ScreenRule.BeepAction)sr.ActionDetails).NumberOfBeeps; i++)
            {
              numBeeps++;
              ruleBlock += "\t\t\tBeeps[" + (numBeeps - 1) + "] = " + ((ScreenRule.BeepAction)sr.ActionDetails).BeepDuration + ";\r\n";
            }
          }
          else if (sr.Action == ScreenRule.ScreenRuleActionType.HideScreenElement)
          {
            // A hide action with no target is dropped: hideRule keeps both its condition and its
            // block out of the output.
            if (((ScreenRule.HideScreenElementAction)sr.ActionDetails).ElementToHide == null)
            {
              hideRule = true;
            }
            else
            {
              // Looks up the target by name at run time in the generated ElementName array. If no
              // label with that name was emitted, such as a hidden non-macro label, the index is
              // -1 and nothing is hidden.
              ruleBlock += "\t\tint elementNameIndex = Array.IndexOf(ElementName, \"" + ((ScreenRule.HideScreenElementAction)sr.ActionDetails).ElementToHide.ToString() + "\");\r\n";
              ruleBlock += "\t\tif (elementNameIndex > -1) Hidden[elementNameIndex] = true;\r\n";
            }
          }
          // ruleIfs and ruleBlocks are added together so that index i pairs a condition with its
          // block when they are written out.
          if (!hideRule)
          {
            ruleIfs.Add(ruleIf);
            ruleBlocks.Add(ruleBlock);
          }
        }
        else if (se.GetType().BaseType == typeof(ModelBuilder.DeviceView.Label))
        {
          // Only direct subclasses of Label get here. Non-macro labels marked Hidden are left out
          // entirely, while macros are always emitted with their own Hidden flag.
          ModelBuilder.DeviceView.Label label = (ModelBuilder.DeviceView.Label)se;
          if (((se.GetType() != typeof(Macro) && label.Hidden == false) || (se.GetType() == typeof(Macro))))
          {
            elementNames.Add(label.Name);
            hidden.Add(label.Hidden);
            // Font sizes are written as numbers: Large 3, Medium 2, anything else 1.
            if (label.FontSize == FontType.Large)
              fontSizes.Add(3);
            else if (label.FontSize == FontType.Medium)
              fontSizes.Add(2);
            else
              fontSizes.Add(1);
            if (label.Alignment == AlignmentType.Right)
              alignRights.Add(true);
            else
              alignRights.Add(false);
            if (label.GetType() == typeof(StaticTextLabel))
            {
              // Backslashes are escaped before quotes. In the other order, the backslash added in
              // front of each quote would be doubled again and break the literal.
              texts.Add("\"" + ((StaticTextLabel)label).Text.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"");
              lefts.Add(label.Location.X);
              tops.Add(label.Location.Y);
            }
            else if (label.GetType() == typeof(Macro))
            {
              // A macro gets an empty text slot that its generated Execute call later fills. It
              // stays empty when the macro has no Value.
              texts.Add("\"\"");
              lefts.Add(label.Location.X);
              tops.Add(label.Location.Y);
              string macroCode = "";
              if (((Macro)label).Value != null)
              {
                // The local variable is the lower-cased macro name holding a new Plugin.<Name>.
                // Two macros whose names differ only in case would declare the same local twice.
                macroCode = "\t\tPlugin." + ((Macro)label).Name + " " + ((Macro)label).Name.ToLower() + " = new Plugin." + ((Macro)label).Name + "();\r\n";
                // texts.Count - 1 is the index of the placeholder just added, so the macro result
                // lands in this label's own Text slot.
                macroCode += "\t\tText[" + (texts.Count - 1) + "] = " + ((Macro)label).Name.ToLower() + ".Execute(ref Predictions, PredictionCorrectionSlopes, PredictionCorrectionIntercepts, MeasurementNumberAndCount, ModelName, ModelFits, GPSLocation, FileName, CreatedDateTime, SampleNumberAndLotNumber, SampleNumber, LotNumber, Prediction1LotAverage, Prediction1LotStandardDeviation, FirstWavelength, AbsorbanceSpectra, FirstDerivativeSpectra, SecondDerivativeSpectra, MacroSpectra);\r\n";
                if (((Macro)label).Save)
                {
                  // Saved macros take consecutive MacroNames/MacroValues slots in emit order, and
                  // numMacros later sizes both arrays.
                  macroCode += "\t\tMacroNames[" + numMacros + "] = \"" + ((Macro)label).Name + "\";\r\n";
                  macroCode += "\t\tMacroValues[" + numMacros + "] = Text[" + (texts.Count - 1) + "];\r\n";
                  numMacros++;
                }
              }
              MacroCode.Add(macroCode);
            }
            else if (label.GetType() == typeof(ProgramVariableLabel))
            {
              lefts.Add(label.Location.X);
              tops.Add(label.Location.Y);
              bool formatFailed = false;
              // With a non-blank Format, the first character is dropped and the rest is pasted in
              // as the second argument of a generated Format call. For example, Format "F2" on
              // Prediction1 yields Format(Predictions[0],2).
              if (((ProgramVariableLabel)label).Format.Trim().Length != 0)
              {
                if (((ProgramVariableLabel)label).Variable == ProgramVariableLabel.ProgramVariableType.CreatedDateTime)
                {
                  try
                  {
                    // Prefix and suffix are embedded between marker characters in the generated
                    // string. Only CreatedDateTime passes the whole Format to ToString in the
                    // generated code.
                    texts.Add("\"前" + ((ProgramVariableLabel)label).Prefix + "前\" + " + ((ProgramVariableLabel)label).Variable + ".ToString(\"" + ((ProgramVariableLabel)label).Format + "\") + \"后" + ((ProgramVariableLabel)label).Suffix + "后\"");
                  }
                  catch (Exception ex)
                  {
                    formatFailed = true;
                  }
                }
                else if (((ProgramVariableLabel)label).Variable == ProgramVariableLabel.ProgramVariableType.Prediction1 ||
                         ((ProgramVariableLabel)label).Variable == ProgramVariableLabel.ProgramVariableType.Prediction2)
                {
                  try
                  {
                    // The slot comes from the enum name: "Prediction2" loses "Prediction", leaving
                    // "2", and 2 - 1 gives Predictions[1].
                    texts.Add("\"前" + ((ProgramVariableLabel)label).Prefix + "前\" + Format(Predictions[" + (int.Parse(((ProgramVariableLabel)label).Variable.ToString().Replace("Prediction", "")) - 1) + "]," + ((ProgramVariableLabel)label).Format.Substring(1) + ") + \"后" + ((ProgramVariableLabel)label).Suffix + "后\"");
                  }
                  catch (Exception ex)
                  {
                    formatFailed = true;
                  }
                }
                else if (((ProgramVariableLabel)label).Variable == ProgramVariableLabel.ProgramVariableType.Prediction1Fit ||
                         ((ProgramVariableLabel)label).Variable == ProgramVariableLabel.ProgramVariableType.Prediction2Fit)
                {
                  try
                  {
                    texts.Add("\"前" + ((ProgramVariableLabel)label).Prefix + "前\" + Format(ModelFits[" + (int.Parse(((ProgramVariableLabel)label).Variable.ToString().Replace("Prediction", "").Replace("Fit", "")) - 1) + "]," + ((ProgramVariableLabel)label).Format.Substring(1) + ") + \"后" + ((ProgramVariableLabel)label).Suffix + "后\"");
                  }
                  catch (Exception ex)
                  {
                    formatFailed = true;
                  }
                }
                else if (((ProgramVariableLabel)label).Variable == ProgramVariableLabel.ProgramVariableType.LotNumber ||
                         ((ProgramVariableLabel)label).Variable == ProgramVariableLabel.ProgramVariableType.MeasurementNumberAndCount ||
                         ((ProgramVariableLabel)label).Variable == ProgramVariableLabel.ProgramVariableType.SampleNumber ||
                         ((ProgramVariableLabel)label).Variable == ProgramVariableLabel.ProgramVariableType.Prediction1LotStandardDeviation ||
                         ((ProgramVariableLabel)label).Variable == ProgramVariableLabel.ProgramVariableType.Prediction1LotAverage)
                {
                  try
                  {
                    texts.Add("\"前" + ((ProgramVariableLabel)label).Prefix + "前\" + Format(" + ((ProgramVariableLabel)label).Variable + "," + ((ProgramVariableLabel)label).Format.Substring(1) + ") + \"后" + ((ProgramVariableLabel)label).Suffix + "后\"");
                  }
                  catch (Exception ex)
                  {
                    formatFailed = true;
                  }
                }
                else
                {
                  try
                  {
                    texts.Add("\"前" + ((ProgramVariableLabel)label).Prefix + "前\" + Format(" + ((ProgramVariableLabel)label).Variable + "," + ((ProgramVariableLabel)label).Format.Substring(1) + ") + \"后" + ((ProgramVariableLabel)label).Suffix + "后\"");
                  }
                  catch (Exception ex)
                  {
                    formatFailed = true;
                  }
                }
              }
              else
              {
                // With no Format, values are concatenated as is. Prediction and fit values are
                // indexed the same way as above ("Prediction2Fit" gives ModelFits[1]), and all
                // other variables use ToString().
                if (((ProgramVariableLabel)label).Variable == ProgramVariableLabel.ProgramVariableType.Prediction1 ||
                    ((ProgramVariableLabel)label).Variable == ProgramVariableLabel.ProgramVariableType.Prediction2)
                {
                  try
                  {
                    texts.Add("\"前" + ((ProgramVariableLabel)label).Prefix + "前\" + Predictions[" + (int.Parse(((ProgramVariableLabel)label).Variable.ToString().Replace("Prediction", "")) - 1) + "] + \"后" + ((ProgramVariableLabel)label).Suffix + "后\"");
                  }
                  catch (Exception ex)
                  {
                    formatFailed = true;
                  }
                }
                else if (((ProgramVariableLabel)label).Variable == ProgramVariableLabel.ProgramVariableType.Prediction1Fit ||
                         ((ProgramVariableLabel)label).Variable == ProgramVariableLabel.ProgramVariableType.Prediction2Fit)
                {
                  try
                  {
                    texts.Add("\"前" + ((ProgramVariableLabel)label).Prefix + "前\" + ModelFits[" + (int.Parse(((ProgramVariableLabel)label).Variable.ToString().Replace("Prediction", "").Replace("Fit", "")) - 1) + "] + \"后" + ((ProgramVariableLabel)label).Suffix + "后\"");
                  }
                  catch (Exception ex)
                  {
                    formatFailed = true;
                  }
                }
                else
                  texts.Add("\"前" + ((ProgramVariableLabel)label).Prefix + "前\" + " + ((ProgramVariableLabel)label).Variable + ".ToString() + \"后" + ((ProgramVariableLabel)label).Suffix + "后\"");
              }
            }
            else if (label.GetType() == typeof(RatioIndexLabel))
            {
              lefts.Add(label.Location.X);
              tops.Add(label.Location.Y);
              // The formula is C# text pasted into the generated code, after every A[n] reference
              // is rewritten as an AbsorbanceSpectra index.
              string formula = ((RatioIndexLabel)label).Formula;
              string AprependString = "AbsorbanceSpectra[";
              string AappendString = "]";
              string AstartMarker = "A[";
              string AendMarker = "]";

              // The search restarts from the start of the rewritten formula each time. The
              // replacement contains no "A[", so each pass removes one reference and the loop
              // ends.
              int AstartIndex = formula.IndexOf(AstartMarker);
              while (AstartIndex > -1) {
                  int AendIndex = formula.IndexOf(AendMarker, AstartIndex);
                  // An unclosed reference is left as written, so the compiler reports it.
                  if (AendIndex == -1)
                      break;
                  // The text between "A[" and the next "]" is taken as the wavelength.
                  string AorigNum = formula.Substring(AstartIndex + AstartMarker.Length, AendIndex - (AstartIndex + AstartMarker.Length));
                  int Anum=0;
                  if (int.TryParse(AorigNum, out Anum)) {
                      if (Anum % 3 == 0) {
                          // NOOP
                      }
                      else
                      {
                          //for some reason, we have to have A2 transformed into AbsorbanceSpectra[0] instead of absorbSpectra[2]
                          int Amult = (int)(Anum / 3.0f);
                          // Non-multiples of 3 are rounded down to one. For example, A[1450] gives
                          // 1450 % 3 = 1, Amult = 483 and Anum = 1449.
                          Anum = 3 * Amult;
                      }
                  }
                  else {
                      // A reference that is not an integer becomes -1.
                      Anum = -1;
                  }
                  // The index is computed at run time from the generated FirstWavelength. With
                  // FirstWavelength 900, A[1449] reads AbsorbanceSpectra[183].
                  string Anew = AprependString + "((" + Anum + " - FirstWavelength) / 3)" + AappendString;
                  formula = formula.Substring(0, AstartIndex) + Anew + formula.Substring(AendIndex + AendMarker.Length);

                  AstartIndex = formula.IndexOf(AstartMarker);
              }

              bool formatFailed = false;
              // Same Format convention as program variables: the first character is dropped and
              // the rest becomes the second Format argument.
              if (((RatioIndexLabel)label).Format.Trim().Length != 0)
              {
                  try
                  {
                      texts.Add("\"前" + ((RatioIndexLabel)label).Prefix + "前\" + Format(" + formula + "," + ((RatioIndexLabel)label).Format.Substring(1) + ") + \"后" + ((RatioIndexLabel)label).Suffix + "后\"");
                  }
                  catch (Exception ex)
                  {
                      formatFailed = true;
                  }
              }
              // A blank Format, or a failed formatted attempt, falls back to the formula's
              // ToString.
              if (formatFailed || ((RatioIndexLabel)label).Format.Trim().Length == 0)
              {
                  texts.Add("\"前" + ((RatioIndexLabel)label).Prefix + "前\" + (" + formula + ").ToString() + \"后" + ((RatioIndexLabel)label).Suffix + "后\"");
              }
            }
              
          }
        }
      }

      //Build the final output
      string codeToReplaceIn = "";
      // Every generated array is sized from its list or counter before any element is assigned.
      codeToReplaceIn += "\t\tHidden = new bool[" + hidden.Count + "];\r\n";
      codeToReplaceIn += "\t\tElementName = new string[" + elementNames.Count + "];\r\n";
      codeToReplaceIn += "\t\tText = new string[" + texts.Count + "];\r\n";
      codeToReplaceIn += "\t\tLeft = new int[" + lefts.Count + "];\r\n";
      codeToReplaceIn += "\t\tTop = new int[" + tops.Count + "];\r\n";
      codeToReplaceIn += "\t\tFontSize = new int[" + fontSizes.Count + "];\r\n";
      codeToReplaceIn += "\t\tAlignRight = new bool[" + alignRights.Count + "];\r\n";
      codeToReplaceIn += "\t\tBeeps = new int[" + numBeeps + "];\r\n";
      codeToReplaceIn += "\t\tMacroNames = new string[" + numMacros + "];\r\n";
      codeToReplaceIn += "\t\tMacroValues = new string[" + numMacros + "];\r\n";
      codeToReplaceIn += "\r\n\r\n";
      // Element assignments come before the rules. A hide rule's Hidden[...] = true would
      // otherwise be overwritten by the element's own false.
      for (int i = 0; i < texts.Count; i++)
      {
        codeToReplaceIn += "\t\tHidden[" + i + "] = " + hidden[i].ToString().ToLower() + ";\r\n";
        codeToReplaceIn += "\t\tElementName[" + i + "] = \"" + elementNames[i] + "\";\r\n";
        codeToReplaceIn += "\t\tText[" + i + "] = " + texts[i] + ";\r\n";
        codeToReplaceIn += "\t\tLeft[" + i + "] = " + lefts[i] + ";\r\n";
        codeToReplaceIn += "\t\tTop[" + i + "] = " + tops[i] + ";\r\n";
        codeToReplaceIn += "\t\tFontSize[" + i + "] = " + fontSizes[i] + ";\r\n";
        codeToReplaceIn += "\t\tAlignRight[" + i + "] = " + alignRights[i].ToString().ToLower() + ";\r\n";
        codeToReplaceIn += "\r\n";
      }
      codeToReplaceIn += "\r\n\r\n";
      // Each condition is written with the block at the same index. Blocks from several rules sit
      // in separate braces, so each can declare its own elementNameIndex.
      for (int i = 0; i < ruleIfs.Count; i++)
      {
        codeToReplaceIn += "\t\tif " + ruleIfs[i] + "\r\n";
        codeToReplaceIn += "\t\t{\r\n";
        codeToReplaceIn += ruleBlocks[i];
        codeToReplaceIn += "\t\t}\r\n";
      }
      codeToReplaceIn += "\r\n\r\n";
      // Macro calls come after the element assignments so that their results replace the empty
      // Text placeholders instead of being reset to "".
      foreach (string macroCode in MacroCode)
      {
          codeToReplaceIn += macroCode;
      }
      codeToReplaceIn += "\r\n\r\n";
      // The template is read from the application's base directory on every compile and must
      // contain %ModelCode% for the generated block to be inserted.
      string modelCodeTemplate = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ModelTemplateCode.cs.txt"));
      modelCodeTemplate = modelCodeTemplate.Replace("%ModelCode%", codeToReplaceIn);
      // Uses the SimulatedEnvironment set during classification, or the one kept from an earlier
      // compile if the model has none.
      modelCodeTemplate = modelCodeTemplate.Replace("%Prediction1%", currentModel.SimulatedEnvironment.Prediction1);
      Debug.Print(modelCodeTemplate);
      // The environment is cleaned before any source file is written, so files written below are
      // not affected by it.
      CompilerUtils.CleanEnvironment();
      string modelCSFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Model.cs");
      File.WriteAllText(modelCSFile, modelCodeTemplate);
      //Only write files for macros that exist
      foreach (Macro m in currentModel.Macros)
      {
        if (m.Value != null)
        {
          string macroCSFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, m.Name + ".cs");
          // Only macros with a Value get a <Name>.cs file, with %MacroName% replaced by the
          // macro's name. This matches the Plugin.<Name> instances created in the generated model
          // code.
          string s = m.Value.Replace("%MacroName%", m.Name);
          File.WriteAllText(macroCSFile, s);
        }
      }
      // TransformMacro.cs is written only when the transform macro is enabled; otherwise no such
      // file is written in this call.
      if (currentModel.TransformMacroEnabled)
      {
        string transformMacroCSFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TransformMacro.cs");
        File.WriteAllText(transformMacroCSFile, currentModel.TransformMacro);
      }
      if (CompilerUtils.Compile())
      {
        // A successful compile still fails here if running the built DLL fails, and the execution
        // error message is shown instead.
        if (AssemblyUtils.ExceuteModelCode(CompilerUtils.resultingDLL))
        {
          compileSucceeded = true;
          errDeviceView.Clear();
        }
        else
        {
          // Both failure paths put the error icon at the top right of the preview with the
          // compiler or execution message.
          errDeviceView.SetIconAlignment(picPreview, ErrorIconAlignment.TopRight);
          errDeviceView.SetError(picPreview, "Error rendering screen preview!\r\n\r\nCompiler Response:\r\n" + AssemblyUtils.LastExecutionError.Message);
        }
      }
      else
      {
        errDeviceView.SetIconAlignment(picPreview, ErrorIconAlignment.TopRight);
        errDeviceView.SetError(picPreview, "Error rendering screen preview!\r\n\r\nCompiler Response:\r\n" + CompilerUtils.compilerResponse);
      }
      // Stays false unless both compile and execution succeeded and the error provider was
      // cleared.
      return compileSucceeded;
    }
    #endregion
  }
}
