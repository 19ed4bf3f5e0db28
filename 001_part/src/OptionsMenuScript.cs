/*
 * Runs the options menu: a vertical list of items identified by their GameObject names, which the
 * player moves through with keys or joystick and acts on by name. Update turns input into actions.
 * Each action changes a screen, quality or audio setting, saves it to PlayerPrefs where needed,
 * and calls refresh to redraw every label. highlightChanged keeps the scroll target, the exit
 * prompt and the on-screen button hints in step with the selection. While the credits panel is
 * open it takes over input until backPressed closes it. activate must run each time the menu
 * opens.
 */
using UnityEngine;

public class OptionsMenuScript : MonoBehaviour {

    public Transform[]        items;
    int                        selected;
    public TextMesh            windowedText;
    public TextMesh            resolutionText;
    public TextMesh            vsyncText;
    public TextMesh            aaText;
    public TextMesh            senseiText;
    public TextMesh            invertText;
    public TextMesh            musicText;
    public TextMesh            sfxText;
    public Transform        CreditsChip;
    public TextMesh            exitText;

    public MainMenuScript    mainMenuScript;


    /// <summary>
    /// Index into Screen.resolutions of the resolution shown on the label; only setRes applies it.
    /// </summary>
    int                        selectedRes;
    public Vector3            offset;
    /// <summary>
    /// offsetTarget is the negated local position of the selected item, and offset eases toward it
    /// each frame.
    /// </summary>
    public Vector3            offsetTarget;

    /// <summary>
    /// Repeat timer for stick input; each of the four flags holds for one frame when a stick click
    /// is produced.
    /// </summary>
    public float    joyClickTimer;
    public bool joyClickLeft;
    public bool joyClickRight;
    public bool joyClickUp;
    public bool joyClickDown;

    public virtual void Start (){
    }

    /// <summary>
    /// Prepares the menu each time it opens: it resets the selection and scroll, picks the window
    /// label and finds the index of the current resolution.
    /// </summary>
    public virtual void activate (bool    skip){
        selected = 0;
        // skip starts the highlight on the second item instead of the first.
        if(skip)selected = 1;
        offset = Vector3.zero;
        highlightChanged();
        
        if(!Screen.fullScreen)
            windowedText.text = "go\nfullscreen";
        else
            windowedText.text = "go\nwindowed";
        
        selectedRes = 0;
        
        // If no listed resolution equals the current one, the index stays at 0.
        for(int i = 0; i < Screen.resolutions.Length; ++i)
            if(Screen.resolutions[i].Equals(Screen.currentResolution)){
                selectedRes = i;
                break;
            }

        refresh();
    }
    
    public virtual void setResText ()
    {
        resolutionText.text =     "resolution\n" +
                                Screen.resolutions[selectedRes].width +
                                "x" +
                                Screen.resolutions[selectedRes].height;
        mainMenuScript.ScreenUI.StripUpdate();
        
    }
    
    public virtual void refresh ()
    {
        
        setResText();
        // A trailing '*' marks a chosen resolution that differs from the current window size,
        // meaning it has not been applied yet.
        if(    Screen.resolutions[selectedRes].width    != Screen.width ||
            Screen.resolutions[selectedRes].height    != Screen.height)
            resolutionText.text = resolutionText.text + "*";
        
        // An unsaved setting reads as vsync on and 8x AA, and a stored AA value other than 2, 4 or
        // 8 leaves the label as it was.
        if(PlayerPrefs.GetInt("vsync",1) == 0)
            vsyncText.text = "vsync off";
        else
            vsyncText.text = "vsync on";
        
        if(PlayerPrefs.GetInt("aa",8) == 2)
            aaText.text = "2x AA";
        else if(PlayerPrefs.GetInt("aa",8) == 4)
            aaText.text = "4x AA";
        else if(PlayerPrefs.GetInt("aa",8) == 8)
            aaText.text = "8x AA";


        // Shown with no decimals, so a sensitivity of 10.4 reads as 10.
        senseiText.text = "sensitivity\n" + GameManagerScript.getMouseSensitivity().ToString("F0");

        // A negative mouse potential means the vertical look is inverted.
        if(GameManagerScript.getMousePotential() < 0)
            invertText.text = "look\ninverted";
        else
            invertText.text = "look\nnormal";

        // Music is read from the saved setting, which defaults to on.
        if(PlayerPrefs.GetInt("music",1) > 0)
            musicText.text = "music on";
        else
            musicText.text = "music off";


        // The sfx label follows the shared audio source's mute flag rather than a saved setting.
        if(GameManagerScript.classAudio.mute == false)
            sfxText.text = "sfx on";
        else
            sfxText.text = "sfx off";
        
    }
    
