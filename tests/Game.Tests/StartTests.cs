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

    [Fact]
    public void GuestGetsAGuestProfileAndIsAskedForAClan()
    {
        Play.Start();
        Play.Click(Memory._TEXTES[25]);
        Play.Until(() => Memory.CurrentPage == Page.Classe);

        Assert.True(Memory.isVisiteur);
        Assert.StartsWith("Guest", Cure.fromBase64(Memory.login));
    }

    [Fact]
    public void LanguageButtonReloadsTheTexts()
    {
        Play.Start();
        Play.Click("English");
        Play.Until(() => Play.Has("Log in"));
        Play.Click("Français");
        Play.Until(() => Play.Has("Connexion"));
    }

    [Fact]
    public void ChosenClanIsSavedAndTheNextLoginGoesToTheIntro()
    {
        Play.Start();
        Play.Login("kenshin", "katana");
        // kenshin plays in English: the texts reload in it after the login.
        Play.Click("Raiton - element Lightning, strong against Earth");
        Play.Click(Memory._TEXTES[18]);
        Play.Until(() => Memory.CurrentPage == Page.Intro);
        Assert.Equal("358", Memory.classe);

        Play.Restart();
        Play.Login("kenshin", "katana");
        Play.Until(() => Memory.CurrentPage == Page.Intro);
        Assert.Equal("358", Memory.classe);
    }
}
