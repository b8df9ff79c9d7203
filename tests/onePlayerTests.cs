/*
 * Plays the one-player scene through the example host and checks its rules. These cover placing
 * and refusing blocks, breaking rows, turning cells with stars, game over and the rewarded ad, the
 * best score, pause, restart and title, achievements, face icons, sound, the tutorial scene and
 * interstitials. Each test boots a fresh launch with new prefs. Where a test needs a position, it
 * sets the board with game.board. It then asserts on cells, on-screen texts, PlayerPrefs and
 * counts of text in the captured log.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Scene 2 with seed 1 deals the blocks 2 (an L of three), 1 (two upright) and 4 (two by two).
public class onePlayerTests {
    static interfaceData1P ui => GameObject.Find("gameField").GetComponent<interfaceData1P>();
    static eventController1P events => GameObject.Find("gameField").GetComponent<eventController1P>();

    // Full but for an upright pair at the top right (for block 1), a single hole in every other row and
    // column, and at the bottom left an L of three (for block 2) or an upright pair (for none).
    static void nearlyFull(bool holeForAnL) {
        // Rows go top first, so the top right pair is (7, 6) and (7, 7). With holeForAnL, the L is
        // (0, 0), (1, 0) and (0, 1). Without it, (1, 0) is filled and row 5 gets a second hole at
        // x 1, which leaves (0, 0) and (0, 1) as the upright pair.
        game.board("11111.1.", "111.111.", holeForAnL ? "111111.1" : "1.1111.1", "1111.111", "1111111.", "11.11111", ".1111111", holeForAnL ? "..111111" : ".1111111");
    }

    static void gameOver() {
        game.boot(2);
        nearlyFull(false);
        // Takes away both starting rotations, so once block 1 fills the top right pair neither
        // block 2 nor block 4 has a place and no star turn is possible.
        ui.addRotateCount(-2);
        game.place(1, 7, 6);
        host.wait(0.2f);
    }

    [Fact]
    public void new_game_has_an_empty_board_two_rotations_the_best_score_and_three_blocks() {
        // bestScore is set after the launch but before the title, so the game scene shows 40 as
        // its best.
        game.boot(2, ("bestScore", 40));
        for (int i = 0; i < 64; i++) Assert.Equal(0, game.cell(i % 8, i / 8));
        Assert.Equal("0", game.text("gameCanvas/scoreNumber"));
        Assert.Equal("2", game.text("gameCanvas/rotateCountText"));
        Assert.Equal("40", game.text("gameCanvas/bestNumber"));
        // Only neighbouring slots are required to differ; slots 0 and 2 may hold the same type.
        Assert.NotEqual(game.slotType(0), game.slotType(1));
        Assert.NotEqual(game.slotType(1), game.slotType(2));
        Assert.Equal(1, GameObject.Find("gameCanvas").GetComponent<CanvasScaler>().scaleFactor);
    }

    [Fact]
    public void a_dropped_block_sets_its_cells_where_it_fits_and_goes_back_where_it_does_not() {
        game.boot(2);
        game.place(0, 0, 0);
        // Block 2, the L, anchored at (0, 0) fills (0, 0), (0, 1) and (1, 0) with the value 3 and
        // scores 3, one point per cell.
        Assert.Equal(new[] { 3, 3, 3, 0 }, new[] { game.cell(0, 0), game.cell(0, 1), game.cell(1, 0), game.cell(1, 1) });
        Assert.Equal("3", game.text("gameCanvas/scoreNumber"));
        Vector3 home = game.slot(1).transform.position;
        // Block 1 at this spot overlaps the L, so the drop is refused, the block returns to its
        // slot and (0, 2) stays empty.
        game.place(1, 0, 1);
        Assert.Equal(home, game.slot(1).transform.position);
        Assert.Equal(0, game.cell(0, 2));
        game.place(1, 2, 0);
        game.place(2, 3, 0);
        host.wait(0.1f);
        // Using all three slots deals a new set of three, and the score is 3 + 2 + 4 = 9, the
        // cells of blocks 2, 1 and 4.
        Assert.Equal(new[] { true, true, true }, new[] { game.slot(0) != null, game.slot(1) != null, game.slot(2) != null });
        Assert.Equal("9", game.text("gameCanvas/scoreNumber"));
    }

    [Fact]
    public void a_full_row_breaks_scores_its_cells_and_gives_a_rotation() {
        game.boot(2);
        game.board("........", "........", "........", "........", "........", "........", "........", "..111111");
        game.place(0, 0, 0);
        host.wait(1);
        for (int x = 0; x < 8; x++) Assert.Equal(0, game.cell(x, 0));
        Assert.Equal(3, game.cell(0, 1));
        // 11 is 3 for the placed cells plus 8 for the broken row. The rotation count goes from 2
        // to 3, and one break sound plays per broken cell.
        Assert.Equal("11", game.text("gameCanvas/scoreNumber"));
        Assert.Equal("3", game.text("gameCanvas/rotateCountText"));
        Assert.Equal(8, game.count("sound blockBreak"));
    }

    [Fact]
    public void a_star_turns_its_four_cells_clockwise_for_a_rotation_and_a_point() {
        game.boot(2);
        game.board("........", "........", "........", "........", "..4.....", "..23....", "........", "........");
        // Runs the star check by hand on the board just set. Then game.tapStar turns star (1, 1)
        // into screen pixels and taps it.
        GameObject.Find("gameField").GetComponent<eventController>().rotateStarCheck();
        game.tapStar(1, 1);
        host.wait(0.5f);
        // The four cells move clockwise: top left 4 goes to top right (3, 3), the empty top right
        // goes to bottom right (3, 2), bottom right 3 goes to bottom left (2, 2), and bottom left
        // 2 goes to top left (2, 3).
        Assert.Equal(new[] { 3, 0, 4, 2 }, new[] { game.cell(2, 2), game.cell(3, 2), game.cell(3, 3), game.cell(2, 3) });
        Assert.Equal("1", game.text("gameCanvas/rotateCountText"));
        Assert.Equal("1", game.text("gameCanvas/scoreNumber"));
        Assert.Equal(1, PlayerPrefs.GetInt("totalRotateCount"));
        // One turn costs a rotation (2 to 1), scores a point, and reports the total-rotation
        // achievement at 1.
        Assert.Equal(1, game.count("YOUR_ACHIEVEMENT_ID_12 1"));
    }

    [Fact]
    public void a_block_that_fits_nowhere_is_greyed_and_the_one_place_left_is_hinted() {
        game.boot(2);
        nearlyFull(true);
        game.place(1, 7, 6);
        host.wait(0.2f);
        // Block 4 fits nowhere and is greyed, and the one remaining spot for block 2 is the bottom
        // left L. A move still exists, so there is no game over.
        Assert.Contains("slots: 0:2 2:4 grey\nhint: type 2 at 0,0 0,1 1,0\n", host.show());
        Vector3 home = game.slot(2).transform.position;
        game.place(2, 3, 3);
        Assert.Equal(home, game.slot(2).transform.position);
        Assert.False(ui.isShowGameoverPopup());
    }

    [Fact]
    public void with_no_move_and_no_rotation_the_game_is_over() {
        gameOver();
        Assert.Contains("popups: popupMask gameoverPopup", host.show());
        // The score of 2 is the two cells of block 1; adButtonOn shows because the network is
        // reachable by default.
        Assert.Equal("2", game.text("gameoverPopup/score"));
        Assert.True(ui.adButtonOn.activeSelf);
        Assert.Equal(1, game.count("sound gameover"));
    }

    [Fact]
    public void the_rewarded_ad_gives_ten_rotations_and_closes_the_popup() {
        gameOver();
        game.run("click adButtonOn");
        // The ad here finishes at once, so the rotation count goes from 0 to 10 in the same
        // command.
        Assert.Equal("10", game.text("gameCanvas/rotateCountText"));
        Assert.False(ui.isShowPopup());
        Assert.Equal(1, game.count("ads: shown rewardedVideo"));
    }

    [Fact]
    public void offline_the_rewarded_ad_is_off_and_does_nothing() {
        game.boot(2);
        game.run("net off");
        nearlyFull(false);
        ui.addRotateCount(-2);
        game.place(1, 7, 6);
        host.wait(0.2f);
        Assert.True(ui.adButtonOff.activeSelf);
        Assert.False(ui.adButtonOn.activeSelf);
        // Calling viewRewardedAd directly while offline must leave the rotation count at 0 and
        // show no rewarded video.
        events.viewRewardedAd();
        Assert.Equal(0, ui.getRotateCount());
        Assert.Equal(0, game.count("rewardedVideo"));
    }

    [Fact]
    public void the_best_score_follows_the_score_and_is_kept() {
        game.boot(2, ("bestScore", 2));
        game.place(0, 0, 0);
        Assert.Equal("3", game.text("gameCanvas/bestNumber"));
        Assert.Equal(3, PlayerPrefs.GetInt("bestScore"));
        game.run("click pause", "click restart");
        // The best of 3 is saved to bestScore as soon as it is beaten, so a restart still shows
        // it.
        Assert.Equal("3", game.text("gameCanvas/bestNumber"));
    }

    [Fact]
    public void pause_opens_by_button_or_escape_and_closes_by_button_escape_or_a_tap_outside() {
        game.boot(2);
        game.run("click pause");
        Assert.Equal("0", game.text("pausePopup/score"));
        // A tap near the bottom edge lands outside the popup and closes it, while the tap at the
        // screen centre below lands on it and keeps it open.
        game.run("tap 540 1850");
        Assert.False(ui.isShowPopup());
        game.run("key Escape");
        Assert.True(ui.isShowPausePopup());
        game.run("tap 540 960");
        Assert.True(ui.isShowPausePopup());
        game.run("key Escape", "click pause", "click resume");
        Assert.False(ui.isShowPopup());
        game.place(0, 0, 0);
        Assert.Equal(3, game.cell(0, 0));
    }

    [Fact]
    public void restart_starts_a_new_game_and_title_reports_and_counts_toward_the_interstitial() {
        game.boot(2);
        game.place(0, 0, 0);
        game.run("click pause", "click restart");
        Assert.Equal(0, game.cell(0, 0));
        Assert.Equal("0", game.text("gameCanvas/scoreNumber"));
        // adCount grows by one on restart and again on returning to the title, which is scene 1.
        Assert.Equal(1, PlayerPrefs.GetInt("adCount"));
        game.place(0, 3, 3);
        game.run("click pause", "click title", "wait 0.1");
        Assert.Equal(1, engine.scene);
        Assert.Equal(2, PlayerPrefs.GetInt("adCount"));
    }

    [Fact]
    public void each_score_achievement_is_reported_once_it_reaches_the_signed_in_player() {
        game.boot(2);
        ui.addScore(100);
        Assert.Equal(1, game.count("YOUR_ACHIEVEMENT_ID_00 refused"));
        googlePlay.instance.googlePlayLogin(() => { });
        ui.addScore(1);
        ui.addScore(1);
        // The running totals are 100, 101, 102, 302 and 5302. The report refused at 100 is sent
        // again after sign-in, and ID_00, ID_01 and ID_05 each appear once at 100 while ID_02 is
        // never reported.
        ui.addScore(200);
        ui.addScore(5000);
        Assert.Equal(1, game.count("YOUR_ACHIEVEMENT_ID_00 100"));
        Assert.Equal(1, game.count("YOUR_ACHIEVEMENT_ID_01 100"));
        Assert.Equal(1, game.count("YOUR_ACHIEVEMENT_ID_05 100"));
        Assert.Equal(0, game.count("YOUR_ACHIEVEMENT_ID_02"));
    }

    [Fact]
    public void a_face_icon_unlocks_once_and_only_unlocked_ones_can_be_chosen() {
        game.boot(2);
        ui.addScore(100);
        ui.addScore(1);
        // Reaching 101 unlocks face icon 2 once; the second addScore must not play the unlock
        // sound again.
        Assert.Equal(1, game.count("sound getFaceIcon"));
        Assert.Equal(1, PlayerPrefs.GetInt("faceIconUnlock2"));
        Assert.Contains("faceGetPopup", host.show());
        host.wait(2.2f);
        game.run("click faceChangeButton");
        Image third = GameObject.Find("faceChangeButtonLine0/faceChangeButton2").GetComponent<Image>();
        Assert.Equal("face_icon_q", third.sprite.name);
        game.run("click faceChangeButtonLine0/faceChangeButton2");
        Assert.True(ui.isShowFaceIconPopup());
        events.FISR.value = 0.5f;
        // Moving FISR must move FISB to the same value.
        Assert.Equal(0.5f, events.FISB.value);
        game.run("click faceChangeButtonLine0/faceChangeButton1");
        Assert.False(ui.isShowFaceIconPopup());
        Assert.Equal(2, PlayerPrefs.GetInt("nowFaceIcon"));
        // Choosing the unlocked face closes the popup, stores nowFaceIcon and swaps the face
        // button's animator controller.
        Assert.Equal("faceChangeButton2", events.faceChangeButton.GetComponent<Animator>().runtimeAnimatorController.name);
    }

    [Fact]
    public void scoring_with_an_animated_face_plays_the_face_and_a_text() {
        game.boot(2);
        game.place(0, 0, 0);
        Assert.True(events.faceChangeButton.GetComponent<Animator>().GetBool("getScore"));
        game.board("........", "........", "........", "........", "........", "........", "........", ".1111111");
        // Block 1 upright at (0, 0) completes the bottom row, whose only gap is x 0, so texts are
        // expected to play.
        game.place(1, 0, 0);
        host.wait(1);
        Transform texts = GameObject.Find("textSetP").transform.Find("textSet/texts");
        Assert.True(texts.parent.gameObject.activeSelf);
        // Exactly one of the four texts under textSet is expected to be active.
        Assert.Single(new[] { 0, 1, 2, 3 }, i => texts.GetChild(i).gameObject.activeSelf);
    }

    [Fact]
    public void the_sound_button_switches_and_shows_the_saved_mute_state() {
        game.boot(2);
        game.run("click pause");
        Image button = GameObject.Find("soundButton").GetComponent<Image>();
        Assert.Equal("sound_on", button.sprite.name);
        game.run("click soundButton", "click resume");
        Assert.Equal("sound_off", button.sprite.name);
        // Only one button sound is logged: once muted, the resume click plays nothing.
        Assert.Equal(1, game.count("sound button"));
        game.boot(2, ("soundMute", 1));
        game.run("click pause");
        Assert.Equal("sound_off", GameObject.Find("soundButton").GetComponent<Image>().sprite.name);
    }

    [Fact]
    public void the_tutorial_plays_three_stages_then_returns_to_the_title() {
        game.boot(4);
        game.place(1, 3, 3);
        host.wait(2);
        game.place(1, 3, 4);
        host.wait(2);
        game.tapStar(1, 2);
        // This first tap on star (1, 2) must not turn anything, so no spin sound plays.
        Assert.Equal(0, game.count("sound blockSpin"));
        game.tapStar(2, 2);
        host.wait(0.5f);
        game.tapStar(2, 2);
        host.wait(0.5f);
        game.tapStar(1, 2);
        host.wait(0.5f);
        game.tapStar(1, 2);
        host.wait(0.5f);
        // Tutorial moves score nothing.
        Assert.Equal("0", game.text("gameCanvas/scoreNumber"));
        game.place(1, 3, 4);
        host.wait(3);
        Assert.Equal(1, engine.scene);
        // Finishing the tutorial returns to the title and stores firstPlay as 0.
        Assert.Equal(0, PlayerPrefs.GetInt("firstPlay", 1));
    }

    [Fact]
    public void every_third_game_shows_an_interstitial() {
        game.boot(2);
        for (int i = 0; i < 3; i++) {
            ui.addScore(1);
            game.run("click pause", "click restart");
            Assert.Equal(i == 2 ? 1 : 0, game.count("ads: shown video1P"));
        }
        // The interstitial shows on the third game only, and adCount goes back to 0 after it.
        Assert.Equal(0, PlayerPrefs.GetInt("adCount"));
    }

    [Fact]
    public void the_test_ad_blocks_closing_a_popup_for_one_and_a_half_seconds() {
        game.boot(2);
        events.testADSMaskMode();
        game.run("click pause", "tap 540 1850");
        Assert.True(ui.isShowPausePopup());
        // The popup cannot be closed until 1.5 seconds have passed.
        game.run("wait 1.5", "tap 540 1850");
        Assert.False(ui.isShowPopup());
        Assert.Equal(1, game.count("ads: shown video"));
    }

    [Fact]
    public void placing_is_refused_on_taken_blocked_and_off_board_cells() {
        eventController board = game.boot(4).GetComponent<eventController>();
        Assert.True(fits(board, 3, 3));
        Assert.False(fits(board, 2, 3));
        Assert.False(fits(board, 3, 1));
        // Cell (3, 3) is the one fit; the other three are refused for taken, blocked or off-board
        // cells.
        Assert.False(fits(board, 8, 3));
    }

    /// <summary>
    /// Asks isVerification whether shape 7, passed by ref, fits with its anchor at (x, y) on the
    /// tutorial board.
    /// </summary>
    static bool fits(eventController board, int x, int y) {
        bool[,] upright = scenes.shape(7);
        int[] at = { x, y };
        return board.isVerification(ref upright, ref at);
    }
}
