using System.Collections;
using Xunit;

public class SessionTests
{
	[Fact]
	public void LoginCreatesTheUserAndFindsItAgainAfterARestart()
	{
		string data = GameWorld.Boot();
		IDictionary first = GameWorld.Login();
		IDictionary lobby = GameWorld.Lobby();
		GameWorld.Boot(data);
		IDictionary again = GameWorld.Login();
		Assert.Equal(first["uidx"], again["uidx"]);
		Assert.Equal(((IDictionary)lobby["game"])["gold"], ((IDictionary)GameWorld.Lobby()["game"])["gold"]);
	}
}
