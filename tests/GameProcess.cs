/*
 * Runs the example host as a child dotnet process and talks to it the way a user types. Each
 * command goes to standard input, followed by a `show` of a marker name, and the reply is read
 * from standard output up to the line ending with that marker. Standard error is drained on a
 * background thread into a shared log guarded by a lock. Paths for PlayerPrefs, game data and an
 * optional merged settings file reach the host as environment variables. The reading helpers all
 * parse `show` output, and Dispose ends the process with quit, then kill.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;

namespace Tests
{
    /// <summary>
    /// The example host run as a user runs it: its own process, typed commands on standard input, the screen read
    /// back with `show`. Each run has fresh PlayerPrefs unless a persistent folder is handed in.
    /// </summary>
    public sealed class GameProcess : IDisposable
    {
        /// <summary>
        /// Do stops reading at the first line ending with this name; if the host prints none, the
        /// read waits until its output closes.
        /// </summary>
        private const string End = "__end__";
        private readonly Process process;
        private readonly StringBuilder log = new StringBuilder();

        public string PersistentPath { get; }
        public string DataPath { get; }

        /// <summary>settings: keys merged over the app stand-in's app-settings.json (the `player` object merges too).</summary>
        public GameProcess(bool editor = false, object settings = null, string persistentPath = null, string dataPath = null)
        {
            // Swaps the tests folder segment of the output path for example, so the host is looked
            // for in the example build; a path without that segment stays unchanged.
            string exampleDir = AppContext.BaseDirectory.Replace(Path.DirectorySeparatorChar + "tests" + Path.DirectorySeparatorChar,
                Path.DirectorySeparatorChar + "example" + Path.DirectorySeparatorChar);
            PersistentPath = persistentPath ?? TempDir();
            DataPath = dataPath ?? Path.Combine(exampleDir, "Data");
            var info = new ProcessStartInfo("dotnet", Path.Combine(exampleDir, "example.dll") + (editor ? " editor" : ""))
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                UseShellExecute = false,
                StandardOutputEncoding = Encoding.UTF8,
                StandardErrorEncoding = Encoding.UTF8
            };
            info.Environment["PUZZLE_PERSISTENT_PATH"] = PersistentPath;
            info.Environment["PUZZLE_DATA_PATH"] = DataPath;
            if (settings != null)
            {
                JObject all = JObject.Parse(File.ReadAllText(Path.Combine(exampleDir, "app-settings.json")));
                // Objects merge key by key, so a partial player object keeps the other player
                // keys, while arrays replace the file's arrays instead of being appended.
                all.Merge(JObject.FromObject(settings), new JsonMergeSettings { MergeArrayHandling = MergeArrayHandling.Replace });
                string file = Path.Combine(TempDir(), "app-settings.json");
                File.WriteAllText(file, all.ToString());
                // Written to its own temp folder, so the example's settings file is left as it
                // was.
                info.Environment["PUZZLE_APP_SETTINGS"] = file;
            }
            process = Process.Start(info);
            // Reading standard error apart keeps the host from blocking on a full error pipe while
            // Do waits on standard output. As a background thread, it does not keep the test run
            // alive.
            var reader = new System.Threading.Thread(() =>
            {
                string line;
                while ((line = process.StandardError.ReadLine()) != null)
                {
                    lock (log)
                    {
                        log.AppendLine(line);
                    }
                }
            }) { IsBackground = true };
            reader.Start();
        }

        public static string TempDir()
        {
            string dir = Path.Combine(Path.GetTempPath(), "puzzle-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>What the game and the stand-ins logged so far (standard error arrives apart: read once it settles).</summary>
        public string Log
        {
            get
            {
                int length = -1;
                // Checks every 100 ms and stops when two checks in a row see the same length,
                // giving up after 40 checks, about 4 s. Starting from -1, the first check can
                // never stop it, so each read takes at least 200 ms.
                for (int i = 0; i < 40; i++)
                {
                    System.Threading.Thread.Sleep(100);
                    lock (log)
                    {
                        if (log.Length == length)
                        {
                            break;
                        }
                        length = log.Length;
                    }
                }
                lock (log)
                {
                    return log.ToString();
                }
            }
        }

        /// <summary>Runs one command and returns the lines it printed.</summary>
        public List<string> Do(string command)
        {
            process.StandardInput.WriteLine(command);
            // The marker show follows the command, so its reply marks where the command's output
            // ends.
            process.StandardInput.WriteLine("show " + End);
            process.StandardInput.Flush();
            var lines = new List<string>();
            string line;
            // A null line means the host closed its output, and the lines read so far are
            // returned.
            while ((line = process.StandardOutput.ReadLine()) != null && !line.EndsWith(End))
            {
                lines.Add(line);
            }
            return lines;
        }

        public List<string> Show(string path = null) => Do(path == null ? "show" : "show " + path);

        /// <summary>The text at a path, or null when the object is not on screen.</summary>
        public string Text(string path)
        {
            // Matches only when the first show line is the path followed by a quoted string; the
            // greedy group runs to the last quote on that line.
            Match m = Regex.Match(Show(path).FirstOrDefault() ?? "", "^" + Regex.Escape(path) + " \"(.*)\"");
            return m.Success ? m.Groups[1].Value : null;
        }

        public bool Visible(string path) => !Show(path).FirstOrDefault().StartsWith("show: nothing");

        /// <summary>Screen centres of the colliders under a path, by path.</summary>
        public Dictionary<string, (int x, int y)> Centres(string path)
        {
            var result = new Dictionary<string, (int, int)>();
            foreach (string line in Show(path))
            {
                // The first token without whitespace is the path, and the line must end in "
                // @x,y". Lines without a centre are skipped, and a repeated path keeps its last
                // centre.
                Match m = Regex.Match(line, "^(\\S+).* @(-?\\d+),(-?\\d+)$");
                if (m.Success)
                {
                    result[m.Groups[1].Value] = (int.Parse(m.Groups[2].Value), int.Parse(m.Groups[3].Value));
                }
            }
            return result;
        }

        public void Dispose()
        {
            try
            {
                // Quit gets 10 s to end the host before it is killed. An IOException from a closed
                // input pipe is ignored, so the process is still disposed.
                if (!process.HasExited)
                {
                    process.StandardInput.WriteLine("quit");
                    process.StandardInput.Flush();
                    if (!process.WaitForExit(10000))
                    {
                        process.Kill();
                    }
                }
            }
            catch (IOException)
            {
            }
            process.Dispose();
        }
    }
}
