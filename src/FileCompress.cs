/*
 * Compresses one file with the LZMA encoder from the SevenZip library. The output holds the
 * encoder properties, then the source length as 8 bytes from BitConverter, then the compressed
 * stream, so a reader can learn the decoded size before decoding.
 */
using SevenZip;
using SevenZip.Compression.LZMA;
using System.IO;

public class FileCompress
{
    private byte[] buffer;
    private string sourcePath;
    private string targetPath;

    public FileCompress(string sourcePath, string targetPath)
    {
        this.sourcePath = sourcePath;
        this.targetPath = targetPath;
        this.buffer = new byte[0x5000];
    }
    public void CompressFileLZMA()
    {
        // FileMode.Open throws if the source is missing, and FileMode.Create overwrites an
        // existing target.
        Encoder encoder = new Encoder(); 
     using (FileStream stream = new FileStream(this.sourcePath, FileMode.Open))
        {
            using FileStream stream2 = new FileStream(this.targetPath, FileMode.Create);
            encoder.WriteCoderProperties(stream2);
            stream2.Write(System.BitConverter.GetBytes(stream.Length), 0, 8);
            // The input size is passed as the source length, and -1 leaves the output size open.
            encoder.Code(stream, stream2, stream.Length, -1L, null);
            stream2.Flush();
            stream2.Close();
            stream.Close();
        }
    }
}
