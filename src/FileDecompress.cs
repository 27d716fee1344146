/// <summary>
/// Decodes an LZMA file into a target file on a BackgroundWorker. Decompress builds a fresh worker
/// that runs DoDecompress off the calling thread and then DecompressFinish, which passes the
/// succeeded flag to onFinished. The flag is shared across these steps: Decompress resets it to
/// true, and a caught exception in DoDecompress or a cancelled or failed worker result clears it.
/// Cancel only asks a running worker to stop.
/// </summary>
public class FileDecompress
{
	public System.Action<bool> onFinished;

	private System.ComponentModel.BackgroundWorker worker;

	private bool succeeded;

	private float progress;

	private string sourcePath;

	private string targetPath;

	public FileDecompress(string sourceFile, string targetFile)
	{
		this.succeeded = true;
		this.sourcePath = sourceFile;
		this.targetPath = targetFile;
		this.succeeded = true;
		this.onFinished = null;
	}

	public FileDecompress(string sourceFile, string targetFile, System.Action<bool> onFinished)
	{
		this.succeeded = true;
		this.sourcePath = sourceFile;
		this.targetPath = targetFile;
		this.succeeded = true;
		this.onFinished = onFinished;
		this.Progress = 0f;
	}

	/// <summary>
	/// Does nothing before Decompress has built a worker, or once that worker has finished.
	/// </summary>
	public void Cancel()
	{
		if (this.worker != null && this.worker.IsBusy)
		{
			this.worker.CancelAsync();
		}
	}

	public void Decompress()
	{
		// A new run starts as succeeded, whatever the last run gave.
		this.succeeded = true;
		this.worker = new System.ComponentModel.BackgroundWorker();
		this.worker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.DoDecompress);
		this.worker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.DecompressFinish);
		this.worker.WorkerSupportsCancellation = true;
		this.worker.RunWorkerAsync();
	}

	public void DecompressFileLZMA()
	{
	}

	public void DecompressFinish(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
	{
		UnityEngine.Debug.Log("DecompressFinish");
		if (e.Cancelled || e.Error != null)
		{
			this.succeeded = false;
		}
		if (this.onFinished != null)
		{
			this.onFinished(this.succeeded);
		}
	}

	public void DoDecompress(object sender, System.ComponentModel.DoWorkEventArgs e)
	{
		System.ComponentModel.BackgroundWorker backgroundWorker;
		SevenZip.Compression.LZMA.Decoder decoder;
		System.IO.FileStream input = null;
		System.IO.FileStream output = null;
		// The stream opens with 5 bytes of decoder properties and then an 8-byte uncompressed
		// size, 13 bytes in all before the compressed data.
		var properties = new byte[5];
		var sizeBytes = new byte[8];
		long outSize;
		try
		{
			backgroundWorker = (sender as System.ComponentModel.BackgroundWorker);
			decoder = new SevenZip.Compression.LZMA.Decoder();
			input = new System.IO.FileStream(this.sourcePath, System.IO.FileMode.Open);
			// FileMode.Create replaces any existing target file.
			output = new System.IO.FileStream(this.targetPath, System.IO.FileMode.Create);
			input.Read(properties, 0, 5);
			input.Read(sizeBytes, 0, 8);
			// The size is read as a 64-bit integer in the machine's byte order.
			outSize = System.BitConverter.ToInt64(sizeBytes, 0);
			decoder.SetDecoderProperties(properties);
			// The worker and its event args go to the decoder along with the expected output size.
			decoder.Code(input, output, input.Length, outSize, null, backgroundWorker, e);
			output.Flush();
			output.Close();
			input.Close();
		}
		catch (System.Exception exception)
		{
			// Errors are caught here and recorded only through the flag, which DecompressFinish
			// then passes on.
			this.succeeded = false;
			UnityEngine.Debug.Log("Decompress Erro!" + exception.Message);
		}
		finally
		{
			// Closes both files when decoding threw too, so neither stays open.
			if (output != null)
			{
				output.Close();
			}
			if (input != null)
			{
				input.Close();
			}
		}
	}

	public float Progress
	{
		get
		{
			return this.progress;
		}
		set
		{
			this.progress = value;
		}
	}
}
