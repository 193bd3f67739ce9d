using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test leaves the last test's scene and loads a fresh one, as the engine would.
public class PlayTests
{
    public PlayTests()
    {
        PlayerLoop.Clear();
        GameScene.Build();
        GameScene.Run(1);
    }

    [Fact]
    public void PlayStartsTheGameAndTheDaySong()
    {
        MainMenu.instance.PlaySelected();

        Assert.True(TimeManager.instance.startGame);
        Assert.True(SoundManager.instance.daySong.isPlaying);
    }
}
