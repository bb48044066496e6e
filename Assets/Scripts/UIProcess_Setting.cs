/*
 * Runs the settings menu: four sliders (music, sound, resolution, quality) on rows 0 to 3 and
 * cancel, default and save buttons side by side on row 4. OnUpdate turns input commands into
 * selection moves through MoveMenu, where left and right on a slider row change that level instead
 * of moving. Each Show*Level method clamps a value, writes it to SoundProcess or GlobalSetting and
 * places the slider ball. Show snapshots the current levels so DoCancel can restore them, and
 * DoSave writes them to PlayerPrefs.
 */
using UnityEngine;

public class UIProcess_Setting : UIProcess_Base {

    /// <summary>
    /// One grid cell of the menu: Texture2 is drawn while selected, Texture1 otherwise, and MinX to
    /// MaxX is the slider track, left at zero for plain buttons.
    /// </summary>
    class SettingButton {
        public int Row;
        public int Column;
        public float MinX;
        public float MaxX;
        public GameObject MenuObject;
        public Texture2D Texture1;
        public Texture2D Texture2;
        public SettingButton(int row, int col, GameObject obj, string picName1, string picName2, float fmin, float fmax) {
            Row = row;
            Column = col;
            MinX = fmin;
            MaxX = fmax;
            MenuObject = obj;

            Texture1 = UIProcess_Base.GetPicture(picName1);
            Texture2 = UIProcess_Base.GetPicture(picName2);
        }
        public void SetSelected(bool isSelected) {
            if (isSelected) {
                MenuObject.renderer.material.mainTexture = Texture2;
            } else {
                MenuObject.renderer.material.mainTexture = Texture1;
            }
        }
    }

    /// <summary>
    /// The index order matters: Show*Level use 0 to 3 for the sliders and ButtonClick treats 4, 5
    /// and 6 as cancel, default and save.
    /// </summary>
    SettingButton[] Menus = new SettingButton[7];
    /// <summary>
    /// -1 means there is no previously selected entry to unhighlight.
    /// </summary>
    int OldButtonIndex = -1;
    int MenuRow = 0;
    int MenuColumn = 0;
    int MaxRow = 0;
    int MaxColumn = 0;
    /// <summary>
    /// Snapshot taken in Show and restored by DoCancel.
    /// </summary>
    int OldResolutionLevel = 1;
    int OldQualityLevel = 0;
    float OldSoundLevel = 0.5f;
    float OldMusicLevel = 0.5f;

    public Transform MusicBar;
    public Transform SoundBar;
	
