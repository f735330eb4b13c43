using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The start: login, language, class choice and intro, through Interface0 and the servers.</summary>
public class StartTests
{
    [Fact]
    public void LoginWithAnAccountFillsTheProfileAndGoesToTheIntro()
    {
        Play.Start();
        Play.Login("sakura", "cerisier");
        Play.Until(() => Memory.CurrentPage == Page.Intro);

        Assert.Equal("sakura", Cure.fromBase64(Memory.login));
        Assert.Equal("356", Memory.classe);
        Assert.True(Memory.classeLevel.Count >= 5);
        Assert.True(Memory.MapSolo.activeSelf);
    }

    [Fact]
    public void WrongPasswordIsRefusedAndTheFormComesBack()
    {
        Play.Start();
        Assert.False(EngineHooks.Controls.First(c => c.Text == Memory._TEXTES[24]).Enabled);
        Play.Login("sakura", "wrong");
        Play.Wait(2);

        Assert.Equal(Page.Connect, Memory.CurrentPage);
        Assert.True(Play.Has(Memory._TEXTES[24]));
    }
}
