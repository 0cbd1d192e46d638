using System;
using System.IO;
using System.Reflection;

namespace ModelBuilder.Utils
{
    /// <summary>
    /// Runs the plugin that CompilerUtils builds: the model code (Plugin.Model, built from
    /// ModelTemplateCode.cs.txt) that lays out the device screen, and the transform macro
    /// (Plugin.TransformMacro). Results are handed back through the static fields below.
    /// </summary>
    public static class AssemblyUtils
    {
        /// <summary>
        /// The screen labels of the last model code run, one entry per label; empty before the first
        /// run and after a failed one. FontSize is 1 small, 2 medium, 3 large.
        /// </summary>
        public static string[] Text = new string[0];
        public static string[] ElementName = new string[0];
        public static int[] Left = new int[0];
        public static int[] Top = new int[0];
        public static int[] FontSize = new int[0];
        public static bool[] AlignRight = new bool[0];
        public static bool[] Hidden = new bool[0];
        /// <summary>
        /// Beep durations the screen rules asked for; 0 means no beep.
        /// </summary>
        public static int[] Beeps = new int[0];

        /// <summary>
        /// The spectrum the last transform macro run gave back; empty after a failed one.
        /// </summary>
        public static float[] TransformResults = new float[0];

        /// <summary>
        /// The exception of the last failed run.
        /// </summary>
        public static Exception LastExecutionError = null;

        private static string loadedPath = null;
        private static Assembly loadedAssembly = null;

        /// <summary>
        /// Runs Plugin.Model.Execute from the DLL and copies its output arrays.
        /// </summary>
        public static bool ExceuteModelCode(string dll)
        {
            try
            {
                object model = Activator.CreateInstance(Load(dll).GetType("Plugin.Model", true));
                Invoke(model, "Execute");
                string[] text = (string[])Field(model, "Text");
                string[] elementName = (string[])Field(model, "ElementName");
                int[] left = (int[])Field(model, "Left");
                int[] top = (int[])Field(model, "Top");
                int[] fontSize = (int[])Field(model, "FontSize");
                bool[] alignRight = (bool[])Field(model, "AlignRight");
                bool[] hidden = (bool[])Field(model, "Hidden");
                int[] beeps = (int[])Field(model, "Beeps");
                Text = text;
                ElementName = elementName;
                Left = left;
                Top = top;
                FontSize = fontSize;
                AlignRight = alignRight;
                Hidden = hidden;
                Beeps = beeps;
                return true;
            }
            catch (Exception e)
            {
                LastExecutionError = e;
                Text = new string[0];
                ElementName = new string[0];
                Left = new int[0];
                Top = new int[0];
                FontSize = new int[0];
                AlignRight = new bool[0];
                Hidden = new bool[0];
                Beeps = new int[0];
                return false;
            }
        }

        /// <summary>
        /// Runs Plugin.TransformMacro.Execute from the DLL on one measurement's spectra and keeps the
        /// spectrum it gives back in TransformResults.
        /// </summary>
        public static bool ExceuteTransform(string dll, ushort[] wavelengths, float[] absorbance, float[] first, float[] second)
        {
            try
            {
                object transform = Activator.CreateInstance(Load(dll).GetType("Plugin.TransformMacro", true));
                float[] result = (float[])Invoke(transform, "Execute", wavelengths, absorbance, first, second);
                if (result == null)
                {
                    throw new InvalidOperationException("The transform macro gave back no spectrum.");
                }
                TransformResults = result;
                return true;
            }
            catch (Exception e)
            {
                LastExecutionError = e;
                TransformResults = new float[0];
                return false;
            }
        }

        /// <summary>
        /// Loads the DLL from its bytes, so the file is not locked; the last one loaded is reused, since
        /// each compile writes to a new folder.
        /// </summary>
        private static Assembly Load(string dll)
        {
            if (dll != loadedPath)
            {
                loadedAssembly = Assembly.Load(File.ReadAllBytes(dll));
                loadedPath = dll;
            }
            return loadedAssembly;
        }

        /// <summary>
        /// Calls a public method; an exception it throws is rethrown as itself, not wrapped.
        /// </summary>
        private static object Invoke(object target, string method, params object[] args)
        {
            try
            {
                return target.GetType().GetMethod(method).Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException;
            }
        }

        private static object Field(object target, string name)
        {
            object value = target.GetType().GetField(name).GetValue(target);
            if (value == null)
            {
                throw new InvalidOperationException("The model code did not set " + name + ".");
            }
            return value;
        }
    }
}
