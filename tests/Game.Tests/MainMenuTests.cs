/*
 * Drives the running game through Play to check the main menu reached by Enter: the options,
 * training, appearance, grade, bonus and credits pages. Each test starts the game, logs in and
 * skips the intro, then clicks labels looked up by index through T, so the clicks still match
 * after the language changes. Values are read back from Memory, mostly after Play.Restart or
 * NextLogin, to show they were stored and not only shown. Stat values go through Stat before they
 * are compared, and the options test clears PlayerPrefs at its end.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The main menu (Interface1): options, training, appearance, grade, bonus page, credits and links.</summary>
public class MainMenuTests
{
    static string T(int i) => Memory._TEXTES[i];

    static float Stat(string obfuscated) => Cure.deObfuscate(obfuscated);

    /// <summary>A click on a -/+ repeat button, then the time the button waits before it counts again.</summary>
    static void Press(string text, int index = 0)
    {
        Play.Click(text, index);
        // Without this wait, two presses in a row could fall inside the button's delay and count
        // once, and the point counts asserted later rely on every press counting.
        Play.Wait(0.06f);
    }

    /// <summary>Logs in, skips the intro once its texts are those of the profile's language, and waits for the main menu drawn.</summary>
    static Interface1 Enter(string login = "sakura", string password = "cerisier", string skip = "Passer")
    {
        Play.Login(login, password);
        // The skip label depends on the profile's language, so callers pass "Skip" for the hanzo
        // account.
        Play.Until(() => Memory.CurrentPage == Page.Intro && Play.Has(skip));
        Play.Click(skip);
        // Waiting for gradeMesh as well lets the grade test read it right after Enter without
        // meeting a null.
        Play.Until(() => Memory.Interface1 && Memory.Interface1.gradeMesh && Play.Has(T(262)));
        return Memory.Interface1;
    }

    /// <summary>The game started again on the same servers: the next login of that account.</summary>
    static void NextLogin()
    {
        Play.Restart();
        Enter();
    }

    [Fact]
    public void OptionsAreSavedObeyedAndReadBackAtTheNextStart()
    {
        Play.Start();
        Enter();
        try
        {
            Play.Click(T(264));
            Play.Click(T(31));
            // Clicking a key's button and then pressing a key binds that key, so Z is replaced by
            // P and S by Q.
            Play.Click("Z");
            Play.Run("key P");
            Play.Click("S");
            Play.Run("key Q");
            Assert.Equal(KeyCode.P, Memory.Inputs["avancer"].keycode);
            Assert.Equal(KeyCode.Q, Memory.Inputs["reculer"].keycode);
            // gauche is expected to be left with no key once Q has gone to reculer.
            Assert.Equal(KeyCode.None, Memory.Inputs["gauche"].keycode);
            Play.Click(T(35));
            Play.Click(T(32));
            // Slider 0 and slider 1 are read back after the restart as VolumeSonore 0.3 and
            // VolumeMusique 0.2.
            Play.Run("slider 0 0.3");
            Play.Run("slider 1 0.2");
            Play.Click(T(35));
            Play.Click(T(33));
            Play.Click(T(92));
            Play.Run("slider 0 80");
            Play.Click(T(427));
            Play.Click(T(312));
            Assert.True(Screen.fullScreen);
            Play.Click(T(35));
            Play.Click(T(34));
            Play.Click("English");
            // Waits for the text table to be reloaded in English, after which index 314 reads
            // "Back".
            Play.Until(() => T(314) == "Back");

            Play.Click("Back");
            Play.Click(T(261));
            Play.Click(T(267));
            Play.Until(() => Memory.PlayerOrigine && Memory.PlayerOrigine.GetComponent<FPSParams>().isControllable);
            Vector3 from = Memory.PlayerOrigine.transform.position;
            // Z is no longer bound, so the z coordinate must not change at one decimal; P then has
            // to carry the player more than 2 units.
            Play.Run("hold Z 0.5");
            Assert.Equal(from.z, Memory.PlayerOrigine.transform.position.z, 1);
            Play.Run("hold P 0.5");
            Assert.True(Vector3.Distance(from, Memory.PlayerOrigine.transform.position) > 2);

            // After the restart every value comes from what was stored, not from the running menu.
            Play.Restart();
            Assert.Equal(KeyCode.P, Memory.Inputs["avancer"].keycode);
            Assert.Equal(KeyCode.None, Memory.Inputs["gauche"].keycode);
            Assert.Equal(0.3f, Memory.VolumeSonore, 3);
            Assert.Equal(0.2f, Memory.VolumeMusique, 3);
            Assert.Equal(5f, Memory.Quality);
            Assert.Equal(80f, Memory.FieldOfView);
            Assert.True(Memory.DepthOfField);
            Assert.False(Memory.HasCrashed);
        }
        finally
        {
            // Runs even when an assertion fails, so the stored options do not carry over into the
            // other tests.
            PlayerPrefs.DeleteAll();
        }
    }

    [Fact]
    public void TrainingIsSavedAndComesBackAtTheNextLogin()
    {
        Play.Start();
        Enter();
        Play.Click(T(262));
        Press("+", 2);
        Press("+", 2);
        Press("+", 3);
        // After three presses the remaining-points text must read 44.
        Assert.True(Play.Has(T(150).Replace("##RESTANT##", "44")));
        Play.Click(T(113));
        Press("+", 0);
        Assert.True(Play.Has(T(181).Replace("##RESTANT##", "28")));
        Play.Click(T(117));
        Play.Until(() => Play.Has(T(115)));
        Assert.Equal(2, Stat(Memory.vie));
        // The saved notice is expected to disappear within 5.1 seconds.
        Play.Wait(5.1f);
        Assert.False(Play.Has(T(115)));

        // The stats read here come back from the login, not from the values still in memory.
        NextLogin();
        Assert.Equal(2, Stat(Memory.vie));
        Assert.Equal(1, Stat(Memory.chakra));
        Assert.Equal(1, Stat(Memory.boule));
    }

    [Fact]
    public void PlayStaysANoticeUntilSpeedAndStrengthAreTrained()
    {
        Play.Start();
        Enter();
        Assert.True(Play.Has(T(261)));
        Play.Click(T(262));
        // With both index 0 and index 1 at zero, Play becomes a Label whose tooltip holds T(256);
        // after raising index 1 it holds T(258); once index 0 is raised as well, Play leads to
        // GameStart.
        Press("-", 0);
        Press("-", 1);
        Play.Click(T(117));
        Play.Until(() => Play.Has(T(115)));
        Play.Click(T(314));
        Play.Until(() => Play.Has(T(259)));
        GuiControl notice = EngineHooks.Controls.First(c => c.Text == T(259));
        Assert.Equal("Label", notice.Kind);
        Assert.Equal(T(260).Replace("##MESSAGE##", T(256)), notice.Tooltip);

        Play.Click(T(262));
        Press("+", 1);
        Play.Click(T(117));
        Play.Click(T(314));
        Play.Until(() => Play.Has(T(259)));
        Assert.Equal(T(260).Replace("##MESSAGE##", T(258)), EngineHooks.Controls.First(c => c.Text == T(259)).Tooltip);

        Play.Click(T(262));
        Press("+", 0);
        Play.Click(T(117));
        Play.Click(T(314));
        Play.Click(T(261));
        Assert.Equal(Page.GameStart, Memory.CurrentPage);
    }

    [Fact]
    public void PointsStopAtWhatTheLevelGivesAndSkillRowsFollowClassAndLevel()
    {
        Play.Start();
        Enter();
        Play.Click(T(262));
        int spent = 0;
        // Presses the third "+" until it is disabled, so spent counts every point the level
        // allows: 5 + 3 * 15 - 3 = 47.
        while (EngineHooks.Controls.Where(c => c.Text == "+").ElementAt(2).Enabled) { Press("+", 2); spent++; }
        Assert.Equal(5 + 3 * 15 - 3, spent);
        // Once the points run out, every "+" on the page must be disabled.
        Assert.All(EngineHooks.Controls.Where(c => c.Text == "+"), c => Assert.False(c.Enabled));

        Play.Click(T(113));
        Assert.True(Play.Has(T(168)));
        // The skill page shows 9 "+" rows, and the rows with texts 162, 164, 166 and 170 must be
        // hidden for this account.
        Assert.Equal(9, EngineHooks.Controls.Count(c => c.Text == "+"));
        Assert.False(Play.Has(T(162)) || Play.Has(T(164)) || Play.Has(T(166)) || Play.Has(T(170)));

        Play.Click(T(117));
        Play.Until(() => Play.Has(T(115)));
        // All 47 points went into vie, so vie reads 47 after the save.
        Assert.Equal(47, Stat(Memory.vie));
    }

    [Fact]
    public void LevelsTheServerRefusesShowTheErrorText()
    {
        Play.Start();
        Enter();
        // Sets the experience before the training page opens, so the page allows more points on
        // index 3 than the server accepts.
        Memory.saveExp(Cure.obfuscate(1600));
        Play.Click(T(262));
        while (EngineHooks.Controls.Where(c => c.Text == "+").ElementAt(3).Enabled) Press("+", 3);
        Play.Click(T(117));
        Play.Until(() => Play.Has(T(116)));
        Play.Wait(21);
    }

    [Fact]
    public void AppearanceIsSavedAndComesBackAtTheNextLogin()
    {
        Play.Start();
        Interface1 menu = Enter();
        Play.Click(T(262));
        Play.Click(T(114));
        Play.Until(() => Play.Has("Oni mask"));
        Renderer preview = menu.personnalisation.GetComponent<Renderer>();
        Play.Until(() => preview.materials[1].mainTexture != null);
        Texture oni = preview.materials[1].mainTexture;
        Play.Click("<", 1);
        Play.Click(">", 2);
        Play.Click(">", 4);
        Play.Click(">", 6);
        Assert.True(Play.Has("Hood") && Play.Has("White") && Play.Has("Monk robe") && Play.Has("Belt"));
        Play.Until(() => preview.materials[1].mainTexture != oni);
        Play.Click(T(117));
        Play.Until(() => Play.Has(T(115)));

        NextLogin();
        // The order is mask, mask colour, mask detail, costume, costume colour, costume detail.
        Assert.Equal((0, 1, 0, 1, 0, 1), (Memory.masque, Memory.couleurMasque, Memory.detailMasque, Memory.costume, Memory.couleurCostume, Memory.detailCostume));
        Play.Click(T(262));
        Play.Click(T(114));
        Play.Until(() => Play.Has("Hood") && Play.Has("Monk robe") && Play.Has("Belt"));
    }

    [Fact]
    public void GradeRaiseSetsEveryLevelBackToZeroAndShowsTheBadgeOfTheGrade()
    {
        Play.Start();
        Interface1 menu = Enter("hanzo", "shuriken", "Skip");
        // At grade 0 no badge is drawn.
        Assert.False(menu.gradeMesh.enabled);
        Play.Click(T(262));
        Play.Click("up");
        Play.Click(T(330));
        Assert.Equal(0, Stat(Memory.grade));
        Play.Click("up");
        Play.Click(T(329));
        Play.Until(() => Stat(Memory.grade) == 1);

        Assert.True(menu.gradeMesh.enabled);
        foreach (string s in new[] { Memory.force, Memory.vitesse, Memory.vie, Memory.chakra, Memory.boule, Memory.doubleSaut, Memory.multishoot, Memory.teleportation, Memory.kamiRaijin })
            Assert.Equal(0, Stat(s));
        Play.Until(() => Play.Has(T(110).Replace("##LEVEL##", "11").Replace("##NOM##", "Genin")));
        Assert.False(Play.Has("up"));
        // After the raise, the control whose tooltip is T(142) shows 5.
        Assert.Equal("5", EngineHooks.Controls.First(c => c.Tooltip == T(142)).Text);
        Play.Click(T(314));
        Play.Until(() => Play.Has(T(259)));
        Assert.Equal(T(260).Replace("##MESSAGE##", T(257)), EngineHooks.Controls.First(c => c.Text == T(259)).Tooltip);

        // The badge is chosen by texture offset, so an equal offset after the restart means the
        // same grade badge.
        Vector2 badge = menu.gradeMesh.material.mainTextureOffset;
        Play.Restart();
        menu = Enter("hanzo", "shuriken", "Skip");
        Assert.Equal(1, Stat(Memory.grade));
        Assert.True(menu.gradeMesh.enabled);
        Assert.Equal(badge, menu.gradeMesh.material.mainTextureOffset);
    }

    [Fact]
    public void BonusPageCountsAchievementsAndShowsTheRewardTiers()
    {
        Play.Start();
        Enter();
        Play.Click(T(263));
        // 2 achievements of 25 give 2 / 25 = 8%.
        Play.Until(() => Play.Has("8%"));
        Assert.True(Play.Has(T(120).Replace("##NUM##", "2").Replace("##TOTAL##", "25")));
        Assert.True(Play.Has(Memory.accomplissementDescription[0]));
        Assert.False(Play.Has(Memory.accomplissementDescription[1]));
        Play.Click(T(119));
        // The tiers page must show the tiers reached (128, 137) and hide the ones not reached
        // (126, 135).
        Play.Until(() => Play.Has(T(121).Replace("##NUMASSASSINNAT##", "4").Replace("##NUMCOURSE##", "6")));
        Assert.True(Play.Has(T(128)) && Play.Has(T(137)));
        Assert.False(Play.Has(T(126)) || Play.Has(T(135)));
    }

    [Fact]
    public void CreditsAndLinksOpenTheirUrls()
    {
        Play.Start();
        // Clicked before login, so the register address comes first in the list of opened URLs.
        Play.Click(T(362));
        Enter();
        Play.Click(T(265));
        Play.Until(() => Play.Has(T(100)) && Play.Has("Contributor Q"));
        Play.Run("click Discord");
        Play.Run("click Mail");
        // The version goes into the link label, so the click text must carry the same "9.9".
        Memory.ServerVersion = "9.9";
        Play.Click(T(467) + " (<i>v.9.9</i>).");
        // The addresses are expected in the order of the clicks above.
        Assert.Equal(new[] { Request.AbsolutUrl + "/fr/register", "https://discord.gg/INVITE_CODE", Request.AbsolutUrl + "/fr/nous-contacter", "http://game.example/fr/jouer" }, EngineHooks.OpenedUrls);
        Play.Click(T(314));
        Assert.Equal(Page.MainMenu, Memory.CurrentPage);
    }
}
