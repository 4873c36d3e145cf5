namespace Braravex
{
    /// <summary>
    /// Names a saved file: Filename without extension (the Resources path), FullFilename with it
    /// (the file on disk). Immutable; AppendIndex names the numbered files of a series.
    /// </summary>
    public class SaveFileInfo
    {
        private readonly string filename;
        private readonly string extension;
        private readonly string version;
        private readonly bool encrypted;
        private readonly bool append;

        public SaveFileInfo(string filename, string extension, string version, bool encrypted, bool append)
        {
            this.filename = filename;
            this.extension = extension;
            this.version = version;
            this.encrypted = encrypted;
            this.append = append;
        }

        public string Filename { get { return filename; } }

        public string FullFilename { get { return filename + extension; } }

        public bool Encrypted { get { return encrypted; } }

        /// <summary>
        /// The same file info with the index after the name, e.g. "Swing" + 2 gives "Swing2.txt".
        /// </summary>
        public SaveFileInfo AppendIndex(int index)
        {
            return new SaveFileInfo(filename + index, extension, version, encrypted, append);
        }

        public override string ToString()
        {
            return string.Format("[SaveFileInfo: {0}, version={1}]", FullFilename, version);
        }
    }
}
