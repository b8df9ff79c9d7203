/*
 * Checks the logo and title scenes end to end. Each test boots a scene with game.boot and drives
 * it with scripted clicks and waits through game.run or host.wait. It then checks the scene index
 * in engine.scene, stored PlayerPrefs values, the Social sign-in state or the text gathered in
 * game.log.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class titleTests {
    /// <summary>
    /// The argument is a regular expression, not plain text, and it is matched against the whole
    /// log gathered since boot.
    /// </summary>
    static int count(string text) => Regex.Matches(game.log.ToString(), text).Count;

    [Fact]
    public void logo_resets_googleLogin_and_loads_the_title_after_one_and_a_half_seconds() {
        game.boot(0, ("googleLogin", 1));
        // 1.4 s is just under the 1.5 s load time and the extra 0.2 s crosses it, so the load time
        // is checked from both sides.
        host.wait(1.4f);
        Assert.Equal(0, engine.scene);
        Assert.Equal(0, PlayerPrefs.GetInt("googleLogin", -1));
        host.wait(0.2f);
        Assert.Equal(1, engine.scene);
    }

    [Fact]
    public void title_signs_in_once_a_launch_after_the_tutorial() {
        game.boot(1, ("firstPlay", 0));
        // The title is reached a second time in the same launch, yet the log must hold only one
        // sign-in.
        game.run("click 2P", "wait 0.1", "click win50", "click 1p/pauseButtonOn", "click title", "wait 0.1");
        Assert.Equal(1, engine.scene);
        Assert.Equal(1, count("signed in"));
        Assert.True(Social.localUser.authenticated);
    }

    [Fact]
    public void title_does_not_sign_in_before_the_tutorial() {
        game.boot(1);
        Assert.Equal(0, count("signed in"));
        Assert.False(Social.localUser.authenticated);
    }

    [Fact]
    public void achievements_button_signs_in_first_then_shows_them() {
        game.boot(1);
        game.run("click achievements", "click achievements");
        // In the anchored log, the first click signs in before listing achievements, and the
        // second click lists them with no sign-in.
        Assert.Matches("sound button\nplay games: signed in\nplay games: achievements none\nsound button\nplay games: achievements none\n$", game.log.ToString());
    }

    [Fact]
    public void rank_button_signs_in_first_then_shows_the_leaderboard() {
        game.boot(1);
        game.run("click rank");
        Assert.Matches("sound button\nplay games: signed in\nplay games: leaderboard YOUR_LEADERBOARD_ID best 0\n$", game.log.ToString());
    }

    [Fact]
    public void quit_popup_no_hides_it_after_the_animation_and_yes_quits() {
        game.boot(1);
        // 0.6 s after "no", the hide trigger is set but the popup still exists; 0.2 s more removes
        // both the popup and its mask.
        game.run("click exit", "click no", "wait 0.6");
        Assert.True(GameObject.Find("gameEndPopup").GetComponent<Animator>().GetBool("hideTrigger"));
        host.wait(0.2f);
        Assert.Null(GameObject.Find("gameEndPopup"));
        Assert.Null(GameObject.Find("popupMask"));
        game.run("click exit");
        Assert.False(GameObject.Find("gameEndPopup").GetComponent<Animator>().GetBool("hideTrigger"));
        // The test takes a false result from host.command for the yes click as the application
        // quitting.
        Assert.False(host.command("click yes"));
    }

    [Fact]
    public void one_player_opens_the_tutorial_until_it_is_played_then_scene_2() {
        game.boot(1);
        game.run("click 1P", "wait 0.1");
        Assert.Equal(4, engine.scene);
        // Rebooting with firstPlay at 0 makes the same 1P click lead to scene 2 instead of scene
        // 4.
        game.boot(1, ("firstPlay", 0));
        game.run("click 1P", "wait 0.1");
        Assert.Equal(2, engine.scene);
    }

    [Fact]
    public void two_players_opens_scene_3() {
        game.boot(1);
        game.run("click 2P", "wait 0.1");
        Assert.Equal(3, engine.scene);
        Assert.NotNull(GameObject.Find("battleStartPopup"));
    }
}
