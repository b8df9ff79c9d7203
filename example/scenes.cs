// The engine's part that Unity's editor would hold: the five scenes of the build list, with the
// objects the scripts find in them, the prefabs and the blank placeholder art. Positions are world
// units (100 screen pixels each, (0,0) at the screen's centre); see README.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class scenes {
    /// <summary>
    /// A board cell is 2*cellX by 2*cellY, that is 0.92 by 0.908 units. Column c sits at
    /// ((2c+1)-8)*cellX, so column 0 is at -3.22 and column 7 at 3.22; rows follow the same rule
    /// with cellY.
    /// </summary>
    public const float cellX = 0.46f, cellY = 0.454f;   // half a cell, as eventController's harfCellUnitX/Y
    /// <summary>
    /// The battle start popup gets one button per score, named win50, win100 and win200. Each one
    /// calls ECgameStart with its score.
    /// </summary>
    public static readonly int[] winScores = { 50, 100, 200 };

    /// <summary>
    /// Has to run before the first engine.load, since load calls the builder stored here under the
    /// scene number. Scenes 2 and 4 share onePlayer, with scene 4 as the tutorial. The rest stores
    /// prefabs, sprites, animator controllers and a material under the paths the scripts give
    /// Resources.Load.
    /// </summary>
    public static void register() {
        engine.scenes[0] = logo;
        engine.scenes[1] = title;
        engine.scenes[2] = () => onePlayer(false);
        engine.scenes[3] = twoPlayers;
        engine.scenes[4] = () => onePlayer(true);
        // One prefab for each block type from 0 to 9.
        for (int t = 0; t < 10; t++) engine.addResource("Prefabs/blockPreset" + t, blockPreset(t));
        GameObject plus = new GameObject("pointPlusText");
        make("NumberEffect", plus.transform, 0, 0, typeof(Text));
        // addResource removes the object's tree from the scene's objects, so the prefab lives only
        // as an asset.
        engine.addResource("Prefabs/pointPlusText", plus);
        for (int i = 1; i <= 5; i++) {
            engine.addResource("Prefabs/blockBreak0" + i, new GameObject("blockBreak0" + i));
            // These sprite names end in the digits 1 to 5, which host.show prints as a cell's
            // mark.
            engine.addResource("Sprites/block/block_0" + i, new Sprite { name = "block_0" + i });
        }
        foreach (string s in new[] { "block_over", "help_block" }) engine.addResource("Sprites/block/" + s, new Sprite { name = s });
        foreach (string s in new[] { "1", "2", "3", "4", "5", "6", "7", "8", "9", "q", "bar", "bar2" }) {
            engine.addResource("Sprites/face_icon/face_icon_" + s, new Sprite { name = "face_icon_" + s });
        }
        for (int i = 1; i <= 9; i++) {
            engine.addResource("faceAnimation/faceChangeButton" + i, new RuntimeAnimatorController { name = "faceChangeButton" + i });
        }
        engine.addResource("harfAlpha", new Material { name = "harfAlpha" });
    }

    // The cells of a block type, as eventController.getBlockData gives them, and the shift that
    // getBlockPositionVector gives its centre.
    public static bool[,] shape(int type) {
        bool[,] cells = new bool[4, 4];
        // A throwaway eventController, made with new rather than added to an object, fills the 4x4
        // grid in place.
        new eventController().getBlockData(ref cells, type, false);
        return cells;
    }

    public static Vector2 shift(int type) {
        // Types 0, 3, 8, 9 and any other number fall to the default and get no shift.
        switch (type) {
            case 1: case 5: case 7: return new Vector2(0, 0.5f);
            case 2: case 4: return new Vector2(0.5f, 0.5f);
            case 6: return new Vector2(0, -0.5f);
            default: return Vector2.zero;
        }
    }

    /// <summary>
    /// Builds a root on layer 8, tagged presetBlock, with one SpriteRenderer child per filled cell
    /// and a box collider around them. Layer 8 is what host.show looks for when listing slots.
    /// </summary>
    static GameObject blockPreset(int type) {
        GameObject root = new GameObject("blockPreset" + type, typeof(BoxCollider2D));
        root.tag = "presetBlock";
        root.layer = 8;
        bool[,] cells = shape(type);
        Vector2 s = shift(type);
        // Sentinels lie beyond any cell offset. Offsets stay within -1.5 to 2.5 cells, about -1.38
        // to 2.3 units.
        float minX = 9, maxX = -9, minY = 9, maxY = -9;
        for (int i = 0; i < 4; i++) {
            for (int j = 0; j < 4; j++) {
                if (!cells[i, j]) continue;
                // Grid index 1, less the shift, is the centre. For type 2, with shift (0.5, 0.5),
                // cell (1,1) goes to (-0.5*0.92, -0.5*0.908) = (-0.46, -0.454).
                float x = (i - 1 - s.x) * 2 * cellX, y = (j - 1 - s.y) * 2 * cellY;
                make("cell" + i + j, root.transform, x, y, typeof(SpriteRenderer));
                minX = Math.Min(minX, x); maxX = Math.Max(maxX, x); minY = Math.Min(minY, y); maxY = Math.Max(maxY, y);
            }
        }
        BoxCollider2D box = root.GetComponent<BoxCollider2D>();
        box.offset = new Vector2((minX + maxX) / 2, (minY + maxY) / 2);
        // The box spans the outer cell centres plus half a cell on each side. Four cells in a row
        // have centres 2.76 apart, so the box is 2.76 + 0.92 = 3.68 wide.
        box.size = new Vector2(maxX - minX + 2 * cellX, maxY - minY + 2 * cellY);
        return root;
    }

    /// <summary>
    /// Every scene object is made here. z comes from the parent, so objects made under popupCanvas
    /// after its move get z -5, and root objects get 0.
    /// </summary>
    public static GameObject make(string name, Transform parent, float x, float y, params Type[] types) {
        GameObject g = new GameObject(name, types);
        g.transform.parent = parent;
        g.transform.position = new Vector3(x, y, parent == null ? 0 : parent.position.z);
        return g;
    }

    static GameObject hidden(string name, Transform parent, float x, float y, params Type[] types) {
        GameObject g = make(name, parent, x, y, types);
        g.SetActive(false);
        return g;
    }

    static GameObject button(string name, Transform parent, float x, float y, UnityAction onClick, params Type[] types) {
        GameObject g = make(name, parent, x, y, types);
        // host.click finds this object by name and invokes the listener added here.
        g.AddComponent<Button>().onClick.AddListener(onClick);
        return g;
    }

    static T text<T>(string name, Transform parent, float x, float y) where T : Component {
        return make(name, parent, x, y, typeof(T)).GetComponent<T>();
    }

    /// <summary>
    /// The MainCamera tag is what Camera.main, and so host.click, relies on. An orthographic size
    /// of 1920/200 = 9.6 is half the screen height, giving 100 screen pixels per world unit.
    /// </summary>
    static void camera() {
        GameObject cam = make("Main Camera", null, 0, 0, typeof(Camera));
        cam.tag = "MainCamera";
        // Set after make has placed the camera at z 0, so the popup canvas at -5 lies between the
        // camera and the board at 0.
        cam.transform.position = new Vector3(0, 0, -10);
        cam.GetComponent<Camera>().orthographicSize = Screen.height / 200f;
    }

    static void logo() {
        camera();
        // The sound controller gets two AudioSources, plus a named blank clip or sprite for each
        // field the scripts read.
        GameObject sc = new GameObject("soundController");
        soundController sound = sc.AddComponent<soundController>();
        sound.SE = sc.AddComponent<AudioSource>();
        sound.SE2 = sc.AddComponent<AudioSource>();
        sound.buttonSE = new AudioClip { name = "button" };
        sound.touchSE = new AudioClip { name = "touch" };
        sound.blockBreakSE = new AudioClip { name = "blockBreak" };
        sound.blockSpinSE = new AudioClip { name = "blockSpin" };
        sound.gameoverSE = new AudioClip { name = "gameover" };
        sound.getFaceIconSE = new AudioClip { name = "getFaceIcon" };
        sound.timeSE = new AudioClip { name = "time" };
        sound.turnEndSE = new AudioClip { name = "turnEnd" };
        sound.soundOnImage = new Sprite { name = "sound_on" };
        sound.soundOffImage = new Sprite { name = "sound_off" };
        new GameObject("googlePlay", typeof(googlePlay));
        new GameObject("adController", typeof(adController));
        new GameObject("logo", typeof(logoScript));
    }

    static void title() {
        camera();
        screenManager sm = new GameObject("screenManager", typeof(screenManager)).GetComponent<screenManager>();
        Transform canvas = make("titleCanvas", null, 0, 0).transform;
        GameObject mask = hidden("popupMask", canvas, 0, 0);
        GameObject popup = make("gameEndPopup", canvas, 0, 0, typeof(Animator));
        gameEndControll end = popup.AddComponent<gameEndControll>();
        end.popupMask = mask;
        // The yes and no buttons are added while the popup is active, and the popup is hidden
        // afterwards. The exit button shows it again together with the mask.
        button("yes", popup.transform, -2, -1, end.gameEnd);
        button("no", popup.transform, 2, -1, end.popupHide);
        popup.SetActive(false);
        button("1P", canvas, 0, -1, sm.play1PGame);
        button("2P", canvas, 0, -3, sm.play2PGame);
        // These lambdas read googlePlay.instance when clicked, not while the scene is built.
        button("achievements", canvas, -3, -6, () => googlePlay.instance.openAchievements());
        button("rank", canvas, 0, -6, () => googlePlay.instance.openRank());
        button("exit", canvas, 3, -6, () => { popup.SetActive(true); mask.SetActive(true); });
    }

    // The board, the stars and the two canvases that scenes 2, 3 and 4 share.
    static void board(GameObject field, out Transform gameCanvas, out Transform popupCanvas) {
        camera();
        for (int y = 0; y < 8; y++) {
            // Rows fieldRow0 to fieldRow7, each holding fieldCell0 to fieldCell7. host.show finds
            // them by exactly these names.
            Transform row = make("fieldRow" + y, field.transform, 0, 0).transform;
            for (int x = 0; x < 8; x++) {
                make("fieldCell" + x, row, ((2 * x + 1) - 8) * cellX, ((2 * y + 1) - 8) * cellY, typeof(SpriteRenderer));
            }
        }
        for (int ry = 0; ry < 4; ry++) {
            Transform row = make("RTDotRow" + ry, field.transform, 0, 0).transform;
            for (int rx = 0; rx < 4; rx++) {
                // Stars sit on cell corners. For rx 0, (4rx-6)*cellX is -2.76, halfway between
                // column 0 at -3.22 and column 1 at -2.3. So star (rx, ry) touches columns 2rx and
                // 2rx+1 and rows 2ry and 2ry+1.
                GameObject star = make("rotateButton" + rx, row, (4 * rx - 6) * cellX, (4 * ry - 6) * cellY, typeof(BoxCollider2D));
                star.tag = "rotateButton";
                star.layer = 9;
                star.GetComponent<BoxCollider2D>().size = new Vector2(0.6f, 0.6f);
            }
        }
        gameCanvas = make("gameCanvas", null, 0, 0, typeof(CanvasScaler)).transform;
        popupCanvas = make("popupCanvas", null, 0, 0, typeof(CanvasScaler)).transform;
        // At z -5 the popup canvas lies between the camera and the board. The 0.01 scale makes 100
        // canvas pixels one world unit, which is how popup sizes and the 450-pixel scroll position
        // are counted.
        popupCanvas.position = new Vector3(0, 0, -5);
        popupCanvas.localScale = new Vector3(0.01f, 0.01f, 1);
        GameObject mask = hidden("popupMask", popupCanvas, 0, 0, typeof(BoxCollider2D));
        mask.tag = "popupMask";
        mask.layer = 10;
        // The mask is sized in canvas pixels to the whole 1080 by 1920 screen, and it starts
        // hidden.
        mask.GetComponent<BoxCollider2D>().size = new Vector2(Screen.width, Screen.height);
    }

    static GameObject rectPopup(string name, Transform popupCanvas, float width, float height) {
        GameObject popup = make(name, popupCanvas, 0, 0, typeof(RectTransform));
        ((RectTransform)popup.transform).sizeDelta = new Vector2(width, height);
        return popup;
    }

    /// <summary>
    /// The field carries fieldData, eventController, eventController1P and interfaceData1P. The
    /// tutorial drops the pause button and adds the finger and fadeOutMask objects at the end.
    /// </summary>
    static void onePlayer(bool tutorial) {
        GameObject field = make("gameField", null, 0, 0, typeof(fieldData), typeof(eventController));
        eventController1P ec = field.AddComponent<eventController1P>();
        interfaceData1P ui = field.AddComponent<interfaceData1P>();
        ec.isTutorial = tutorial;
        board(field, out Transform gameCanvas, out Transform popupCanvas);
        // This is the popupMask made by board, found by name under the popup canvas.
        ui.popupMask = popupCanvas.Find("popupMask").gameObject;

        text<Text>("bestNumber", gameCanvas, 3, 8.5f);
        text<Text>("scoreNumber", gameCanvas, 0, 6.5f);
        text<Text>("rotateCountText", gameCanvas, -3.5f, -8.5f);
        ec.bestScoreText = make("bestScoreText", gameCanvas, 2, 8.5f);
        ec.faceChangeButton = button("faceChangeButton", gameCanvas, -3.5f, 8, ec.showFaceIconPopup, typeof(Animator));
        ec.faceChangeButton2 = button("faceChangeButton2", gameCanvas, -3.5f, 8, ec.showFaceIconPopup, typeof(Image));
        if (!tutorial) button("pause", gameCanvas, 4, 8, ec.showPausePopup);
        // textSet starts hidden under textSetP, and each of the four texts inside it starts hidden
        // too.
        Transform textSet = hidden("textSet", make("textSetP", gameCanvas, 0, 4.5f).transform, 0, 4.5f).transform;
        Transform texts = make("texts", textSet, 0, 4.5f).transform;
        foreach (string t in new[] { "text_cool", "text_good", "text_nice", "text_wow" }) hidden(t, texts, 0, 4.5f);

        Transform slots = make("newBlockPosGroup", null, 0, 0).transform;
        // Three slots for new pieces sit below the board, at x -3, 0 and 3 with y -5.5.
        for (int i = 0; i < 3; i++) make("blockPos" + i, slots, (i - 1) * 3, -5.5f);

        GameObject over = make("gameoverPopup", popupCanvas, 0, 0);
        text<Text>("score", over.transform, 0, 2);
        text<Text>("bsetScore", over.transform, 0, 1);
        ec.btnSet1 = make("btnSet1", over.transform, 0, -1);
        ui.adButtonOn = button("adButtonOn", ec.btnSet1.transform, 0, -1, ec.viewRewardedAd);
        ui.adButtonOff = make("adButtonOff", ec.btnSet1.transform, 0, -1);
        ec.btnSet2 = hidden("btnSet2", over.transform, 0, -1);
        // Restart passes false from the game-over popup and true from the pause popup.
        button("restart", over.transform, -2, -3, () => ec.restart(false));
        button("title", over.transform, 2, -3, ec.backToTitle);
        ui.gameoverPopup = over;

        GameObject pause = rectPopup("pausePopup", popupCanvas, 800, 1000);
        text<Text>("score", pause.transform, 0, 2);
        text<Text>("bsetScore", pause.transform, 0, 1);
        make("soundButton", pause.transform, 0, 3, typeof(Button), typeof(Image));
        button("resume", pause.transform, 0, -1, ec.hidePausePopup);
        button("restart", pause.transform, -2, -3, () => ec.restart(true));
        button("title", pause.transform, 2, -3, ec.backToTitle);
        ui.pausePopup = pause;

        GameObject faces = rectPopup("faceIconPopup", popupCanvas, 900, 1200);
        // The icons' content at its top position, where interfaceData1P.resetFaceIcon puts it (450 canvas pixels).
        Transform scroll = make("scrollInField", make("maskingField", faces.transform, 0, 0).transform, 0, 4.5f).transform;
        for (int l = 0; l < 3; l++) {
            Transform line = make("faceChangeButtonLine" + l, scroll, 0, 2 - 2 * l).transform;
            for (int m = 0; m < 3; m++) {
                int icon = l * 3 + m + 1;
                // Each line repeats the names faceChangeButton0 to faceChangeButton2; only their
                // parents tell them apart.
                GameObject b = button("faceChangeButton" + m, line, 2 * m - 2, 2 - 2 * l, () => ec.faceIconTouchEvent(icon), typeof(Image));
                make("bar", b.transform, 2 * m - 2, 2 - 2 * l, typeof(SpriteRenderer));
            }
        }
        button("close", faces.transform, 0, -4, ec.hideFaceIconPopup);
        ec.FISB = make("FISB", faces.transform, 4, 0, typeof(Scrollbar)).GetComponent<Scrollbar>();
        ec.FISR = make("FISR", faces.transform, -4, 0, typeof(Slider)).GetComponent<Slider>();
        ec.FISB.onValueChanged.AddListener(v => ec.scrollSynchro2());
        ec.FISR.onValueChanged.AddListener(v => ec.scrollSynchro1());
        ui.faceIconPopup = faces;

        GameObject get = make("faceGetPopup", popupCanvas, 0, 0);
        GameObject faceSet = make("faceSet", get.transform, 0, 0, typeof(Animator));
        make("face_back", faceSet.transform, 0, 0, typeof(SpriteRenderer));
        make("face_icon", faceSet.transform, 0, 0, typeof(SpriteRenderer));
        make("face_icon", make("faceSet2", get.transform, 0, 0, typeof(Animator)).transform, 0, 0, typeof(SpriteRenderer));
        ui.faceGetPopup = get;
        // The popups are deactivated only after their children are made. Their whole trees exist
        // but stay inactive until the scripts show them.
        foreach (GameObject g in new[] { over, pause, faces, get }) g.SetActive(false);

        if (tutorial) {
            make("finger", null, 0, 0, typeof(Animator));
            ec.fadeOutMask = hidden("fadeOutMask", null, 0, 0, typeof(Animator));
        }
    }

    static GameObject playerSide(bool is1P, Transform gameCanvas, GameObject field) {
        // side -1 puts player 1 below the board with x mirrored, and player 2 above. The end-turn
        // button is at (-4, -8.5) for 1P and (4, 8.5) for 2P.
        float side = is1P ? -1 : 1;
        GameObject p = make(is1P ? "1p" : "2p", gameCanvas, 0, 8.5f * side);
        interfaceController ic = p.AddComponent<interfaceController>();
        ic.is1P = is1P;
        ic.gameField = field;
        text<Text>("rotateCountText", p.transform, -2 * side, 8.5f * side);
        text<Text>("maxScoreText", p.transform, 2 * side, 9 * side);
        text<Text>("nowScoreText", p.transform, 2 * side, 8 * side);
        // host.show prints this mask's 6 by 0.3 size. The two turn bars are its children.
        GameObject bar = make("timelineMask", p.transform, 0, 7.5f * side, typeof(SpriteMask));
        bar.GetComponent<SpriteMask>().size = new Vector2(6, 0.3f);
        make("ui_2p_turnbar_yellow", bar.transform, 0, 7.5f * side);
        make("ui_2p_turnbar_blue", bar.transform, 0, 7.5f * side);
        make("ui_2p_rollbutton", p.transform, -2 * side, 8.5f * side);
        ic.endTurnButtonOn = button("endTurnButtonOn", p.transform, 4 * side, 8.5f * side, ic.turnEnd);
        ic.endTurnButtonOff = make("endTurnButtonOff", p.transform, 4 * side, 8.5f * side);
        // eventController2P is looked up at click time, because twoPlayers adds it to the field
        // only after both sides are built.
        ic.pauseButtonOn = button("pauseButtonOn", p.transform, -4 * side, 8.5f * side, () => field.GetComponent<eventController2P>().showPausePopup(is1P));
        ic.pauseButtonOff = make("pauseButtonOff", p.transform, -4 * side, 8.5f * side);
        return p;
    }

    static void scoreTexts(Transform popup) {
        text<Text>("ui_pause_1pWinScore", popup, -2, -2);
        text<Text>("ui_pause_1pscore", popup, 2, -2);
        text<Text>("ui_pause_2pWinScore", popup, -2, 2);
        text<Text>("ui_pause_2pscore", popup, 2, 2);
    }

    static void twoPlayers() {
        // The players' interfaceControllers start before eventController2P, which sends them messages.
        GameObject field = make("gameField", null, 0, 0, typeof(fieldData));
        board(field, out Transform gameCanvas, out Transform popupCanvas);
        GameObject side1 = playerSide(true, gameCanvas, field), side2 = playerSide(false, gameCanvas, field);
        // This plain eventController is the one that receives the six newBlockPos slots below.
        eventController events = field.AddComponent<eventController>();
        eventController2P ec = field.AddComponent<eventController2P>();
        interfaceData2P ui = field.AddComponent<interfaceData2P>();
        ui.popupMask = popupCanvas.Find("popupMask").gameObject;

        ec.interface1P = side1;
        ec.interface2P = side2;
        ec.interfaceController1P = ec.interface1P.GetComponent<interfaceController>();
        ec.interfaceController2P = ec.interface2P.GetComponent<interfaceController>();

        Transform slots = make("blockPosGroup", null, 0, 0).transform;
        events.newBlockPos = new GameObject[6];
        // Slots 0 to 2 sit below the board at y -5.5 and slots 3 to 5 above it at 5.5, each trio
        // at x -3, 0 and 3. For example, slot 4 is at (0, 5.5).
        for (int i = 0; i < 6; i++) events.newBlockPos[i] = make("blockPos" + i, slots, (i % 3 - 1) * 3, i < 3 ? -5.5f : 5.5f);

        GameObject over = make("gameoverPopup", popupCanvas, 0, 0);
        scoreTexts(over.transform);
        foreach (string s in new[] { "1pWin", "2pWin", "ui_pause_1pscoreText", "ui_pause_1pscoreText_off", "ui_pause_2pscoreText", "ui_pause_2pscoreText_off" }) {
            make(s, over.transform, 0, 0);
        }
        button("restart", over.transform, -2, -4, () => ec.restart(false));
        // As with restart, the game-over title button passes false and the pause popup's title
        // button passes true.
        button("title", over.transform, 2, -4, () => ec.backToTitle(false));
        ui.gameoverPopup = over;

        GameObject pause = rectPopup("pausePopup", popupCanvas, 800, 1000);
        scoreTexts(pause.transform);
        make("soundButton", pause.transform, 0, 3, typeof(Button), typeof(Image));
        button("resume", pause.transform, 0, -1, ec.hidePausePopup);
        button("restart", pause.transform, -2, -3, () => ec.restart(true));
        button("title", pause.transform, 2, -3, () => ec.backToTitle(true));
        ui.pausePopup = pause;

        GameObject start = make("battleStartPopup", popupCanvas, 0, 0);
        for (int i = 0; i < winScores.Length; i++) {
            // Copied on each pass so that each win button starts the game with its own score.
            int score = winScores[i];
            button("win" + score, start.transform, 3 * i - 3, 0, () => ec.ECgameStart(score));
        }
        ui.battleStartPopup = start;

        GameObject turn = make("turnChangePopup", popupCanvas, 0, 0);
        Transform anim = make("animObj", turn.transform, 0, 0).transform;
        make("turn_change_1p2", anim, 0, -1);
        make("turn_change_2p2", anim, 0, 1);
        text<Text>("turnChange1pScoreText", anim, 0, -2);
        text<Text>("turnChange2pScoreText", anim, 0, 2);
        ui.turnChangePopup = turn;
        ui.messageBackMask = hidden("messageBackMask", popupCanvas, 0, 0);
        ui.sprite1PTurn = make("sprite1PTurn", gameCanvas, 0, -7);
        ui.sprite2PTurn = make("sprite2PTurn", gameCanvas, 0, 7);
        // Hidden only after building, as in onePlayer, so their children exist but stay inactive.
        foreach (GameObject g in new[] { over, pause, start, turn }) g.SetActive(false);
    }
}
