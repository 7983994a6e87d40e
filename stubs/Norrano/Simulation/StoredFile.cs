// Stand-in support for the maker's framework: the small files of the data folder that the stand-in stores share between
// processes ("Name=value" lines or JSON), read and written whole, with a watcher that reports a change made by any process.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Threading;

namespace Norrano.Simulation
{
    internal static class StoredFile
    {
        // The value of "name=" in a "Name=value" file; defaultValue when the file or the line is missing.
        public static string ReadSetting(string fileName, string name, string defaultValue)
        {
            foreach (string line in ReadText(fileName).Split('\n'))
            {
                if (line.StartsWith(name + "=", StringComparison.Ordinal))
                {
                    return line.Substring(name.Length + 1).TrimEnd('\r');
                }
            }
            return defaultValue;
        }

        public static void WriteSetting(string fileName, string name, string value)
        {
            Update(fileName, text =>
            {
                List<string> lines = new List<string>();
                foreach (string line in text.Split('\n'))
                {
                    if (line.Trim().Length > 0 && !line.StartsWith(name + "=", StringComparison.Ordinal))
                    {
                        lines.Add(line.TrimEnd('\r'));
                    }
                }
                lines.Add(name + "=" + value);
                return string.Join("\n", lines) + "\n";
            });
        }

        // The JSON content of the file; a new T when it is missing or empty.
        public static T Load<T>(string fileName) where T : new()
        {
            string text = ReadText(fileName);
            return text.Trim().Length == 0 ? new T() : JsonSerializer.Deserialize<T>(text);
        }

        public static void Save<T>(string fileName, T value)
        {
            Update(fileName, text => JsonSerializer.Serialize(value));
        }

        // Reads, changes and writes the JSON content while holding the file, so two processes don't lose each other's change.
        public static void Change<T>(string fileName, Action<T> change) where T : new()
        {
            Update(fileName, text =>
            {
                T value = text.Trim().Length == 0 ? new T() : JsonSerializer.Deserialize<T>(text);
                change(value);
                return JsonSerializer.Serialize(value);
            });
        }

        // A deep copy made through JSON.
        public static T Copy<T>(T value)
        {
            return JsonSerializer.Deserialize<T>(JsonSerializer.Serialize(value));
        }

        public static bool Exists(string fileName)
        {
            return File.Exists(DataFolder.File(fileName));
        }

        public static void Delete(string fileName)
        {
            File.Delete(DataFolder.File(fileName));
        }

        public static DateTime LastWriteTime(string fileName)
        {
            return File.GetLastWriteTimeUtc(DataFolder.File(fileName));
        }

        // Calls changed (on a worker thread) whenever any process writes the file; dispose the watcher to stop.
        public static FileSystemWatcher Watch(string fileName, Action changed)
        {
            string path = DataFolder.File(fileName);
            FileSystemWatcher watcher = new FileSystemWatcher(Path.GetDirectoryName(path), Path.GetFileName(path));
            FileSystemEventHandler handler = (sender, e) =>
            {
                try
                {
                    changed();
                }
                catch (Exception ex)
                {
                    // A file edited by hand may not parse; the change is skipped rather than ending the program.
                    System.Diagnostics.Debug.WriteLine(ex);
                }
            };
            watcher.Changed += handler;
            watcher.Created += handler;
            watcher.Deleted += handler;
            watcher.EnableRaisingEvents = true;
            return watcher;
        }

        // Calls changed (on a worker thread) when the value read gives is another than before, whichever process wrote.
        public static FileSystemWatcher WatchValue(string fileName, Func<string> read, Action changed)
        {
            object gate = new object();
            string last = read();
            return Watch(fileName, () =>
            {
                lock (gate)
                {
                    string value = read();
                    if (value == last)
                    {
                        return;
                    }
                    last = value;
                }
                changed();
            });
        }

        private static string ReadText(string fileName)
        {
            string path = DataFolder.File(fileName);
            return Retry(() => File.Exists(path) ? File.ReadAllText(path) : string.Empty);
        }

        private static void Update(string fileName, Func<string, string> change)
        {
            string path = DataFolder.File(fileName);
            Retry(() =>
            {
                using (FileStream stream = new FileStream(path, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None))
                {
                    string text = new StreamReader(stream).ReadToEnd();
                    byte[] bytes = System.Text.Encoding.UTF8.GetBytes(change(text));
                    stream.SetLength(0);
                    stream.Write(bytes, 0, bytes.Length);
                }
                return true;
            });
        }

        // Another process may hold the file for a moment.
        private static TResult Retry<TResult>(Func<TResult> action)
        {
            for (int attempt = 0; ; attempt++)
            {
                try
                {
                    return action();
                }
                catch (IOException) when (attempt < 20)
                {
                    Thread.Sleep(25);
                }
            }
        }
    }
}
