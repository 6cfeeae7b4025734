using System.Collections.Generic;
using System.IO;
using AldeLia;
using Xunit;

/// <summary>The encrypted FileMap file (its strings through AES).</summary>
[Collection("Game")]
public class SecurityTests
{
	/// <summary>
	/// Runs once with compression and once without, so both file forms must read back the same way.
	/// </summary>
	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void FileMapIsReadBackAndAChangedByteIsRefused(bool compressed)
	{
		string path = Path.Combine(Game.NewDir(), "map.dat");
		FileMap map = new FileMap();
		map.SetInt("stage", 12);
		map.SetLong("coin", 9876543210L);
		map.SetString("name", "ME");
		map.SetStringArray("ids", new List<string> { "a", "b" });
		map.SetIntArray("none", new List<int>());
		FileMap inner = new FileMap();
		inner.SetBool("on", true);
		map.SetFileMap("inner", inner);
		map.WriteToFile(path, "secret", compressed);
		// The written string must not appear as plain text in the file.
		Assert.DoesNotContain("ME", File.ReadAllText(path));

		FileMap read = new FileMap();
		Assert.True(read.ReadFromFile(path, "secret"));
		Assert.Equal(12, read.GetInt("stage"));
		Assert.Equal(9876543210L, read.GetLong("coin"));
		Assert.Equal("ME", read.GetString("name"));
		Assert.Equal(new List<string> { "a", "b" }, read.GetStringArray("ids"));
		Assert.Empty(read.GetIntArray("none"));	// an empty list is kept, not lost
		Assert.True(read.GetFileMap("inner").GetBool("on"));

		byte[] bytes = File.ReadAllBytes(path);
		bytes[1] ^= 0x5a;	// the stored CRC no longer matches the data
		File.WriteAllBytes(path, bytes);
		// A refused read also clears the values the map held from the earlier read.
		Assert.False(read.ReadFromFile(path, "secret"));
		Assert.False(read.HasInt("stage"));
	}
}
