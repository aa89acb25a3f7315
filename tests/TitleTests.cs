using UnityEngine;
using Xunit;

public class TitleTests : EngineTest
{
	[Fact]
	public void OpeningClickFadesToTitleWithItsMusic()
	{
		Start("Opening");
		Frames(5);
		Assert.True(Playing("SE3"));
		Host.Click();
		Frames(120);
		Assert.Equal("Title", Scene);
		Assert.True(Playing("BGM5"));
		Assert.Equal(0, Host.Errors);
	}
}
