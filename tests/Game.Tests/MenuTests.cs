using UnityEngine;
using Xunit;

public class MenuTests : Scene
{
    [Fact]
    public void IntroPlaysTheMovieReadsTheSwitchesAndLoadsCharacterSelect()
    {
        PlayerPrefs.SetInt("isMusic", 1);
        PlayerPrefs.SetInt("isSound", 0);
        GlobalVars.isSound = 1;
        MainCamera();
        Add<Intro>("Intro");

        Host.Run(0.5f);
        Assert.Contains("Intro.mp4", Log);
        Assert.Equal(1, GlobalVars.isMusic);
        Assert.Equal(0, GlobalVars.isSound);
        Assert.Equal(string.Empty, Application.loadedLevelName);

        Host.Run(0.6f);
        Assert.Equal("SiliBili", Application.loadedLevelName);
        Assert.Null(GameObject.Find("Intro"));
    }
}
