namespace LorvaLin.NetCoreAux.IO
{
    using System.IO;

    public class StreamWriter : System.IO.StreamWriter
    {
        public StreamWriter(string path, bool boolval)
            : base(CreateStream(path, boolval))
        {
        }

        private static Stream CreateStream(string path, bool boolval)
        {
            // FileMode.Append adds to an existing file; FileMode.Create truncates it. Either creates a new one.
            var stream = new FileStream(path, boolval ? FileMode.Append : FileMode.Create);
            return stream;
        }
    }
}
