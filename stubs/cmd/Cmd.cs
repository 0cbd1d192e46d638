// Stand-in for the Windows command interpreter (cmd.exe), which is not here. It runs
// "cmd.exe /c <batch file> <arguments>" as CompilerUtils calls it: each line of the batch with
// %1..%9 replaced and backslashes read as path separators. Programs are started directly (Mono runs
// .exe files through mono); a csc.exe that is not there is the mcs.exe of the same folder, whose
// messages go to standard output as csc's do. Batch
// commands known: rem, @echo off, echo <text>, if errorlevel <n> <command>, exit [/b] [<n>].
using System;
using System.Diagnostics;
using System.IO;

namespace CommandInterpreter
{
    static class Program
    {
        static int errorLevel = 0;

        static int Main(string[] args)
        {
            if (args.Length < 2 || args[0].ToLower() != "/c")
            {
                Console.WriteLine("Usage: cmd.exe /c <batch file> [arguments]");
                return 1;
            }
            foreach (string batchLine in File.ReadAllLines(args[1].Replace('\\', '/')))
            {
                string line = batchLine.Trim().TrimStart('@');
                for (int i = 1; i <= 9; i++)
                {
                    line = line.Replace("%" + i, i + 1 < args.Length ? args[i + 1] : "");
                }
                int? exitCode = Run(line.Replace('\\', '/'));
                if (exitCode.HasValue)
                {
                    return exitCode.Value;
                }
            }
            return errorLevel;
        }

        /// <summary>
        /// Runs one command; gives the exit code when the command is exit, null otherwise.
        /// </summary>
        static int? Run(string line)
        {
            string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].ToLower() == "rem")
            {
                return null;
            }
            string command = words[0].ToLower();
            int number;
            if (command == "echo")
            {
                string text = line.Substring(4).Trim();
                if (text != "off" && text != "on")
                {
                    Console.WriteLine(text);
                }
            }
            else if (command == "exit")
            {
                return int.TryParse(words[words.Length - 1], out number) ? number : errorLevel;
            }
            else if (command == "if" && words.Length > 3 && words[1].ToLower() == "errorlevel")
            {
                if (errorLevel >= int.Parse(words[2]))
                {
                    return Run(string.Join(" ", words, 3, words.Length - 3));
                }
            }
            else
            {
                errorLevel = Start(words);
            }
            return null;
        }

        /// <summary>
        /// Starts a program with the rest of the words as its arguments and waits for its exit code.
        /// Its output goes to this process's output.
        /// </summary>
        static int Start(string[] words)
        {
            string program = words[0];
            bool mcs = !File.Exists(program) && Path.GetFileName(program).ToLower() == "csc.exe";
            if (mcs)
            {
                program = Path.Combine(Path.GetDirectoryName(program), "mcs.exe");
            }
            ProcessStartInfo psi = new ProcessStartInfo(program, string.Join(" ", words, 1, words.Length - 1));
            psi.UseShellExecute = false;
            psi.RedirectStandardError = mcs;
            try
            {
                using (Process process = Process.Start(psi))
                {
                    if (mcs)
                    {
                        Console.Write(process.StandardError.ReadToEnd());
                    }
                    process.WaitForExit();
                    return process.ExitCode;
                }
            }
            catch (Exception)
            {
                Console.WriteLine("'" + words[0] + "' is not recognized as an internal or external command, operable program or batch file.");
                return 9009;
            }
        }
    }
}
