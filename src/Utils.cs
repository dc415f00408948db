/*
 * Static helpers for frame-rate independent smoothing, centered row layout, short number labels,
 * GZip plus UTF-8 string compression and wrap-around indexing.
 */
using UnityEngine;
using System.Text;
using System.IO;
using System.IO.Compression;




public static class Utils{

	/// <summary>
	/// Moves a toward b so that the remaining gap shrinks by exp(-decay*dt); with dt 0 it returns
	/// a, and it nears b as dt grows.
	/// </summary>
	public static float ExpDecay(float a, float b, float decay, float dt){
		return b + (a-b)*Mathf.Exp(-decay*dt);
	}

	public static Vector3 ExpDecay(Vector3 a, Vector3 b, float decay, float dt){
		return b + (a-b)*Mathf.Exp(-decay*dt);
	}

	/// <summary>
	/// Centers totalElement slots on zero: size 1, space 0.5 and 3 elements give -1.5, 0 and 1.5
	/// for indices 0 to 2.
	/// </summary>
	public static float TargetXPos(float elementSize, float space, int index, int totalElement){
		return (elementSize+space)*(totalElement-1)*-0.5f+(elementSize+space)*index;
	}

	static string[] numberUnit = new string[]{"", "k", "M", "G"};

	public static string FormatNumber(int value){
		int unitlevel = 0;
		// Divides by 1000 for each unit and truncates, so 12345 gives 12k and 1500000 gives 1M;
		// the int range never goes past G.
		while (value > 999)
		{
			value /= 1000;
			unitlevel++;
		}
		unitlevel = Mathf.Min(unitlevel, numberUnit.Length);
		return string.Format("{0}{1}", value, numberUnit[unitlevel]);
	}

	public static string CompressString(this string text)
	{
		byte[] buffer = Encoding.UTF8.GetBytes(text);
		using (var ms = new MemoryStream()) {
			using (var zip = new GZipStream(ms, CompressionMode.Compress))
			{
				zip.Write(buffer, 0, buffer.Length);
			}
			// The GZip stream is closed first so that its final compressed block is written to ms
			// before it is read.
			return System.Convert.ToBase64String(ms.ToArray());
		}
	}

	public static byte[] CompressStringToBytesArray(string text)
	{
		byte[] buffer = Encoding.UTF8.GetBytes(text);
		using (var ms = new MemoryStream())
        {
			using (var zip = new GZipStream(ms, CompressionMode.Compress, true))
			{
				zip.Write(buffer, 0, buffer.Length);
        	}
			return ms.ToArray();
		}
	}

	public static string DecompressStringFromByte(byte[] compressedDataString)
	{
        using (var compressedStream = new MemoryStream(compressedDataString))
        using (var zipStream = new GZipStream(compressedStream, CompressionMode.Decompress))
        using (var resultStream = new StreamReader(zipStream, Encoding.UTF8))
        {
			return resultStream.ReadToEnd();
        }
    }

	public static string DecompressString(this string compressedDataString)
	{
        using (var compressedStream = new MemoryStream(System.Convert.FromBase64String(compressedDataString)))
        using (var zipStream = new GZipStream(compressedStream, CompressionMode.Decompress))
        using (var resultStream = new StreamReader(zipStream, Encoding.UTF8))
        {
			return resultStream.ReadToEnd();
        }
    }
	
	public static int GetNextIndex(int currentIndex, int count)
	{
		// count must be positive; 4 with count 5 wraps to 0, and GetPreviousIndex adds count first
		// so that 0 goes to 4.
		return (currentIndex +1) % count;
	}
	
	public static int GetPreviousIndex(int currentIndex, int count)
	{
		return (currentIndex - 1 + count) % count;
	}
}
