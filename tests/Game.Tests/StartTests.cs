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
        // Multishoot costs the chakra of its own rows of the tables (3 a level).
        Assert.All(Memory.multishootLevel.Skip(1), j => Assert.Equal(3, j.chakra));

        // The avatar the server sends (one blue) is decoded, and ApplyAvatarImage pastes it onto a copy of its texture.
        Play.Until(() => Memory.avatar);
        Assert.Equal("40,60,120", Rgb(Memory.avatar.GetPixel(8, 8)));
        var sign = new GameObject("Sign").AddComponent<MeshRenderer>();
        sign.material.mainTexture = new Texture2D(256, 256);
        sign.gameObject.AddComponent<ApplyAvatarImage>();
        Play.Until(() => Rgb(((Texture2D)sign.material.mainTexture).GetPixel(150, 115)) == "40,60,120", 5);
        Assert.Equal("255,255,255", Rgb(((Texture2D)sign.material.mainTexture).GetPixel(20, 20)));
    }

    static string Rgb(Color c) => $"{c.r * 255:0},{c.g * 255:0},{c.b * 255:0}";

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
