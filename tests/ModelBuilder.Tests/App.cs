using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ModelBuilder.Tests
{
    /// <summary>
    /// Starts the program as Program.Main does and reaches the form's private members.
    /// </summary>
    public static class App
    {
        static App()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            Environment.SetEnvironmentVariable("PATH", Path.Combine(dir, "cmd") + Path.PathSeparator + Environment.GetEnvironmentVariable("PATH"));
            // The program reads its templates from the working folder, as when started from its own folder.
            Environment.CurrentDirectory = dir;
        }

        public static MainForm Start()
        {
            MainForm form = new MainForm();
            form.LoadBlankModel();
            form.Show();
            Application.DoEvents();
            return form;
        }

        public static T Get<T>(object aObject, string aName)
        {
            Type type = aObject.GetType();
            FieldInfo field = type.GetField(aName, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
            if (field != null)
                return (T)field.GetValue(aObject);
            return (T)type.GetProperty(aName, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).GetValue(aObject, null);
        }

        public static object Call(object aObject, string aName, params object[] aArgs)
        {
            try
            {
                return aObject.GetType().GetMethod(aName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(aObject, aArgs);
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException;
            }
        }
    }
}