	void Awake () {
        MusicBar = transform.Find("setting/MusicBar");
        SoundBar = transform.Find("setting/SoundBar");

        // The track ends come from where the balls sit in the scene at Awake: the music ball marks
        // the left end of all four sliders, the sound ball the right end of both volume sliders,
        // and the quality and resolution balls their own right ends.
        float SliderMinX = transform.Find("setting/setting_ball_music").position.x;
        float VolumeMaxX = transform.Find("setting/setting_ball_sound").position.x;
        float QualityMaxX = transform.Find("setting/setting_ball_quality").position.x;
        float ResolutionMaxX = transform.Find("setting/setting_ball_resolution").position.x;

        Menus[0] = new SettingButton(0, 0, transform.Find("setting/setting_ball_music").gameObject, "setting_ball", "setting_ball_click", SliderMinX, VolumeMaxX);
        Menus[1] = new SettingButton(1, 0, transform.Find("setting/setting_ball_sound").gameObject, "setting_ball", "setting_ball_click", SliderMinX, VolumeMaxX);
        Menus[2] = new SettingButton(2, 0, transform.Find("setting/setting_ball_resolution").gameObject, "setting_ball", "setting_ball_click", SliderMinX, ResolutionMaxX);
        Menus[3] = new SettingButton(3, 0, transform.Find("setting/setting_ball_quality").gameObject, "setting_ball", "setting_ball_click", SliderMinX, QualityMaxX);

        Menus[4] = new SettingButton(4, 0, transform.Find("setting_But/setting_cancel").gameObject, "setting_cancel", "setting_cancel_click", 0, 0);
        Menus[5] = new SettingButton(4, 1, transform.Find("setting_But/setting_default").gameObject, "setting_default", "setting_default_click", 0, 0);
        Menus[6] = new SettingButton(4, 2, transform.Find("setting_But/setting_save").gameObject, "setting_save", "setting_save_click", 0, 0);

        
        // With the layout above this yields MaxRow 4 and MaxColumn 2, which MoveMenu uses to wrap
        // around.
        for (int i = 0; i < Menus.Length; i++) {
            if (MaxRow < Menus[i].Row)
                MaxRow = Menus[i].Row;
            if (MaxColumn < Menus[i].Column)
                MaxColumn = Menus[i].Column;
        }
        // Back selects cancel, so leaving by Back discards changes.
        BackIndex = 4;
        OnStart(UIMenuType.Setting);
    }
    /// <summary>
    /// Resets the selection to the music slider, reapplies the current levels so they are clamped
    /// and the balls placed, then takes the snapshot.
    /// </summary>
    public override void Show() {
        base.Show();
        for (int i = 0; i < Menus.Length; i++) {
            Menus[i].SetSelected(false);
        }
        OldButtonIndex = -1;
        ButtonIndex = 0;
        MenuRow = 0;
        MenuColumn = 0;

        ShowMusicLevel(SoundProcess.MusicLevel);
        ShowSoundLevel(SoundProcess.SoundLevel);
        ShowQualityLevel(GlobalSetting.QualityLevel);
        ShowResolutionLevel(GlobalSetting.ResolutionLevel);

        OldResolutionLevel = GlobalSetting.ResolutionLevel;
        OldQualityLevel = GlobalSetting.QualityLevel;
        OldMusicLevel = SoundProcess.MusicLevel;
        OldSoundLevel = SoundProcess.SoundLevel;
    }
    public override int OnUpdate(string sCmd) {
        // Clears the entry left behind by the last move.
        if (OldButtonIndex >= 0) {
            Menus[OldButtonIndex].SetSelected(false);
        }
        // Tenths of a second since the last move, 0 to 9: after 0.37 s this gives 3 (highlighted),
        // after 0.82 s gives 8 (plain). The highlight blinks once a second and starts lit because
        // MoveMenu resets MoveTime.
        int blinkStep = (int)((Time.realtimeSinceStartup - MoveTime) * 10 % 10);
        if (blinkStep < 5) {
            Menus[ButtonIndex].SetSelected(true);
        } else {
            Menus[ButtonIndex].SetSelected(false);
        }

        if (sCmd == "Enter"
            || sCmd == "Enter") {
            ButtonClick(ButtonIndex);
        } else if (sCmd == "Up") {
            MoveMenu(-1, 0);
        } else if (sCmd == "Down") {
            MoveMenu(1, 0);
        } else if (sCmd == "Left") {
            MoveMenu(0, -1);
        } else if (sCmd == "Right") {
            MoveMenu(0, 1);
        } else if (sCmd == "Back") {
            ButtonClick(BackIndex);
        }
        return -1;
    }
    /// <summary>
    /// Only indices 4 to 6 act, so Enter on a slider does nothing.
    /// </summary>
    void ButtonClick(int Index) {
        // Cancel restores the snapshot before returning to the main menu.
        if (Index == 4) {
            SoundProcess.SoundPlay(SoundType.Sound1, "voc_menu_select");
            DoCancel();
            UIProcess.ChangeMenu(UIMenuType.MainMenu);
        } else if (Index == 5) {
            SoundProcess.SoundPlay(SoundType.Sound1, "voc_menu_select");
            DoDefault();
        } else if (Index == 6) {
            SoundProcess.SoundPlay(SoundType.Sound1, "voc_menu_select");
            DoSave();
            UIProcess.ChangeMenu(UIMenuType.MainMenu);
        }
    }
    /// <summary>
    /// Set by each Show*Level: true when the clamped value equals the current one, meaning the step
    /// ran into an end, so MoveMenu plays the error sound.
    /// </summary>
    bool IsNoChangeLevel = false;
    void ShowMusicLevel(float val) {
        if (val > 1)
            val = 1;
        if (val < 0)
            val = 0;
        IsNoChangeLevel = SoundProcess.MusicLevel == val;
        SoundProcess.MusicLevel = val;
        SoundProcess.SetSoundVolume(SoundType.Music, 1);
        MoveSettingButton(Menus[0], val);
    }
    void ShowSoundLevel(float val) {
        if (val > 1)
            val = 1;
        if (val < 0)
            val = 0;
        IsNoChangeLevel = SoundProcess.SoundLevel == val;
        SoundProcess.SoundLevel = val;
        SoundProcess.SetSoundVolume(SoundType.Sound1, 1);
        MoveSettingButton(Menus[1], val);
    }
    /// <summary>
    /// Resolution has three steps, 0 to 2; halving maps them to ball positions 0, 0.5 and 1.
    /// </summary>
    void ShowResolutionLevel(float val) {
        if (val > 2)
            val = 2;
        if (val < 0)
            val = 0;
        IsNoChangeLevel = GlobalSetting.ResolutionLevel == (int)val;
        GlobalSetting.ResolutionLevel = (int)val;
        MoveSettingButton(Menus[2], val * .5f);
    }
    /// <summary>
    /// Quality has only two steps, 0 and 1.
    /// </summary>
    void ShowQualityLevel(float val) {
        if (val > 1)
            val = 1;
        if (val < 0)
            val = 0;
        IsNoChangeLevel = GlobalSetting.QualityLevel == (int)val;
        GlobalSetting.QualityLevel = (int)val;
        MoveSettingButton(Menus[3], val);
    }
    void ShowHelpLevel(float val) {
        if (val > 1)
            val = 1;
        if (val < 0)
            val = 0;
        IsNoChangeLevel = GlobalSetting.HelpLevel == (int)val;
        GlobalSetting.HelpLevel = (int)val;
        MoveSettingButton(Menus[4], val);
    }
    /// <summary>
    /// Linear placement along x only: with MinX -2, MaxX 3 and val 0.4 the ball goes to -2 + 5 *
    /// 0.4 = 0.
    /// </summary>
    void MoveSettingButton(SettingButton btn, float val) {
        Vector3 pos = btn.MenuObject.transform.position;
        pos.x = btn.MinX + (btn.MaxX - btn.MinX) * val;
        btn.MenuObject.transform.position = pos;
    }