    public virtual void toggleWindowedMode (){
        
        GameManagerScript.playMenuItemSound();

        // The label is chosen from the mode before the toggle, so it offers the opposite of the
        // mode being switched to.
        if(Screen.fullScreen == true)
            windowedText.text = "go\nfullscreen";
        else
            windowedText.text = "go\nwindowed";
        
        Screen.fullScreen = !Screen.fullScreen;
        
        refresh();
    }
    
    public virtual void toggleVSYNC (){
        
        GameManagerScript.playMenuItemSound();

        // Any value other than 0 or 1 becomes 1.
        if(QualitySettings.vSyncCount == 0)
            QualitySettings.vSyncCount = 1;
        else if(QualitySettings.vSyncCount == 1)
            QualitySettings.vSyncCount = 0;
        else
            QualitySettings.vSyncCount = 1;
        
        
        // Saved so that refresh and later sessions read the new value.
        PlayerPrefs.SetInt("vsync",QualitySettings.vSyncCount);
        refresh();
    }
    
    /// <summary>
    /// Called every frame while the key or stick is held, with a step of 4 per second times the
    /// frame time.
    /// </summary>
    public virtual void changeSensei (float dir){
        
        GameManagerScript.setMouseSensitivity(GameManagerScript.getMouseSensitivity()+ dir);
        refresh();
    }
    
    public virtual void toggleAA (int dir){
        GameManagerScript.playMenuItemSound();

        // Right cycles 2, 4, 8, 2 and left cycles 8, 4, 2, 8, and any other current value, such as
        // 0, jumps to 8.
        if(dir > 0){
            
            if(QualitySettings.antiAliasing == 2)
                QualitySettings.antiAliasing = 4;
            else if(QualitySettings.antiAliasing == 4)
                QualitySettings.antiAliasing = 8;
            else if(QualitySettings.antiAliasing == 8)
                QualitySettings.antiAliasing = 2;
            else
                QualitySettings.antiAliasing = 8;
            
        }else{
            
            if(QualitySettings.antiAliasing == 8)
                QualitySettings.antiAliasing = 4;
            else if(QualitySettings.antiAliasing == 4)
                QualitySettings.antiAliasing = 2;
            else if(QualitySettings.antiAliasing == 2)
                QualitySettings.antiAliasing = 8;
            else
                QualitySettings.antiAliasing = 8;
            
        }


        PlayerPrefs.SetInt("aa",QualitySettings.antiAliasing);
        refresh();
    }
    
    public virtual void toggleRes (int dir){
        
        // This only moves the selection: past either end it clamps and plays the back sound, and
        // setRes is what applies the choice.
        if(dir > 0)selectedRes++;
        if(dir < 0)selectedRes--;

        if(selectedRes >= Screen.resolutions.Length){
            selectedRes = Screen.resolutions.Length - 1;
            GameManagerScript.playMenuItemBackSound();
        }else if(selectedRes < 0){
            selectedRes = 0;
            GameManagerScript.playMenuItemBackSound();
        }else
            GameManagerScript.playMenuItemSound();
        
        refresh();

    }
    
    public virtual void setRes (){
        Screen.SetResolution(Screen.resolutions[selectedRes].width, Screen.resolutions[selectedRes].height, Screen.fullScreen);
        resolutionText.text =     "resolution\n" +
            Screen.resolutions[selectedRes].width +
                "x" +
            Screen.resolutions[selectedRes].height;
        // Rewrites the same label and updates the strip, so the '*' from refresh is gone until the
        // next refresh.
        setResText();
    }

