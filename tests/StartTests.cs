/*
 * Logging in from a fresh session shows the trial version, stores a TrialDate within the last
 * minute and logs no errors.
 */
using System;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void LoginOpensTheMainSceneOnATrial()
    {
        using var s = new Session();
        s.Do("click login.loginBut");
        Assert.Equal("Version: Trial", s.Do("show AppController.versionText"));
        Assert.True(DateTime.Now - DateTime.Parse(PlayerPrefs.GetString("TrialDate")) < TimeSpan.FromMinutes(1));
        Assert.Empty(s.Errors);
    }
}
