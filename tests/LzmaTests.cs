// Job T2: FileCompress then FileDecompress through the LZMA stand-in.
using System.IO;
using System.Threading;
using Xunit;

public class LzmaTests : GameTest
{
    /// <summary>
    /// Written by the decompressor's callback; null means no answer yet.
    /// </summary>
    private bool? result;

    private bool? Decompress(string packed, string output)
    {
        return Run(new FileDecompress(packed, output, ok => result = ok));
    }

    private bool? Run(FileDecompress unpack)
    {
        result = null;
        unpack.Decompress();
        // Polls every 10 ms, up to 500 times (about 5 s), and returns null if the callback never
        // answered.
        for (int i = 0; i < 500 && result == null; i++)
        {
            Thread.Sleep(10);
        }
        return result;
    }

    [Fact]
    public void PackThenUnpackGivesTheSameBytes()
    {
        string a = Path.Combine(DataDir, "a.bin"), b = Path.Combine(DataDir, "b.lzma"), c = Path.Combine(DataDir, "c.bin");
        byte[] data = new byte[100000];
        for (int i = 0; i < data.Length; i++)
        {
            // The values repeat every 251 bytes, so the 100000 bytes compress well and the packed
            // file must come out smaller.
            data[i] = (byte)(i * 7 % 251);
        }
        File.WriteAllBytes(a, data);
        new FileCompress(a, b).CompressFileLZMA();
        Assert.True(new FileInfo(b).Length < data.Length);
        Assert.True(Decompress(b, c));
        Assert.Equal(data, File.ReadAllBytes(c));
    }

    [Fact]
    public void BrokenFileSaysFalse()
    {
        string b = Path.Combine(DataDir, "broken.lzma");
        // A stream that cannot be unpacked must end with the callback reporting false rather than
        // giving no answer.
        File.WriteAllBytes(b, new byte[] { 0x5D, 0, 0, 16, 0, 200, 0, 0, 0, 0, 0, 0, 0, 1, 2, 3 });
        Assert.False(Decompress(b, Path.Combine(DataDir, "out.bin")));
    }

    [Fact]
    public void FailedRunClosesItsFilesAndTheNextRunSucceeds()
    {
        string a = Path.Combine(DataDir, "a.bin"), b = Path.Combine(DataDir, "b.lzma"), c = Path.Combine(DataDir, "c.bin");
        File.WriteAllBytes(b, new byte[] { 0x5D, 0, 0, 16, 0, 200, 0, 0, 0, 0, 0, 0, 0, 1, 2, 3 });
        FileDecompress unpack = new FileDecompress(b, c, ok => result = ok);
        Assert.False(Run(unpack));
        foreach (string file in new[] { b, c })
        {
            // Opening a file with FileShare.None throws while any other handle on it is open. This
            // shows the failed run closed both files.
            new FileStream(file, FileMode.Open, FileAccess.ReadWrite, FileShare.None).Close();
        }
        File.WriteAllBytes(a, new byte[1000]);
        // The same FileDecompress object, now given a valid packed file of 1000 zero bytes, must
        // succeed.
        new FileCompress(a, b).CompressFileLZMA();
        Assert.True(Run(unpack));
        Assert.Equal(new byte[1000], File.ReadAllBytes(c));
    }
}
