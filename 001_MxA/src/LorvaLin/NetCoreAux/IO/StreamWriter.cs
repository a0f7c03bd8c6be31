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
            // FileMode.Create truncates an existing file at path or creates a new one.
            var stream = new FileStream(path, FileMode.Create);
            return stream;
        }
    }
}
