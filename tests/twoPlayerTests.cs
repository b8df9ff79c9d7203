/*
 * Plays scene 3, the two-player battle, through whole turns. battle boots the scene and picks the
 * 50-point win score, and toPlayer2 ends player 1's turn and waits out the 1.6 s change popup.
 * Slots 0 to 2 belong to player 1 and slots 3 to 5 to player 2, whose side is drawn turned 180
 * degrees. Tests place blocks, preset the board, and set scores or rotation counts directly
 * through interfaceData2P, then read texts, grey slots, timeline masks and logged events.
 */
using UnityEngine;
using Xunit;

// Scene 3 with seed 1 deals both players the blocks 2 (an L of three), 0 (one cell) and 4 (two by two).
public class twoPlayerTests {
    /// <summary>
    /// The component is looked up afresh on each access, so it reflects whatever gameField exists
    /// at the time of the call.
    /// </summary>
    static interfaceData2P ui => GameObject.Find("gameField").GetComponent<interfaceData2P>();

    static void battle(params (string key, int value)[] prefs) {
        game.boot(3, prefs);
        game.run("click win50");
    }

    static void toPlayer2() {
        game.run("click 1p/endTurnButtonOn", "wait 1.6");
    }

    /// <summary>
    /// The width of a player's timeline mask serves as that player's turn timer; the win test shows
    /// 6 as its full width.
    /// </summary>
    static float bar(string player) => GameObject.Find("gameCanvas/" + player + "/timelineMask").GetComponent<SpriteMask>().size.x;

    /// <summary>
    /// The waiting player's slots are expected to show the block_over sprite on their first child.
    /// </summary>
    static bool grey(int slot) => game.slot(slot).transform.GetChild(0).GetComponent<SpriteRenderer>().sprite.name == "block_over";

    [Fact]
    public void choosing_a_win_score_starts_player_1s_turn() {
        game.boot(3);
        Assert.True(ui.isShowBattleStartPopup());
        game.run("click win50");
        Assert.False(ui.isShowPopup());
        Assert.Equal(new[] { "3", "3", "0", "0", "50", "50" }, new[] { game.text("1p/rotateCountText"), game.text("2p/rotateCountText"),
            game.text("1p/nowScoreText"), game.text("2p/nowScoreText"), game.text("1p/maxScoreText"), game.text("2p/maxScoreText") });
        Assert.Equal(new[] { false, false, false, true, true, true }, new[] { grey(0), grey(1), grey(2), grey(3), grey(4), grey(5) });
        // Adding 0.5 before flooring rounds the angle to a whole degree, so 179.9996 counts as
        // 180.
        Assert.Equal(180, Mathf.Floor(game.slot(3).transform.rotation.eulerAngles.z + 0.5f));
        Assert.Equal(1, game.count("ads: banner hidden"));
    }

    [Fact]
    public void the_end_turn_button_adds_the_rotations_left_and_player_2_places_turned_blocks() {
        battle();
        game.place(0, 0, 0);
        game.run("click 1p/endTurnButtonOn");
        // The three-cell L placed earlier scores 3, and ending the turn adds the 3 unused
        // rotations, giving 6.
        Assert.Equal("6", game.text("1p/nowScoreText"));
        Assert.Equal("6", game.text("turnChangePopup/animObj/turnChange1pScoreText"));
        host.wait(1.6f);
        Assert.False(ui.isShowPopup());
        Assert.Equal(new[] { true, false }, new[] { grey(0), grey(3) });
        Assert.Equal("3", game.text("2p/rotateCountText"));
        game.place(3, 5, 5);
        // Player 2's copy of the L is turned, so placing it at (5,5) fills the cells below and to
        // the right of that point.
        Assert.Equal(new[] { 3, 3, 3 }, new[] { game.cell(5, 6), game.cell(6, 6), game.cell(6, 5) });
        Assert.Equal("3", game.text("2p/nowScoreText"));
    }

    [Fact]
    public void the_timer_ends_a_turn_after_thirty_seconds_with_a_warning_in_the_last_five() {
        battle();
        // At 24.5 s the final five seconds have not begun; one more second starts them and the
        // warning sound plays once. After 30.5 s the turn has ended and its 3 rotations are
        // scored.
        host.wait(24.5f);
        Assert.Equal(0, game.count("sound time"));
        host.wait(1);
        Assert.Equal(1, game.count("sound time"));
        host.wait(5);
        Assert.Equal("3", game.text("1p/nowScoreText"));
        Assert.True(ui.turnChangePopup.activeSelf);
    }

    [Fact]
    public void break_points_and_rotations_go_to_the_player_who_broke_the_line() {
        battle();
        toPlayer2();
        // The bottom row lacks one cell, and player 2's one-cell block from slot 4 completes it.
        game.board("........", "........", "........", "........", "........", "........", "........", ".1111111");
        game.place(4, 0, 0);
        host.wait(1);
        // Only player 2 gains from the break: its score reaches 9 and its rotations rise from 3 to
        // 4, while player 1 keeps 3 and 0.
        Assert.Equal(new[] { "9", "4", "3", "0" }, new[] { game.text("2p/nowScoreText"), game.text("2p/rotateCountText"),
            game.text("1p/nowScoreText"), game.text("1p/rotateCountText") });
    }

