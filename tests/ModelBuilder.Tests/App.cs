using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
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
            // Showing the form arms its delayed redraw, which applies the reference value grid to
            // the model; a user's first step comes after it, so the tests' do too.
            Timer redraw = Get<Timer>(form, "graphRedrawOnDelay");
            while (redraw.Enabled)
                Application.DoEvents();
            return form;
        }

        /// <summary>
        /// Runs aAction while a timer answers its modal dialogs as a user does: the file dialog gets
        /// aPath typed in and Open, each message box aAnswer. Gives the message boxes' texts.
        /// </summary>
        public static List<string> Answering(FileDialog aDialog, string aPath, DialogResult aAnswer, Action aAction)
        {
            List<string> messages = new List<string>();
            using (Timer timer = new Timer { Interval = 100 })
            {
                timer.Tick += delegate
                {
                    foreach (Form dialog in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToArray())
                    {
                        FieldInfo text = dialog.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
                        if (text != null)
                        {
                            messages.Add((string)text.GetValue(dialog));
                            dialog.DialogResult = aAnswer;
                        }
                        else
                        {
                            // Mono's file dialog form.
                            Get<ComboBox>(aDialog, "fileNameComboBox").Text = aPath;
                            Get<Button>(aDialog, "openSaveButton").PerformClick();
                        }
                    }
                };
                timer.Start();
                aAction();
            }
            return messages;
        }

        public static T Get<T>(object aObject, string aName)
        {
            Type type = aObject.GetType();
            FieldInfo field = type.GetField(aName, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic) ?? type.BaseType.GetField(aName, BindingFlags.Instance | BindingFlags.NonPublic);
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

        /// <summary>
        /// Paints the form's spectra graph as its Paint handler does, into a bitmap of its size.
        /// </summary>
        public static Bitmap PaintSpectraGraph(MainForm aForm)
        {
            Control graph = Get<Control>(aForm, "picSpectraGraph");
            Bitmap bitmap = new Bitmap(graph.Width, graph.Height);
            using (Graphics g = Graphics.FromImage(bitmap))
                Call(aForm, "picSpectraGraph_Paint", graph, new PaintEventArgs(g, graph.ClientRectangle));
            return bitmap;
        }
    }
}
