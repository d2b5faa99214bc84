/*
 * Checks the game starts on Splash, is still there after Wait(3), and reaches Menu after 1.2 more.
 */
using Xunit;

namespace Game.Tests
{
	public class SplashTests : Run
	{
		[Fact]
		public void SplashShowsTheLogoThenOpensTheMenu()
		{
			var p = Start();
			Assert.Equal("Splash", p.Level);
			p.Wait(3);
			Assert.Equal("Splash", p.Level);
			p.Wait(1.2f);
			Assert.Equal("Menu", p.Level);
		}
	}
}