    [Fact]
    public void a_player_with_no_move_and_no_rotation_ends_the_turn() {
        battle();
        // Player 1 fills the lone free cell with the one-cell block from slot 1, and with
        // rotations at 0 that player has no move left.
        game.board("1111111#", "111111#1", "11111#11", "1111#111", "111#1111", "11#11111", "1#111111", "#111111.");
        ui.setRotateCount(true, 0);
        game.place(1, 7, 0);
        host.wait(1.6f);
        Assert.Equal(1, game.count("sound turnEnd"));
        // A mask below 6 shows that player 2's timer is already running.
        Assert.True(bar("2p") < 6);
        Assert.Equal("3", game.text("2p/rotateCountText"));
    }

    [Fact]
    public void pause_turns_to_its_player_and_holds_the_timer_until_resume() {
        battle();
        toPlayer2();
        game.run("click 2p/pauseButtonOn");
        Assert.Equal(180, Mathf.Floor(ui.pausePopup.transform.rotation.eulerAngles.z + 0.5f));
        float held = bar("2p");
        host.wait(2);
        // The mask stays at the same width while paused.
        Assert.Equal(held, bar("2p"));
        game.run("click resume", "wait 1");
        Assert.True(bar("2p") < held);
        // Escape during play opens the pause popup as well.
        game.run("key Escape");
        Assert.True(ui.isShowPausePopup());
    }

    [Fact]
    public void reaching_the_win_score_shows_the_winner_and_counts_the_battle() {
        battle(("battlePlayCount", 5));
        toPlayer2();
        // 49 plus player 2's one-cell block makes exactly 50, which ends the battle right after
        // the placement.
        ui.setScore(false, 49);
        game.place(4, 3, 3);
        Assert.True(ui.isShowGameoverPopup());
        Assert.Equal(new[] { "50", "3" }, new[] { game.text("gameoverPopup/ui_pause_2pscore"), game.text("gameoverPopup/ui_pause_1pscore") });
        Assert.NotNull(GameObject.Find("gameoverPopup/2pWin"));
        Assert.Null(GameObject.Find("gameoverPopup/1pWin"));
        Assert.Equal(180, Mathf.Floor(ui.gameoverPopup.transform.rotation.eulerAngles.z + 0.5f));
        Assert.Equal(6, bar("2p"));
        Assert.Equal(1, game.count("ads: shown video2P"));
        // battlePlayCount rises from 5 to 6; achievement 07 is reported with 1 and achievement 06
        // is not reported.
        Assert.Equal(6, PlayerPrefs.GetInt("battlePlayCount"));
        Assert.Equal(0, game.count("YOUR_ACHIEVEMENT_ID_06"));
        Assert.Equal(1, game.count("YOUR_ACHIEVEMENT_ID_07 1"));
    }

    [Fact]
    public void ending_a_turn_past_the_win_score_ends_the_battle_and_keeps_touches_locked() {
        battle();
        // 48 plus the 3 unused rotations gives 51, past the 50-point win score.
        ui.setScore(true, 48);
        game.run("click 1p/endTurnButtonOn", "wait 0.1");
        Assert.True(ui.isShowGameoverPopup());
        Assert.True(GameObject.Find("gameField").GetComponent<eventController>().touchBlock);
    }

    [Fact]
    public void a_single_cell_hint_goes_once_its_block_is_placed() {
        battle();
        game.board("111111##", "11111#11", "1111#111", "111#1111", "11#11111", "1#111111", "#1111111", "1111111.");
        toPlayer2();
        // A hint naming type 0, the one-cell block, shows in the display for player 2; after that
        // block is used it must be gone.
        Assert.Contains("hint: type 0", host.show());
        game.place(4, 7, 0);
        game.run("wait 1", "click 2p/endTurnButtonOn", "wait 1.6");
        game.place(1, 3, 3);
        Assert.DoesNotContain("hint:", host.show());
    }

    [Fact]
    public void the_turn_change_popup_faces_the_player_whose_turn_comes_even_after_a_restart() {
        battle();
        toPlayer2();
        // After a restart from player 2's pause, player 1 ending the turn must still turn the
        // popup toward player 2.
        game.run("click 2p/pauseButtonOn", "click restart", "click win50", "click 1p/endTurnButtonOn");
        Assert.Equal(180, Mathf.Floor(ui.turnChangePopup.transform.rotation.eulerAngles.z + 0.5f));
        game.run("wait 1.6", "click 2p/endTurnButtonOn");
        Assert.Equal(0, Mathf.Floor(ui.turnChangePopup.transform.rotation.eulerAngles.z + 0.5f));
    }

    [Fact]
    public void restart_goes_back_to_battle_ready_and_title_to_the_title() {
        battle();
        game.place(0, 0, 0);
        game.run("click 1p/pauseButtonOn", "click restart");
        Assert.True(ui.isShowBattleStartPopup());
        // Restart clears the cell placed before it.
        Assert.Equal(0, game.cell(0, 0));
        game.run("click win100", "key Escape", "click title", "wait 0.1");
        Assert.Equal(1, engine.scene);
        // Only one 2P video ad is logged across the restart and the return to the title.
        Assert.Equal(1, game.count("ads: shown video2P"));
    }
}
