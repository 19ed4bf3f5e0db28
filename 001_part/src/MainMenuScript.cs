/*
 * Drives the main menu scene. The camera glides across rows of items, each held by a MenuScript:
 * one world menu, plus one level menu per world, keyed by name in menusHashtable. Start builds
 * that table, unlocks worlds and levels from GameManagerScript progress, and opens either the
 * world menu or the last level's menu. Every menu change sets a highlight, then passes through
 * _switchToMenu, which ends in cursorMoveBy(0) to refresh cursorTarget, selectionID, prompts and
 * scorecards. Update turns keyboard, mouse and joystick input into moves, level loads and options
 * or credits toggling, then eases the camera and attached displays toward cursorTarget.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;
using System.Collections;

[Serializable]
public class MainMenuScript : MonoBehaviour
{
    /// <summary>
    /// Position of the highlighted menu item. cursor and modeTextCursor ease toward it each frame
    /// in Update.
    /// </summary>
    private Vector3 cursorTarget;

    /// <summary>
    /// Smoothed point that the camera is placed relative to and looks at.
    /// </summary>
    private Vector3 cursor;

    /// <summary>
    /// Slower-moving copy of cursor that places ModeMonitor, so the monitor trails behind the
    /// camera.
    /// </summary>
    private Vector3 modeTextCursor;

    /// <summary>
    /// Accumulated mouse and joystick look offset, added to the camera's look-at point. It decays
    /// by 2% per frame.
    /// </summary>
    private Vector3 mousePush;

    private float cameraPull;

    public float cameraSpeed = 5;

    public Color[] menuColors;

    private bool inWorldMenu = true;

    /// <summary>
    /// Seconds the developer-mode key combination has been held without a break. It resets to zero
    /// on any frame the combination is not held.
    /// </summary>
    private float cheatCoding;

    /// <summary>
    /// Name of the highlighted entry: a world name in the world menu, or a level name in a level
    /// menu. It chooses the prompts, the scorecard and the scene to load.
    /// </summary>
    private string selectionID;

    /// <summary>
    /// Vertical offset of the credits chip. It stays within 0 to 0.5 and resets to 0.25 when the
    /// options menu closes.
    /// </summary>
    private float creditsPos = 0.25f;

    /// <summary>
    /// Camera-relative offset of the options menu. Its z slides between 0.8 and -0.3 depending on
    /// whether the credits are shown.
    /// </summary>
    private Vector3 optionsOffset = new Vector3(0.8f, -0.2f, 0.8f);

    public GameObject blackness;

    /// <summary>
    /// Maps menu names to MenuScript: "world" plus one entry per world name. Lookups by
    /// GameManagerScript.currentWorld rely on these keys matching world names.
    /// </summary>
    public Hashtable menusHashtable;

    public ParticleEmitter unlockedParticles;

    public GameObject ModeMonitor;

    public GameObject NormalText;

    public GameObject HardText;

    public GameObject MouseModel;

    public TextMesh LevelText;

    public TextMesh SenseiText;

    public OptionsMenuScript OptionsMenu;

    public Transform CreditsChip;

    public ScorecardScript Scorecard;

    public ScorecardScript wcsScorecard;

    public ScreenUIScript ScreenUI;

    public TextMesh ProgressIndicator;

    /// <summary>
    /// Seconds a joystick direction has been held. Negative values count down the repeat delay (see
    /// Update).
    /// </summary>
    public float joyClickTimer;

    public bool joyClickLeft;

    public bool joyClickRight;

    public bool joyClickUp;

    public bool joyClickDown;

    public virtual void Start()
    {
        Screen.showCursor = false;
        // Joystick mode is assumed whenever any joystick name is reported at start.
        GameManagerScript.isJoystick = Input.GetJoystickNames().Length > 0;
        // Picks a random background colour, so menuColors needs at least one entry.
        transform.camera.backgroundColor = menuColors[(int)Mathf.Floor(UnityEngine.Random.Range(0, menuColors.Length))];
        menusHashtable = new Hashtable();
        menusHashtable.Add("world", GameObject.Find("WorldMenu").GetComponent<MenuScript>());
        menusHashtable.Add("city", GameObject.Find("World1").GetComponent<MenuScript>());
        menusHashtable.Add("village", GameObject.Find("World2").GetComponent<MenuScript>());
        menusHashtable.Add("forest", GameObject.Find("World3").GetComponent<MenuScript>());
        menusHashtable.Add("swamp", GameObject.Find("World4").GetComponent<MenuScript>());
        menusHashtable.Add("mountains", GameObject.Find("World5").GetComponent<MenuScript>());
        ((MenuScript)menusHashtable["world"]).setActiveLength(1);
        GameManagerScript.checkWorldCompletion();
        GameManagerScript.checkAndAwardAchievements();
        // Developer mode shows every world; setActiveLength clamps 100 down to the real item
        // count.
        if (GameManagerScript.developermode)
        {
            ((MenuScript)menusHashtable["world"]).setActiveLength(100);
        }
        else
        {
            ProgressIndicator.text = string.Empty;
            // While the city is not completed, one level past the completed count is opened. For
            // example, 3 completed levels give 4 visible entries.
            if (RuntimeServices.EqualityOperator(GameManagerScript.getWorldCompletionStatus("city"), 0))
            {
                ((MenuScript)menusHashtable["city"]).setActiveLength(GameManagerScript.getWorldCompletionCount("city") + 1);
            }
            // Past the unlock threshold, every city level opens and worlds are revealed in order.
            // World i becomes visible only while world i-1 has progressed.
            if (GameManagerScript.getWorldCompletionCount("city") > GameManagerScript.cityUnlocksAt)
            {
                ((MenuScript)menusHashtable["city"]).setActiveLength(100);
                {
                    for (int i = 1; i < 5; i++)
                    {
                        // Example: worlds 0 and 1 have progressed but world 2 has not. At i=1, 2
                        // worlds show; at i=2, 3 show; at i=3 the unlock hint goes on item 3 and
                        // the loop stops.
                        if (RuntimeServices.ToBool(GameManagerScript.getWorldProgressed(GameManagerScript.getWorldFromWorldIndex(i - 1))))
                        {
                            ((MenuScript)menusHashtable["world"]).setActiveLength(i + 1);
                        }
                        else
                        {
                            ProgressIndicator.text = (string)GameManagerScript.getWorldUnlockString(GameManagerScript.getWorldFromWorldIndex(i - 1));
                            // getItemPosition also reads hidden items, so the hint sits where the
                            // locked world would appear.
                            ProgressIndicator.transform.position = ((MenuScript)menusHashtable["world"]).getItemPosition(i);
                            // Setting i past the bound ends the loop after the first locked world.
                            i = 100;
                        }
                    }
                }
            }
        }
        GameManagerScript.gameMusic.panVolume(0.9f, 1);
        OptionsMenu.gameObject.SetActive(false);
        CreditsChip.gameObject.SetActive(false);
        blackness.SetActive(false);
        // After a celebration or a requested return to the world map, the world menu opens on that
        // world. Otherwise the last played level's menu opens with that level highlighted.
        if (GameManagerScript.celebrateWorld != string.Empty || GameManagerScript.toWorldMenu == true)
        {
            // Cleared here so the request applies only to this entry into the menu.
            GameManagerScript.toWorldMenu = false;
            if (GameManagerScript.celebrateWorld != string.Empty)
            {
                switchToMenu("world", GameManagerScript.getWorldIndexFromWorld(GameManagerScript.celebrateWorld));
            }
            else
            {
                switchToMenu("world", GameManagerScript.getWorldIndexFromWorld(GameManagerScript.currentWorld));
            }
        }
        else
        {
            switchToMenu(GameManagerScript.currentWorld, GameManagerScript.currentLevelName);
        }
        GameManagerScript.storeStats();
        refreshSensei();
        if (GameManagerScript.celebrateWorld != string.Empty)
        {
            // cursorTarget now holds the highlighted world's position, set by switchToMenu, so the
            // unlock particles burst on it.
            unlockedParticles.gameObject.transform.position = cursorTarget;
            unlockedParticles.Emit();
            // Music drops to 0.1, then fades back to 0.9 over 4 s under the jingle.
            GameManagerScript.gameMusic.setVolume(0.1f);
            GameManagerScript.gameMusic.panVolume(0.9f, 4);
            GameManagerScript.playEndJingle();
        }
        else
        {
            GameManagerScript.playEnterMainMenuSound();
        }
    }

    public virtual void refreshSensei()
    {
        // Shows the stored sensitivity with no decimals.
        SenseiText.text = string.Empty + GameManagerScript.getMouseSensitivity().ToString("F0");
        Vector3 scale = MouseModel.transform.localScale;
        // The mouse model's x scale follows the potential value, the same value that scales
        // vertical look in Update and in MouseLook.
        scale.x = GameManagerScript.getMousePotential();
        MouseModel.transform.localScale = scale;
    }

    /// <summary>
    /// Records and persists the current world without touching any menu.
    /// </summary>
    public virtual void loadWorld(string world)
    {
        GameManagerScript.currentWorld = world;
        PlayerPrefs.SetString("currentWorld", GameManagerScript.currentWorld);
    }

    public virtual void updateSelectionID()
    {
        if (GameManagerScript.currentWorld == "world")
        {
            // World names are looked up by highlight index, so the world menu's left-to-right item
            // order must match the world index order.
            selectionID = GameManagerScript.getWorldFromWorldIndex(((MenuScript)menusHashtable["world"]).getHighlight());
        }
        else
        {
            selectionID = (string)GameManagerScript.getLevelNameAtIndex(GameManagerScript.currentWorld, ((MenuScript)menusHashtable[GameManagerScript.currentWorld]).getHighlight());
        }
    }

    /// <summary>
    /// Sets the current menu and its displays; the closing zero move also sets cursorTarget to the
    /// highlight.
    /// </summary>
    public virtual void _switchToMenu(string w)
    {
        GameManagerScript.currentWorld = w;
        PlayerPrefs.SetString("currentWorld", GameManagerScript.currentWorld);
        if (w != "world")
        {
            inWorldMenu = false;
            // Loads the scorecard for the level highlighted in the new menu, so callers must set
            // the highlight before this runs.
            Scorecard.loadForLevel((string)GameManagerScript.getLevelNameAtIndex(GameManagerScript.currentWorld, ((MenuScript)menusHashtable[GameManagerScript.currentWorld]).getHighlight()));
            setLevelText();
            {
                // Six star slots. Slot i shows its dark outline when the menu has at least i
                // secrets, and lights up when that secret is unlocked. For example, with 4
                // secrets, slots 5 and 6 are hidden. Objects named star1 to star6 and star1Dark to
                // star6Dark must exist.
                for (int i = 1; i <= 6; i++)
                {
                    if (((MenuScript)menusHashtable[GameManagerScript.currentWorld]).secrets.Length > (i - 1))
                    {
                        GameObject.Find("star" + i + "Dark").transform.renderer.enabled = true;
                        if (RuntimeServices.ToBool(GameManagerScript.getSecretUnlocked(((MenuScript)menusHashtable[GameManagerScript.currentWorld]).secrets[i - 1])))
                        {
                            GameObject.Find("star" + i).transform.renderer.enabled = true;
                        }
                        else
                        {
                            GameObject.Find("star" + i).transform.renderer.enabled = false;
                        }
                    }
                    else
                    {
                        GameObject.Find("star" + i + "Dark").transform.renderer.enabled = false;
                        GameObject.Find("star" + i).transform.renderer.enabled = false;
                    }
                }
            }
        }
        else
        {
            // Loads the highlighted world's completion status into the world scorecard, with zero
            // for the remaining two arguments.
            wcsScorecard.loadForDataAndTime(RuntimeServices.UnboxInt32(GameManagerScript.getWorldCompletionStatus(GameManagerScript.getWorldFromWorldIndex(((MenuScript)menusHashtable["world"]).getHighlight()))), 0, 0);
            inWorldMenu = true;
        }
        updateSelectionID();
        cursorMoveBy(0);
    }

    public virtual void switchToMenu(string w)
    {
        // Takes the target from the menu's current highlight. Callers wanting a specific entry use
        // the overloads below.
        cursorTarget = ((MenuScript)menusHashtable[w]).getSelectedItemPosition();
        _switchToMenu(w);
    }

    public virtual void switchToMenu(string w, int k)
    {
        ((MenuScript)menusHashtable[w]).setHighlight(k);
        switchToMenu(w);
    }

    public virtual void switchToMenu(string w, string l)
    {
        ((MenuScript)menusHashtable[w]).setHighlight(GameManagerScript.getLevelIndexInWorld(w, l));
        switchToMenu(w);
    }

    public virtual void setLevelText()
    {
        // One-based world-level label. For example, world index 1 with its third level highlighted
        // gives "2-3".
        LevelText.text = string.Empty + (GameManagerScript.getWorldIndexFromWorld(GameManagerScript.currentWorld) + 1) + "-" + (((MenuScript)menusHashtable[GameManagerScript.currentWorld]).getHighlight() + 1);
    }

    public virtual void cursorMoveBy(int dx)
    {
        // MenuScript returns false when a move hits an end and is clamped, so the click sounds
        // only for real moves. A dx of 0 is a silent refresh.
        if (((MenuScript)menusHashtable[GameManagerScript.currentWorld]).cursorMoveBy(dx) && dx != 0)
        {
            GameManagerScript.playMenuItemSound();
        }
        cursorTarget = ((MenuScript)menusHashtable[GameManagerScript.currentWorld]).getSelectedItemPosition();
        updateSelectionID();
        if (inWorldMenu)
        {
            // While options are open, the prompts set by OptionsMenuOn are kept.
            if (!OptionsMenu.gameObject.activeSelf)
            {
                ScreenUI.SetIcons("Lok", "Mov", "Sel");
                ScreenUI.SetTexts("Options", "Move", "Goto World");
            }
            wcsScorecard.loadForDataAndTime(RuntimeServices.UnboxInt32(GameManagerScript.getWorldCompletionStatus(selectionID)), 0, 0);
        }
        else
        {
            ScreenUI.SetIcons(string.Empty, "Mov", "Sel");
            // A few level IDs get a custom confirm label; all others read "Play".
            switch (selectionID)
            {
                case "balcony":
                    ScreenUI.SetTexts(string.Empty, "Move", "Goto Balcony");
                    break;
                case "smallgallery":
                    ScreenUI.SetTexts(string.Empty, "Move", "Meet Wizard");
                    break;
                case "courtyard":
                    ScreenUI.SetTexts(string.Empty, "Move", "Rescue Pilot");
                    break;
                case "distract":
                    ScreenUI.SetTexts(string.Empty, "Move", "Goto Party");
                    break;
                case "bringtherain":
                    ScreenUI.SetTexts(string.Empty, "Move", "Try");
                    break;
                case "tolovelyplanet":
                    ScreenUI.SetTexts(string.Empty, "Move", "Depart");
                    break;
                default:
                    ScreenUI.SetTexts(string.Empty, "Move", "Play");
                    break;
            }
            setLevelText();
            Scorecard.loadForLevel(selectionID);
        }
    }

    public virtual void Update()
    {
        // Click flags last for one frame only.
        joyClickUp = joyClickDown = joyClickLeft = joyClickRight = false;
        // Any direction held past 0.5 accumulates time; centring the stick resets the timer.
        if (Input.GetAxis("JoystickMoveX") > 0.5f)
        {
            joyClickTimer += Time.deltaTime;
        }
        else if (Input.GetAxis("JoystickMoveX") < -0.5f)
        {
            joyClickTimer += Time.deltaTime;
        }
        else if (Input.GetAxis("JoystickMoveY") > 0.5f)
        {
            joyClickTimer += Time.deltaTime;
        }
        else if (Input.GetAxis("JoystickMoveY") < -0.5f)
        {
            joyClickTimer += Time.deltaTime;
        }
        else
        {
            joyClickTimer = 0;
        }
        // Repeat timing: the first held frame lifts the timer above 0 and fires a click at once.
        // The timer then restarts at -0.2, so holding fires again about every 0.2 s.
        if (joyClickTimer > 0)
        {
            joyClickTimer = -0.2f;
            if (Input.GetAxis("JoystickMoveX") > 0.5f)
            {
                joyClickRight = true;
            }
            else if (Input.GetAxis("JoystickMoveX") < -0.5f)
            {
                joyClickLeft = true;
            }
            else if (Input.GetAxis("JoystickMoveY") > 0.5f)
            {
                joyClickUp = true;
            }
            else if (Input.GetAxis("JoystickMoveY") < -0.5f)
            {
                joyClickDown = true;
            }
        }
        // Holding ";" or Forward plus Backward for over 3 s turns on developer mode. It opens all
        // worlds and city levels and returns to the world menu.
        if (!GameManagerScript.developermode && (Input.GetKey(";") || (Input.GetButton("Forward") && Input.GetButton("Backward"))))
        {
            cheatCoding += Time.deltaTime;
            if (cheatCoding > 3)
            {
                GameManagerScript.developermode = true;
                ((MenuScript)menusHashtable["world"]).setActiveLength(100);
                ((MenuScript)menusHashtable["city"]).setActiveLength(999);
                switchToMenu("world");
                ProgressIndicator.text = string.Empty;
                unlockedParticles.gameObject.transform.position = cursorTarget;
                unlockedParticles.Emit();
                GameManagerScript.playGongSound();
            }
        }
        else
        {
            cheatCoding = 0;
        }
        // Menu navigation runs only while neither options nor credits are open.
        if (!OptionsMenu.gameObject.activeSelf && !CreditsChip.gameObject.activeSelf)
        {
            if (Input.GetButtonUp("Left") || joyClickLeft)
            {
                cursorMoveBy(-1);
            }
            if (Input.GetButtonUp("Right") || joyClickRight)
            {
                cursorMoveBy(1);
            }
            // Shift+Forward or Backward jumps five entries back, and Forward jumps five ahead.
            // MenuScript clamps at either end.
            if ((Input.GetKey(KeyCode.LeftShift) && Input.GetButtonUp("Forward")) || Input.GetButtonUp("Backward"))
            {
                cursorMoveBy(-5);
            }
            else if (Input.GetButtonUp("Forward"))
            {
                cursorMoveBy(5);
            }
            if (Input.GetKeyUp("m"))
            {
                GameManagerScript.gameMusic.toggleMute();
            }
            // These keys only give sound feedback here.
            if (Input.GetKeyDown("=") || Input.GetKeyDown("-"))
            {
                GameManagerScript.playMenuItemSound();
            }
            if (Input.GetButtonUp("Trigger") || Input.GetKeyUp(KeyCode.Return))
            {
                Screen.lockCursor = true;
                if (inWorldMenu)
                {
                    // The first world can always be entered. Any other world needs the previous
                    // world to have progressed, unless in developer mode; otherwise the press does
                    // nothing.
                    if (((MenuScript)menusHashtable["world"]).getHighlight() == 0 || GameManagerScript.developermode)
                    {
                        GameManagerScript.playMenuItemSound();
                        switchToMenu(selectionID);
                    }
                    else
                    {
                        if (RuntimeServices.ToBool(GameManagerScript.getWorldProgressed(GameManagerScript.getWorldFromWorldIndex(((MenuScript)menusHashtable["world"]).getHighlight() - 1))))
                        {
                            GameManagerScript.playMenuItemSound();
                            switchToMenu(selectionID);
                        }
                    }
                }
                else
                {
                    // These five level IDs open an intro scene instead of the level itself.
                    switch (selectionID)
                    {
                        case "jumping":
                            Application.LoadLevel("world1Intro");
                            break;
                        case "jumpad":
                            Application.LoadLevel("world2Intro");
                            break;
                        case "torpedointro":
                            Application.LoadLevel("world3Intro");
                            break;
                        case "portals":
                            Application.LoadLevel("world4Intro");
                            break;
                        case "hetro":
                            Application.LoadLevel("world5Intro");
                            break;
                        default:
                            GameManagerScript.loadLevel(selectionID);
                            break;
                    }
                    GameManagerScript.playMenuItemSound();
                }
            }
            if (Input.GetButtonUp("Look") && inWorldMenu)
            {
                OptionsMenuOn(true);
            }
            // In the world menu, Back opens options with skip set. In a level menu, it returns to
            // the world menu with the current world highlighted.
            if (Input.GetButtonUp("Back"))
            {
                if (inWorldMenu)
                {
                    OptionsMenuOn(false);
                }
                else
                {
                    GameManagerScript.playMenuItemBackSound();
                    switchToMenu("world", GameManagerScript.getWorldIndexFromWorld(GameManagerScript.currentWorld));
                }
            }
        }
        else if (OptionsMenu.gameObject.activeSelf && Input.GetButtonUp("Back") && OptionsMenu.backPressed())
        {
            // Options close only when backPressed returns true. Closing restores the world
            // prompts, reloads the sensitivity display and recentres the credits.
            GameManagerScript.playMenuItemBackSound();
            OptionsMenu.gameObject.SetActive(false);
            cursorMoveBy(0);
            blackness.SetActive(false);
            refreshSensei();
            creditsPos = 0.25f;
            ScreenUI.SetIcons("Lok", "Mov", "Sel");
            ScreenUI.SetTexts("Options", "Move", "Goto World");
        }
        if (CreditsChip.gameObject.activeSelf)
        {
            if (Input.GetButtonUp("Up") || joyClickUp)
            {
                // Credits scroll in 0.1 steps within 0 to 0.5.
                creditsPos = Mathf.Clamp(creditsPos - 0.1f, 0, 0.5f);
            }
            if (Input.GetButtonUp("Down") || joyClickDown)
            {
                creditsPos = Mathf.Clamp(creditsPos + 0.1f, 0, 0.5f);
            }
        }
        // Look input nudges the camera's aim. Joystick input is scaled by 50 x deltaTime, and the
        // vertical push is also multiplied by mouse potential.
        mousePush.x = mousePush.x + (Input.GetAxis("Mouse X") + 50 * Time.deltaTime * Input.GetAxis("JoystickLookX")) / 4;
        mousePush.y = mousePush.y + GameManagerScript.getMousePotential() * (Input.GetAxis("Mouse Y") + 50 * Time.deltaTime * Input.GetAxis("JoystickLookY")) / 4;
        // The push fades by 2% per frame, so the aim drifts back to the cursor once input stops.
        mousePush *= 0.98f;
        // Exponential easing: each frame closes deltaTime x cameraSpeed of the gap. For example,
        // at 60 fps and speed 5, about 8% of the remaining distance.
        cursor += Time.deltaTime * cameraSpeed * (cursorTarget - cursor);
        // Runs at 70% of the camera's rate, so the monitor lags behind.
        modeTextCursor += Time.deltaTime * 0.7f * cameraSpeed * (cursorTarget - modeTextCursor);
        if (inWorldMenu)
        {
            wcsScorecard.transform.position = cursorTarget + new Vector3(0, -1, -1);
        }
        else
        {
            ModeMonitor.transform.position = modeTextCursor + new Vector3(7, 8, 30);
        }
        // The camera sits at a fixed offset from cursor, pulled back 5 units per unit of
        // cameraPull.
        transform.position = cursor + new Vector3(-5, 3, -10 - cameraPull * 5);
        // Placed after the camera has moved this frame, so the options menu stays fixed relative
        // to it.
        OptionsMenu.transform.position = transform.position + optionsOffset + OptionsMenu.offset;
        if (CreditsChip.gameObject.activeSelf)
        {
            // Showing credits slides the options menu's depth from 0.8 to -0.3 at 3 units/s,
            // taking about 0.37 s. Hiding them returns it at 2 units/s.
            optionsOffset = Vector3.MoveTowards(optionsOffset, new Vector3(0.8f, -0.2f, -0.3f), Time.deltaTime * 3);
        }
        else
        {
            optionsOffset = Vector3.MoveTowards(optionsOffset, new Vector3(0.8f, -0.2f, 0.8f), Time.deltaTime * 2);
        }
        // The credits chip rides on optionsOffset.z, so it moves in step with the options slide.
        CreditsChip.transform.position = transform.position + new Vector3(0.8f, 0.1f, 1.7f + optionsOffset.z) + Vector3.up * creditsPos;
        // The aim is set last, after position, toward the eased cursor plus the look push.
        transform.LookAt(cursor + mousePush);
    }

    /// <summary>
    /// Called only from the world menu. Prompts are set before options activate; the final
    /// cursorMoveBy(0) refreshes the world scorecard, while its options-open check keeps these
    /// prompts.
    /// </summary>
    public virtual void OptionsMenuOn(bool skip)
    {
        ScreenUI.SetIcons(string.Empty, "Mov", "Sel");
        ScreenUI.SetTexts(string.Empty, "Move", "Goto World");
        OptionsMenu.gameObject.SetActive(true);
        blackness.SetActive(true);
        OptionsMenu.activate(skip);
        GameManagerScript.playPaperSound();
        cursorMoveBy(0);
    }
}
