/*
 * Checks that the splash scene plays its audio, is still up at 2.2 s, and has loaded the menu by
 * 2.4 s.
 */
using UnityEngine;
using Xunit;

public class SplashTests : GameTest
{
    [Fact]
    public void SplashLoadsTheMenuAfterItsDelay()
    {
        Engine.LoadScene(Splash);
        Engine.Wait(2.2f);
        Assert.Equal("Splash", Application.loadedLevelName);
        Assert.True(Get<AudioSource>("Splash").isPlaying);
        Engine.Wait(0.2f);
        Assert.Equal("Menu", Application.loadedLevelName);
    }
}
