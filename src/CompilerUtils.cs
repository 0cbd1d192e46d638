/*
 * Builds a plugin by running a batch script through cmd.exe and records where its outputs land.
 * Compile makes a fresh TEMP_ folder under the application base directory. It builds a
 * space-separated command line from short paths, a resource folder name chosen by
 * Program.OutputDLLVersion and the output stem, then passes it to CompileCode. The static fields
 * carry the results: callers read resultingPE, resultingDLL and compilerResponse after Compile
 * returns. CleanEnvironment is a separate step that removes .cs files from the base directory.
 */
using System;
using System.Text;
using Microsoft.CSharp;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;

namespace ModelBuilder {
  public static class CompilerUtils {

    /// <summary>
    /// Path of Plugin.pe from the last Compile that succeeded, emptied after a failed one; left as
    /// it was when OutputDLLVersion is neither 1 nor 2.
    /// </summary>
    public static string resultingPE = "";
    public static string resultingDLL = "";
    /// <summary>
    /// Standard output of the last batch run; standard error is read and dropped.
    /// </summary>
    public static string compilerResponse = "";

    /// <summary>
    /// Win32 entry point that writes the short (8.3) form of a path into the caller's buffer; the
    /// string overload below wraps it.
    /// </summary>
    [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
    public static extern int GetShortPathName(
      [MarshalAs(UnmanagedType.LPTStr)] string path, 
      [MarshalAs(UnmanagedType.LPTStr)] StringBuilder shortPath, 
      int shortPathLength );


    /// <summary>
    /// Deletes every *.cs file in the base directory, listing the folder again after each delete,
    /// so the loop ends only once a listing comes back empty.
    /// </summary>
    public static void CleanEnvironment() {
      string compilerDir = AppDomain.CurrentDomain.BaseDirectory;

      string[] tempCSFiles = Directory.GetFiles(compilerDir, "*.cs");

      while (tempCSFiles.Length > 0) {
        File.Delete(tempCSFiles[0]);
        tempCSFiles = Directory.GetFiles(compilerDir, "*.cs");
      }
    }

    /// <summary>
    /// Short forms normally contain no spaces, which matters because Compile joins its arguments
    /// with single spaces.
    /// </summary>
    public static string GetShortPathName(string aLongPath) {
      StringBuilder buffer = new StringBuilder(255);

      GetShortPathName(aLongPath, buffer, buffer.Capacity);
      return buffer.ToString();
    }

    public static bool Compile() {
      string compilerDir = AppDomain.CurrentDomain.BaseDirectory;

      string runAll = GetShortPathName(Path.Combine(compilerDir,
                                                      "CompileAll.bat"));

      bool success = false;

      // Tick count makes the folder name differ per run, so outputs of earlier builds in other
      // TEMP_ folders are not overwritten.
      string dirName = "TEMP_" + DateTime.Now.Ticks.ToString().Trim();
      Directory.CreateDirectory(Path.Combine(compilerDir, dirName));

      string cmdLine = "";

      // Both branches build the same command and differ only in the final argument, the resource
      // folder name; any other version runs nothing and returns false.
      if (Program.OutputDLLVersion == 1) {
        cmdLine = runAll + " " + GetShortPathName(compilerDir) + " " +
                               Path.Combine(dirName, "Plugin") + " " +
                               GetShortPathName(RuntimeEnvironment.GetRuntimeDirectory())+" CompilerResources";

        // The command text is also saved as compilecmd.bat in the base directory, overwritten on
        // each call.
        File.WriteAllText(Path.Combine(compilerDir, "compilecmd.bat"), cmdLine);
        success = CompileCode(cmdLine);

        if (success) {
          resultingPE = Path.Combine(Path.Combine(compilerDir, dirName), "Plugin.pe");
          resultingDLL = Path.Combine(Path.Combine(compilerDir, dirName), "Plugin.dll");
        }
        else {
          resultingPE = "";
          resultingDLL = "";
        }
      }
      else if (Program.OutputDLLVersion == 2) {
        cmdLine = runAll + " " + GetShortPathName(compilerDir) + " " +
                               Path.Combine(dirName, "Plugin") + " " +
                               GetShortPathName(RuntimeEnvironment.GetRuntimeDirectory())+" CompilerResourcesV2";

        {
          File.WriteAllText(Path.Combine(compilerDir, "compilecmd.bat"), cmdLine);
          success = CompileCode(cmdLine);
          if (success) {
            resultingPE = Path.Combine(Path.Combine(compilerDir, dirName), "Plugin.pe");
            resultingDLL = Path.Combine(Path.Combine(compilerDir, dirName), "Plugin.dll");
          }
          else {
            resultingPE = "";
            resultingDLL = "";
          }
        }
      }

      return success;
    }

    /// <summary>
    /// Runs the command with cmd /c in a hidden window and returns true only for exit code 0; any
    /// exception during start or reading yields false.
    /// </summary>
    public static bool CompileCode(string command) {
      bool success = false;
      try {

        ProcessStartInfo psi = new ProcessStartInfo("cmd.exe", "/c " + command);
        psi.CreateNoWindow = true;
        psi.UseShellExecute = false;
        psi.RedirectStandardError = true;
        psi.RedirectStandardOutput = true;

        Process process = Process.Start(psi);
        // Stderr is drained in the background, so a batch that fills it cannot block either.
        process.BeginErrorReadLine();

        // ReadToEnd returns only when the batch closes its output, so all of stdout is collected
        // before the wait below.
        compilerResponse = process.StandardOutput.ReadToEnd();

        process.WaitForExit(); // This is absolutely necessary to ensure that the code waits for the process to exit

        success = process.ExitCode == 0;
        process.Close();
        process.Dispose();
        process = null;

      }
      catch (Exception e) {
        success = false;
      }
      return success;
    }
  }
}
