/*
 * Runs LabelIndexer.exe as a separate mono process against a temporary folder tree and inspects
 * the index it writes. The constructor writes a config.xml that names two folders to index and the
 * .plf extension. Label stores real labels with a 32×32 preview, and RunIndexer points the process
 * at the temporary application data through XDG_CONFIG_HOME. ReadIndex then deserializes
 * l_index.db as a Hashtable keyed by file path, beside a MachineId entry. The tests cover
 * indexing, the pruning of deleted files and an unreadable index.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using PoINT.LabelEditor;
using PoINT.Tools.Labels;
using Xunit;

namespace LabelIndexer.Tests
{
    /// <summary>
    /// LabelIndexer.exe started as Publisher starts it, with its application data in a temporary folder.
    /// </summary>
    public class IndexRunTests : IDisposable
    {
        private readonly string dir = Path.Combine(Path.GetTempPath(), "indexer_" + Guid.NewGuid().ToString("N"));
        private readonly string settings;

        public IndexRunTests()
        {
            // The indexer reads its configuration and writes its index in this folder under the
            // application data root.
            settings = Path.Combine(dir, "appdata", "PoINT", "PoINT Publisher");
            Directory.CreateDirectory(settings);
            Directory.CreateDirectory(Path.Combine(dir, "a"));
            Directory.CreateDirectory(Path.Combine(dir, "b", "sub"));
            // Index folders are separated by a semicolon; b is listed without its sub folder,
            // which the test still expects to be indexed.
            File.WriteAllText(Path.Combine(settings, "config.xml"),
                "<Config><Paths><IndexPaths>" + Path.Combine(dir, "a") + ";" + Path.Combine(dir, "b") +
                "</IndexPaths></Paths><Settings><Indexer><Extensions>.plf</Extensions></Indexer></Settings></Config>");
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        private string Label(string name, string description)
        {
            string path = Path.Combine(dir, name);
            ILabel label = LabelFactory.CreateEmptyLabel(description);
            using (Bitmap bitmap = new Bitmap(32, 32))
            using (MemoryStream stream = new MemoryStream())
            {
                bitmap.Save(stream, ImageFormat.Png);
                // Stored as the label's print preview; the test reads its width back from the
                // index.
                label.PrintPreview = new LabelPrintPreview(stream.ToArray());
            }
            LabelFactory.GetFileHandler(path).StoreLabel(label);
            // The full path is returned because the index uses it as the key.
            return path;
        }

        private int RunIndexer()
        {
            ProcessStartInfo start = new ProcessStartInfo("mono",
                "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "LabelIndexer.exe") + "\"");
            start.UseShellExecute = false;
            // Mono resolves the application data folder from XDG_CONFIG_HOME, so the indexer finds
            // the settings folder written by the constructor.
            start.EnvironmentVariables["XDG_CONFIG_HOME"] = Path.Combine(dir, "appdata");
            using (Process process = Process.Start(start))
            {
                process.WaitForExit();
                return process.ExitCode;
            }
        }

        private Hashtable ReadIndex()
        {
            using (FileStream stream = File.OpenRead(Path.Combine(settings, "l_index.db")))
            {
                return (Hashtable)new BinaryFormatter().Deserialize(stream);
            }
        }

        [Fact]
        public void LabelsOfBothFoldersAreIndexedAndADeletedOneIsPruned()
        {
            string first = Label(Path.Combine("a", "first.plf"), "First");
            string second = Label(Path.Combine("b", "sub", "second.plf"), "Second");
            string notes = Path.Combine(dir, "a", "notes.plf");
            File.WriteAllText(notes, "just some text, no label at all");
            File.WriteAllText(Path.Combine(dir, "a", "readme.txt"), "no label either");

            Assert.Equal(0, RunIndexer());
            Hashtable index = ReadIndex();
            // Four entries: first, second and notes, which all end in .plf, plus MachineId;
            // readme.txt is skipped because of its extension.
            Assert.Equal(4, index.Count);
            Assert.Equal(Environment.MachineName, index["MachineId"]);
            Assert.Equal("First", ((LabelStruct)index[first]).Description);
            Assert.Equal(32, ((LabelStruct)index[second]).Preview.Width);
            // notes.plf is not a label, yet it is still indexed, with an empty description.
            Assert.Equal(string.Empty, ((LabelStruct)index[notes]).Description);

            File.Delete(first);
            // The second run finds first gone and removes its entry while keeping the others.
            Assert.Equal(0, RunIndexer());

            index = ReadIndex();
            Assert.False(index.ContainsKey(first));
            Assert.True(index.ContainsKey(second));
        }

        [Fact]
        public void AnUnreadableIndexFailsTheRunAndIsDeleted()
        {
            string indexFile = Path.Combine(settings, "l_index.db");
            File.WriteAllText(indexFile, "broken");

            // Exit code 1 marks the failed run, and the broken index file is gone afterwards.
            Assert.Equal(1, RunIndexer());
            Assert.False(File.Exists(indexFile));
        }
    }
}
