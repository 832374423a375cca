namespace TalreTo.util {
    using System.IO;

    public class FileUtil {
        /// <summary>
        /// Reads the stream from its current position to its end.
        /// </summary>
        public static byte[] ReadAllBytes(FileStream fileStream) {
            MemoryStream ms = new MemoryStream();
            fileStream.CopyTo(ms);
            return ms.ToArray();
        }
    }
}