    public virtual void Update (){

        // A stick click fires on the first frame the stick passes 0.5. The timer is then set to
        // -0.2, so clicks repeat about every 0.2 seconds while the stick is held. X takes priority
        // over Y, and letting go resets the timer.
        joyClickUp=joyClickDown=joyClickLeft=joyClickRight=false;
        if(Input.GetAxis("JoystickMoveX")>0.5)joyClickTimer+=Time.deltaTime;
        else if(Input.GetAxis("JoystickMoveX")<-0.5)joyClickTimer+=Time.deltaTime;
        else if(Input.GetAxis("JoystickMoveY")>0.5)joyClickTimer+=Time.deltaTime;
        else if(Input.GetAxis("JoystickMoveY")<-0.5)joyClickTimer+=Time.deltaTime;
        else joyClickTimer=0;
        if(joyClickTimer>0){
            joyClickTimer=-0.2f;
            if(Input.GetAxis("JoystickMoveX")>0.5)joyClickRight=true;
            else if(Input.GetAxis("JoystickMoveX")<-0.5)joyClickLeft=true;
            else if(Input.GetAxis("JoystickMoveY")>0.5)joyClickUp=true;
            else if(Input.GetAxis("JoystickMoveY")<-0.5)joyClickDown=true;
        }

        // While the credits panel is open, only the pulse and scroll below run, and backPressed
        // closes the panel.
        if(!CreditsChip.gameObject.activeSelf)
        {
            string    itemName;

            if(Input.GetButtonUp("Trigger") ||
                Input.GetKeyUp(KeyCode.Return))
            {
                
                // Actions are chosen by the selected item's GameObject name, so renaming an item
                // in the scene disconnects it from its action.
                itemName = items[selected].name;
                if(itemName == "exit"){
                    
                    // Exit needs two confirms: the first only changes the label, and any highlight
                    // change resets it.
                    if(exitText.text == "exit game"){
                        
                        
                        exitText.text = "really exit?";
                        mainMenuScript.ScreenUI.SetText("Confirm", 3);
                        GameManagerScript.playMenuItemSound();
                    }else{
                        Application.Quit();
                    }
                    
                }else if(itemName == "resolution"){
                    setRes();
                }else if(itemName == "credits")
                {
                    // Opening credits swaps the hints to Back and Scroll, and the menu list stops
                    // taking input.
                    CreditsChip.gameObject.SetActive(true);
                    GameManagerScript.playPaperSound();
                    mainMenuScript.ScreenUI.SetIcons("Bck", "Mov", "");
                    mainMenuScript.ScreenUI.SetTexts("Back", "Scroll", "");
                }
                

            }
            // Keys act on release and stick clicks act on press; for the on/off items, left and
            // right do the same thing.
            if(Input.GetButtonUp("Left")   || 
                joyClickLeft                                     ){
                
                itemName = items[selected].name;
                if(itemName == "resolution"){
                    
                    toggleRes(-1);


                }else if(itemName == "windowed"){
                    
                    toggleWindowedMode();
                    
                    
                }else if(itemName == "vsync"){
                    
                    toggleVSYNC();
                    
                }else if(itemName == "aa"){
                    
                    toggleAA(-1);
                    
                }else if(itemName == "invert"){
                    
                    // invert, music and sound flip their state directly, then play the click and
                    // redraw the labels.
                    GameManagerScript.invertMousePotential();
                    GameManagerScript.playMenuItemSound();
                    refresh();
                    
                }else if(itemName == "music"){
                    
                    GameManagerScript.gameMusic.toggleMute();
                    GameManagerScript.playMenuItemSound();
                    refresh();
                    
                }else if(itemName == "sound"){
                    
                    GameManagerScript.toggleSFX();
                    GameManagerScript.playMenuItemSound();
                    refresh();
                    
                }

            } 
            if(Input.GetButtonUp("Right") ||
                joyClickRight                                ){
                
                itemName = items[selected].name;
                if(itemName == "resolution"){
                    
                    toggleRes(1);
                    
                }else if(itemName == "windowed"){
                    
                    toggleWindowedMode();
                    
                    
                }else if(itemName == "vsync"){
                    
                    toggleVSYNC();
                    
                }else if(itemName == "aa"){
                    
                    toggleAA(1);
                    
                }else if(itemName == "invert"){
                    
                    GameManagerScript.invertMousePotential();
                    GameManagerScript.playMenuItemSound();
                    refresh();
                    
                }else if(itemName == "music"){
                    
                    GameManagerScript.gameMusic.toggleMute();
                    GameManagerScript.playMenuItemSound();
                    refresh();
                    
                }else if(itemName == "sound"){
                    
                    GameManagerScript.toggleSFX();
                    GameManagerScript.playMenuItemSound();
                    refresh();
                    
                } 

            }
            // Sensitivity reads the held state rather than clicks, so it changes smoothly while
            // the input is down.
            if(Input.GetButton("Right")||
                Input.GetAxis("JoystickMoveX") > 0.5)
            {

                if(items[selected].name == "sensei")
                    changeSensei(4*Time.deltaTime);
            }
            if(    Input.GetButton("Left") || 
             Input.GetAxis("JoystickMoveX") < -0.5)
            {
                if(items[selected].name == "sensei")
                    changeSensei(-4*Time.deltaTime);
            }

            if(Input.GetButtonUp("Up") ||
                joyClickUp){

                // The selection stops at either end of the list and plays the back sound instead
                // of wrapping.
                if(selected > 0){
                    --selected;
                    highlightChanged();
                }else{
                    GameManagerScript.playMenuItemBackSound();
                }

            }
            if(Input.GetButtonUp("Down") ||
                joyClickDown){
                
                if(selected < items.Length-1){
                    ++selected;
                    highlightChanged();
                }else{
                    GameManagerScript.playMenuItemBackSound();
                }

            }
        }
        
        
        // Pulses the selected item's scale between 0.14 and 0.15.
        items[selected].localScale = Vector3.one*(0.14f + 0.01f*Mathf.Abs(Mathf.Cos(Time.time*2)));

        
        // Each frame closes 5 times the frame time of the remaining gap, so at 60 fps about 8% of
        // the distance closes per frame.
        offset += Time.deltaTime*5.0f*(offsetTarget - offset);

    }
    
