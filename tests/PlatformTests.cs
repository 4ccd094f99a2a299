using Xunit;

/// <summary>The game's Android wrappers off Android.</summary>
public class PlatformTests : SceneTest
{
    [Fact]
    public void OffAndroidTheWrappersSkipTheNativeSideAndReturnTheirFallbacks()
    {
        PlayingScene.Build(dataDir, false);
        // The native side would answer false, null and null here.
        Assert.True(DoodlePlatform.IsNetworkAvailable());
        Assert.Equal(dataDir, DoodlePlatform.GetStorageRoot());
        Assert.Equal("0.9.0", DoodlePlatform.getVersionName());
    }
}
