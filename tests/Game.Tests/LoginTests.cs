using Xunit;

// J13-J14: a new account made from the login screen, then the main menu.
public class LoginTests {
	[Fact]
	public void NewAccountReachesMainMenu() { Isolated.Run(() => {
		using (Harness h = new Harness()) {
			Assert.True(h.StartLoggedIn());
		}
	}); }
}
