using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

// Windows Forms under Mono runs one form at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// A board folder for the LibComm stand-in, made in the temp folder for one test.
    /// </summary>
    internal sealed class Board : IDisposable
    {
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "board_" + Guid.NewGuid().ToString("N"));

        public Board()
        {
            Directory.CreateDirectory(Folder);
        }

        public string this[string api]
        {
            get { return Path.Combine(Folder, api + ".bin"); }
        }

        public void Write(string api, byte[] payload)
        {
            File.WriteAllBytes(this[api], payload);
        }

        public byte[] Read(string api)
        {
            return File.ReadAllBytes(this[api]);
        }

        public void Dispose()
        {
            Directory.Delete(Folder, true);
        }

        /// <summary>
        /// The control of that name anywhere inside the form.
        /// </summary>
        public static T Find<T>(Control form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true).Single();
        }
    }
}