    /// <summary>
    /// row and column are deltas of -1, 0 or 1.
    /// </summary>
    public void MoveMenu(int row, int column) {
        MoveTime = Time.realtimeSinceStartup;
        SoundProcess.SoundPlay(SoundType.Sound1, "voc_menu_move");
        // On a slider row a horizontal step changes the level by 0.1 for volumes or by 1 for
        // resolution and quality, which are applied at once; both deltas are then zeroed so the
        // selection stays put.
        if (MenuRow >= 0 && MenuRow <= 3 && column != 0) {
            IsNoChangeLevel = false;
            if (MenuRow == 0) {
                ShowMusicLevel(SoundProcess.MusicLevel + column * 0.1f);
            } else if (MenuRow == 1) {
                ShowSoundLevel(SoundProcess.SoundLevel + column * 0.1f);
            } else if (MenuRow == 2) {
                ShowResolutionLevel(GlobalSetting.ResolutionLevel + column);
                GlobalSetting.SetResolutionLevel();
            } else if (MenuRow == 3) {
                ShowQualityLevel(GlobalSetting.QualityLevel + column);
                GlobalSetting.SetQualitySetting();
            }
            row = 0;
            column = 0;
            if (IsNoChangeLevel) {
                SoundProcess.SoundPlay(SoundType.Sound1, "voc_menu_error");
            }
        }
        // A horizontal move keeps the row; a vertical move always lands in column 0.
        if (row == 0) {
            MenuColumn += column;
        } else {
            MenuRow += row;
            MenuColumn = 0;
        }
        int Index = GetButtonIndex(MenuRow, MenuColumn);
        // Stepping off the grid wraps: Right from save at (4,2) goes to column 0, cancel; Left
        // from cancel goes to the rightmost filled column, save; Down from row 4 goes to row 0; Up
        // from row 0 goes to MaxRow.
        if (Index < 0) {
            if (column > 0) {

                MenuColumn = 0;
            } else if (column < 0) {
                MenuColumn = MaxColumn;
                while (MenuColumn >= 0) {
                    if (GetButtonIndex(MenuRow, MenuColumn) >= 0)
                        break;
                    --MenuColumn;
                }
            } else if (row > 0) {
                MenuRow = 0;
            } else if (row < 0) {
                MenuRow = MaxRow;
            }
        }
        Index = GetButtonIndex(MenuRow, MenuColumn);
        // If the target still has no entry, the selection stays unchanged.
        if (Index < 0)
            return;
        // Remembers the previous entry so the next OnUpdate unhighlights it, or -1 when the
        // selection did not change.
        OldButtonIndex = ButtonIndex;
        ButtonIndex = Index;
        if (OldButtonIndex == ButtonIndex)
            OldButtonIndex = -1;
    }

