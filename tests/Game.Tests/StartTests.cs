using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// J1-J12: from GameLaunch on a new GameObject to the login screen, with the file server on loopback.
public class StartTests {
	[Fact]
	public void FreshStartUnpacksDownloadsAndShowsLogin() { Isolated.Run(() => {
		using (Harness h = new Harness()) {
			Assert.True(h.StartToLogin());
			Assert.True(File.Exists(Path.Combine(h.Data, "dat/stage")));
			Assert.EndsWith("10000002", File.ReadAllText(Path.Combine(h.Data, "UpdateList.xml")).Trim());
			Assert.Equal("夏季檢定開跑", R_String.Get(148));
		}
	}); }
}
