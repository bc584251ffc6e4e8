/*
 * Builds table files in memory, hands them to the table loaders listed in GameRegistry.TableSet,
 * and checks the lookups the screens use. It also checks that a duplicate key is refused and that
 * a packed bundle written to a temporary folder unpacks byte for byte. Table writes a short 0 and
 * a short row count, then lets the body write that many rows.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Text;
using Xunit;

// A table's bytes, loaded as GameTableLoader loads them, read back through the screens' lookups.
// Files packed by CompressBundle.Write come back byte for byte through CompressProcess.Decompress.
public class DataTests {
	/// <summary>
	/// The count written is the length in characters, not bytes: a two-character string writes 2,
	/// then 4 bytes of UTF-16.
	/// </summary>
	static void Str(BinaryWriter w, string s) { w.Write(s.Length); w.Write(Encoding.Unicode.GetBytes(s)); }

	static byte[] Table(int rows, Action<BinaryWriter> body) {
		MemoryStream ms = new MemoryStream();
		BinaryWriter w = new BinaryWriter(ms);
		w.Write((short)0); w.Write((short)rows);
		body(w);
		return ms.ToArray();
	}

	static bool Load(string name, byte[] bytes) {
		// First throws when no table has that file name, so a misspelled name fails the test
		// instead of giving false.
		return GameRegistry.TableSet.First(t => t.FileName == name).Load(bytes);
	}

	[Fact]
	public void TablesLoadAndAnswerTheScreensLookups() {
		Assert.True(Load("strings", Table(2, w => {
			w.Write((ushort)7); Str(w, "粉絲專頁");
			w.Write((ushort)1); Str(w, "開始考試");
		})));
		Assert.True(Load("Message", Table(1, w => {
			w.Write((ushort)33); w.Write((byte)0); Str(w, "提示"); Str(w, "密碼錯誤"); Str(w, ""); w.Write((byte)2);
		})));
		Assert.Equal("開始考試", R_String.Get(1));
		Assert.Equal("粉絲專頁", R_String.Get(7));
		// Key 2 was never written, so the lookup must give null rather than a neighbouring row.
		Assert.Null(R_String.Get(2));
		R_Message row = TableData.GetData<R_Message>(33);
		Assert.Equal("密碼錯誤", row.Msg1);
		Assert.Equal(2, row.SoundID);
	}

	[Fact]
	public void TableWithADuplicateKeyFailsToLoad() {
		// Both rows carry key 1, so Load must refuse the table.
		Assert.False(Load("Terms", Table(2, w => {
			w.Write((byte)1); Str(w, "a");
			w.Write((byte)1); Str(w, "b");
		})));
	}

	[Fact]
	public void PackedFilesComeBackByteForByte() {
		string dir = Path.Combine(Path.GetTempPath(), "pack-" + Guid.NewGuid().ToString("N"));
		// src ends in "/" because later paths are joined to it by plain concatenation.
		string src = Path.Combine(dir, "src") + "/", outDir = Path.Combine(dir, "out");
		Directory.CreateDirectory(src + "dat");
		byte[] table = Encoding.UTF8.GetBytes(string.Concat(Enumerable.Repeat("問題與答案", 200)));
		byte[] packed;
		Assert.True(CompressProcess.EncodeLzma(table, out packed));
		// Two hundred repeats of one phrase compress well, so the packed form must be shorter than
		// the table.
		Assert.True(packed.Length < table.Length);
		File.WriteAllBytes(src + "dat/strings", packed);
		File.WriteAllBytes(src + "UpdateList.xml", Encoding.UTF8.GetBytes("fileFormatVersion: 1\n1\n"));

		CompressBundle bundle = new CompressBundle();
		DownloadBundleInfo[] infos = {
			new DownloadBundleInfo { FilePath = "dat/strings" }, new DownloadBundleInfo { FilePath = "UpdateList.xml" } };
		// The empty loop enumerates Write to its end so that all of its steps run.
		foreach (object _ in bundle.Write(src, infos, Path.Combine(dir, "File-0"), 0)) { }
		Assert.Equal("File-0=2", bundle.bundleText);

		// The bundle is read back from File-000, not from the File-0 name given to Write.
		foreach (object _ in CompressProcess.Decompress(File.ReadAllBytes(Path.Combine(dir, "File-000")), outDir)) { }
		// The unpacked file must equal the packed bytes, so unpacking the bundle leaves the LZMA
		// data as it is; DecodeLzma below restores the table.
		Assert.Equal(packed, File.ReadAllBytes(Path.Combine(outDir, "dat/strings")));
		Assert.Equal(File.ReadAllBytes(src + "UpdateList.xml"), File.ReadAllBytes(Path.Combine(outDir, "UpdateList.xml")));
		byte[] back;
		Assert.True(CompressProcess.DecodeLzma(packed, out back));
		Assert.Equal(table, back);
		// Runs only if every assertion passed; a failure leaves the temporary folder in place.
		Directory.Delete(dir, true);
	}
}
