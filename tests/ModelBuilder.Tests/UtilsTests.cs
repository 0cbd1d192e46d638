/*
 * Tests check three things: file-lock detection, which button the macro dialog treats as saving,
 * and that a batch compile finishes when a tool floods standard error. The lock test opens a temp
 * file and checks it is reported as locked only while the stream is open. The dialog test clicks a
 * button found by name and checks the result. The compile test runs CompileCode on a thread with a
 * timeout, then reads the captured response.
 */
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;
using ModelBuilder.Dialogs;
using ModelBuilder.Utils;
using Xunit;

namespace ModelBuilder.Tests
{
    public class UtilsTests
    {
        [Fact]
        public void FileIsLockedOnlyWhileHeldOpenElsewhere()
        {
            // GetTempFileName creates an empty file, so the first check sees a file that exists
            // but is not open.
            string path = Path.GetTempFileName();
            try
            {
                Assert.False(FileUtils.IsFileLocked(new FileInfo(path)));
                // Sharing only Read stops any other open from writing while this stream lives.
                using (new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    Assert.True(FileUtils.IsFileLocked(new FileInfo(path)));
                }
                Assert.False(FileUtils.IsFileLocked(new FileInfo(path)));
            }
            finally
            {
                // Deleting in finally removes the file even when an assertion fails.
                File.Delete(path);
            }
            // A name the Save and Export dialogs give for a file not written yet.
            Assert.False(FileUtils.IsFileLocked(new FileInfo(path)));
        }

        [Theory]
        [InlineData("btnSave", true)]
        [InlineData("btnCancel", false)]
        public void MacroDialogTellsSaveFromCancel(string button, bool saved)
        {
            using (Dialog dlg = new Dialog("Transform Macro", "return x;", true))
            {
                // Show returns at once, so the test can click the button itself.
                dlg.Show();
                Assert.Equal("return x;", dlg.fctb.Text);
                Button btn = App.Get<Button>(dlg, button);
                // The button lies inside the window, where the user can reach it.
                Assert.True(dlg.ClientRectangle.Contains(dlg.RectangleToClient(btn.RectangleToScreen(btn.ClientRectangle))));
                btn.PerformClick();
                Assert.Equal(saved, dlg.saveChanges);
                Assert.False(dlg.Visible);
            }
        }

        [Fact]
        public void CompileEndsWhenTheBatchWritesMuchToStandardError()
        {
            // App puts the cmd.exe stand-in on PATH. A tool in the batch writes 200 KiB to standard
            // error, more than the pipe holds.
            RuntimeHelpers.RunClassConstructor(typeof(App).TypeHandle);
            string batch = Path.Combine(Path.GetTempPath(), "stderr.bat");
            File.WriteAllText(batch, "@echo off\r\ndd if=/dev/zero of=/dev/stderr bs=1024 count=200\r\necho done\r\n");
            bool compiled = false;
            // A background thread lets Join time out rather than hang the run.
            Thread compile = new Thread(() => compiled = CompilerUtils.CompileCode(batch)) { IsBackground = true };
            compile.Start();
            Assert.True(compile.Join(60000), "the compile hangs");
            Assert.True(compiled);
            // Only the echoed standard output is expected in the response.
            Assert.Equal("done", CompilerUtils.compilerResponse.Trim());
        }
    }
}
