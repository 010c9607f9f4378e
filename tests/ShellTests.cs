using Xunit;

public class ShellTests : ClientTest
{
	public ShellTests(ServerFixture server) : base(server) { }

	[Fact]
	public void LoginReachesTheLobbyWithNameAndBalance()
	{
		WaitForScreen("login/version \"V 1.0\"");
		Login();
		WaitForScreen("usernameTxt \"Welcome, demo\"");
		Assert.Contains("balChipTxt \"10000\"", Screen());
	}
}