    /// <summary>
    /// Linear search returning the first entry at that cell, skipping null slots, or -1 when none
    /// matches.
    /// </summary>
    int GetButtonIndex(int row, int col) {
        for (int i = 0; i < Menus.Length; i++) {
            if (Menus[i] == null)
                continue;
            if (Menus[i].Row == row && Menus[i].Column == col) {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// Reapplies the snapshot from Show through the Show methods so the volumes and slider
    /// positions follow the restored values, and applies its resolution and quality.
    /// </summary>
    public void DoCancel() {
        SoundProcess.MusicLevel = OldMusicLevel;
        SoundProcess.SoundLevel = OldSoundLevel;
        GlobalSetting.ResolutionLevel = OldResolutionLevel;
        GlobalSetting.QualityLevel = OldQualityLevel;

        ShowMusicLevel(SoundProcess.MusicLevel);
        ShowSoundLevel(SoundProcess.SoundLevel);
        ShowQualityLevel(GlobalSetting.QualityLevel);
        ShowResolutionLevel(GlobalSetting.ResolutionLevel);
        // The sliders applied their levels at once, so the restored ones are applied again.
        GlobalSetting.SetQualitySetting();
        GlobalSetting.SetResolutionLevel();
    }
    /// <summary>
    /// Resolution and quality are only stored here and not applied; DoSave applies them, and cancel
    /// restores the snapshot instead.
    /// </summary>
    public void DoDefault() {
        SoundProcess.MusicLevel = GlobalSetting.DefaultMusicLevel;
        SoundProcess.SoundLevel = GlobalSetting.DefaultSoundLevel;
        GlobalSetting.ResolutionLevel = GlobalSetting.DefaultResolutionLevel;
        GlobalSetting.QualityLevel = GlobalSetting.DefaultQualityLevel;
        GlobalSetting.HelpLevel = GlobalSetting.DefaultHelpLevel;
        ShowMusicLevel(SoundProcess.MusicLevel);
        ShowSoundLevel(SoundProcess.SoundLevel);
        ShowQualityLevel(GlobalSetting.QualityLevel);
        ShowResolutionLevel(GlobalSetting.ResolutionLevel);
    }
    /// <summary>
    /// Stores all five levels, then applies resolution and quality; the snapshot is not updated
    /// because ButtonClick leaves the menu right after.
    /// </summary>
    public void DoSave() {
        PlayerPrefs.SetFloat("SoundLevel", SoundProcess.SoundLevel);
        PlayerPrefs.SetFloat("MusicLevel", SoundProcess.MusicLevel);
        PlayerPrefs.SetInt("ResolutionLevel", GlobalSetting.ResolutionLevel);
        PlayerPrefs.SetInt("QualityLevel", GlobalSetting.QualityLevel);
        PlayerPrefs.SetInt("HelpLevel", GlobalSetting.HelpLevel);
        GlobalSetting.SetQualitySetting();
        GlobalSetting.SetResolutionLevel();
        SoundProcess.SoundPlay(SoundType.Sound1, "MenuConform");
    }
}