    /// <summary>
    /// Returns false when it only closed the credits panel, and true when the caller may leave the
    /// menu.
    /// </summary>
    public virtual bool backPressed (){
        
        if(CreditsChip.gameObject.activeSelf)
        {
            CreditsChip.gameObject.SetActive(false);
            GameManagerScript.playPaperSound();
            highlightChanged();
            return false;
        }else
            return true;
    }

    public virtual void highlightChanged (){
        
        // With credits open, the hints set for the credits panel are kept.
        if(CreditsChip.gameObject.activeSelf) return;
        
        exitText.text    = "exit game";

        GameManagerScript.playMenuItemSound();
        // Negating the item's local position gives the shift that brings the item to the list
        // origin.
        offsetTarget = -items[selected].localPosition;

        string itemName = items[selected].name;
        // Only exit, resolution and credits have a confirm action, so only they show the third
        // hint.
        if(itemName == "exit"){
            mainMenuScript.ScreenUI.SetIcons("Bck", "Mov", "Sel");
            mainMenuScript.ScreenUI.SetTexts("Back","Choose","Exit");
        }else if(itemName == "resolution"){
            mainMenuScript.ScreenUI.SetIcons("Bck", "Mov", "Sel");
            mainMenuScript.ScreenUI.SetTexts("Back","Choose","Set");
        }else if(itemName == "windowed"){
            mainMenuScript.ScreenUI.SetIcons("Bck", "Mov", "");
            mainMenuScript.ScreenUI.SetTexts("Back","Choose","");
        }else if(itemName == "vsync"){
            mainMenuScript.ScreenUI.SetIcons("Bck", "Mov", "");
            mainMenuScript.ScreenUI.SetTexts("Back","Choose","");
        }else if(itemName == "aa"){
            mainMenuScript.ScreenUI.SetIcons("Bck", "Mov", "");
            mainMenuScript.ScreenUI.SetTexts("Back","Choose","");
        }else if(itemName == "invert"){
            mainMenuScript.ScreenUI.SetIcons("Bck", "Mov", "");
            mainMenuScript.ScreenUI.SetTexts("Back","Choose","");
        }else if(itemName == "music"){
            mainMenuScript.ScreenUI.SetIcons("Bck", "Mov", "");
            mainMenuScript.ScreenUI.SetTexts("Back","Choose","");
        }else if(itemName == "sound"){
            mainMenuScript.ScreenUI.SetIcons("Bck", "Mov", "");
            mainMenuScript.ScreenUI.SetTexts("Back","Choose","");
        }else if(itemName == "sensei"){
            mainMenuScript.ScreenUI.SetIcons("Bck", "Mov", "");
            mainMenuScript.ScreenUI.SetTexts("Back","Choose","");
        }else if(itemName == "credits"){
            mainMenuScript.ScreenUI.SetIcons("Bck", "Mov", "Sel");
            mainMenuScript.ScreenUI.SetTexts("Back","Choose","View");
        }
        
    }


}
