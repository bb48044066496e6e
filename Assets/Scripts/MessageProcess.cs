/*
 * Draws a modal message panel with Unity's immediate-mode GUI and records which button was picked
 * in static fields that other code can poll. ShowMessage and DoShowMessage go through SetMessage.
 * SetMessage resets MsgResule to None, sets the style, message type and amount, and chooses the
 * highlighted button. While IsEnabled is true, OnGUI draws the background, the message image, the
 * optional amount and the buttons every frame. A mouse click in DrawButton, or a command passed to
 * OnUpdate, ends in ChooseButton, which writes MsgResule and clears IsEnabled. The static entry
 * points all go through Me, so they need an instance whose Start has already run.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MessageProcess : MonoBehaviour
{
    /// <summary>
    /// Instance that the static wrappers forward to; it stays null until a MessageProcess
    /// component's Start runs.
    /// </summary>
    public static MessageProcess Me = null;

    /// <summary>
    /// Outcome of the last panel: None while waiting, then OK or Cancel from ChooseButton, or
    /// Cancel from Hide.
    /// </summary>
    public static MessageResule MsgResule = MessageResule.None;
    public static MessageStyle MsgStyle = MessageStyle.None;
    public static MessageType MsgType = MessageType.None;
    public static bool IsEnabled = false;

    /// <summary>
    /// Creates the panel object from Resources only when none named "MessageProcess" is found. The
    /// clone is renamed so a later Init finds it instead of making a second copy.
    /// </summary>
    public static void Init()
    {
        GameObject MessagePrefab = GameObject.Find("MessageProcess");
        if (!MessagePrefab)
        {
            MessagePrefab = (GameObject)Instantiate(Resources.Load("PrefabScene/MessageProcess"));
            MessagePrefab.name = "MessageProcess";
        }
    }
    /// <summary>
    /// Optional extra texture key; when it is non-empty, OnGUI reads UIPostion1 as x offset from
    /// screen center, y, width and height, all in layout units.
    /// </summary>
    public string UIString1 = string.Empty;
    public Vector4 UIPostion1 = new Vector4(0, 0, 0, 0);
    public string UIString2 = string.Empty;
    public Vector4 UIPostion2 = new Vector4(0, 0, 0, 0);
    // Use this for initialization
    void Start()
    {
        // These defaults give the panel an image and an OK button even if it is enabled without a
        // SetMessage call.
        Me = this;
        MsgType = MessageType.ConformBuyItem;
        MsgStyle = MessageStyle.OK;
    }
    /// <summary>
    /// Highlighted button, shared by mouse hover, MoveMenu and ChooseButton; MaxButtonIndex is the
    /// highest valid index, or -1 when the style has no buttons.
    /// </summary>
    static int ButtonIndex = 0;
    static int MaxButtonIndex = 0;
    void OnGUI()
    {
        if (!IsEnabled)
        {
            return;
        }
        GUI.depth = 0;
        // Layout unit is 1/85 of screen height, so with a 1080-pixel screen unit is about 12.7
        // pixels and the panel is about 1270 by 635 pixels around the center.
        float unit = Screen.height / 85.0f;
        float left = Screen.width * 0.5f;
        float moveup = 0.0f;

        // The panel is 100 units wide but starts 47 units left of center, so it sits 3 units right
        // of true center.
        GUI.DrawTexture(new Rect(left - (unit * 47f), unit * 15f + moveup, unit * 100f, unit * 50f), GetPicture("Basketball_05"));
        // The image key is "Message/" plus the enum name, e.g. "Message/ConformBuyItem";
        // ConformRecharge never shows an amount.
        if (MsgType == MessageType.ConformRecharge)
        {
            GUI.DrawTexture(new Rect(left - (unit * 28f), unit * 28f + moveup, unit * 56f, unit * 7f), GetPicture("Message/" + MsgType));
        }
        else if (MsgType != MessageType.None)
        {
            GUI.DrawTexture(new Rect(left - (unit * 28f), unit * 28f + moveup, unit * 56f, unit * 7f), GetPicture("Message/" + MsgType));
            // The two-argument ShowMessage passes 0, so those panels skip the coin icon and the
            // number.
            if (ItemMoney > 0)
            {
                GUI.DrawTexture(new Rect(left - (unit * 15f), unit * 38f + moveup, unit * 10f, unit * 5f), GetPicture("Basketball_04"));

                // This number uses a fixed pixel rect, not the unit-scaled layout, so it stays put
                // while the panel scales with screen size.
                UIProcess_Base.DrawNumberText(ItemMoney.ToString(), new Rect(10, 370.0f, 200, 200), Screen.height / 1000.0f, 0.3f);
            }
        }
        // A single button is 25 units wide and centered (left - 12.5); in OKCancel, OK spans
        // -25..0 and Cancel spans 0..25, with indices 0 and 1 matching ChooseButton.
        if (MsgStyle == MessageStyle.OK)
        {
            if (DrawButton(0, left - (unit * 12.5f), unit * 38f + moveup, unit * 25f, unit * 25f, GetPicture("btn_ok"), GetPicture("btn_ok_click")))
            {

            }

        }
        else if (MsgStyle == MessageStyle.Cancel)
        {
            if (DrawButton(0, left - (unit * 12.5f), unit * 38f + moveup, unit * 25f, unit * 25f, GetPicture("setting_cancel"), GetPicture("setting_cancel_click")))
            {

            }
        }
        else if (MsgStyle == MessageStyle.OKCancel)
        {
            if (DrawButton(0, left - (unit * 25f), unit * 38f + moveup, unit * 25f, unit * 25f, GetPicture("btn_ok"), GetPicture("btn_ok_click")))
            {

            }
            if (DrawButton(1, left + (unit * 0f), unit * 38f + moveup, unit * 25f, unit * 25f, GetPicture("setting_cancel"), GetPicture("setting_cancel_click")))
            {

            }
        }
        // Extra textures are drawn last, so they appear above the panel and the buttons.
        if (UIString1 != string.Empty)
        {
            GUI.DrawTexture(new Rect(left + (unit * UIPostion1.x), unit * UIPostion1.y + moveup, unit * UIPostion1.z, unit * UIPostion1.w), GetPicture(UIString1));
        }
        if (UIString2 != string.Empty)
        {
            GUI.DrawTexture(new Rect(left + (unit * UIPostion2.x), unit * UIPostion2.y + moveup, unit * UIPostion2.z, unit * UIPostion2.w), GetPicture(UIString2));
        }

    }
    /// <summary>
    /// Caches by key in the static Pictures table; the first request loads "UITextures/"+key and
    /// stores the result even when it is null, since Contains is then true.
    /// </summary>
    Texture2D GetPicture(string key)
    {
        if (Pictures.Contains(key))
        {
            return (Texture2D)Pictures[key];
        }
        Pictures[key] = ((Texture2D)Resources.Load("UITextures/" + key));
        return (Texture2D)Pictures[key];
    }
    static Hashtable Pictures = new Hashtable();
    /// <summary>
    /// Time of the last accepted click; releases within 0.3 s of it are ignored.
    /// </summary>
    float ButtonClickTime;
    bool DrawButton(int index, float left, float top, float width, float height, Texture2D btnPic1, Texture2D btnPic2)
    {
        int MouseX = (int)Input.mousePosition.x;
        // Input.mousePosition counts from the bottom-left while GUI rects count from the top-left;
        // on a 1080-pixel screen, mouse y 1000 becomes 80.
        int MouseY = (int)(Screen.height - Input.mousePosition.y);
        Texture2D Picture;

        // Tenths of a second modulo 10 cycles 0..9 each second, so the highlighted button blinks:
        // at 12.34 s the value is 3 and the pressed picture shows; at 12.78 s it is 7 and the
        // normal picture shows.
        int TogglePic = (int)((Time.realtimeSinceStartup * 10) % 10);
        if (TogglePic < 5 && index == ButtonIndex)
        {
            TogglePic = 0;
        }
        else
        {
            TogglePic = 1;
        }
        bool IsMouseIn = MouseX >= left && MouseY >= top && MouseX <= left + width && MouseY <= top + height;
        bool IsClick = (IsMouseIn && Input.GetMouseButtonUp(0) && ButtonClickTime + 0.3f < Time.realtimeSinceStartup);
        if (IsClick && IsMouseIn)
        {
            ButtonClickTime = Time.realtimeSinceStartup;

        }
        // Hovering moves the highlight to this button; the move sound plays only when the
        // highlight actually changes.
        if (IsMouseIn || TogglePic == 0)
        {
            if (index >= 0)
            {
                if (ButtonIndex != index)
                {
                    SoundProcess.SoundPlay(SoundType.Sound1, "voc_menu_move");
                }
                ButtonIndex = index;
            }
            Picture = btnPic2;
        }
        else
        {
            Picture = btnPic1;
        }
        GUI.DrawTexture(new Rect(left, top, width, height), Picture, ScaleMode.StretchToFill);
        // ChooseButton reads ButtonIndex, so it is set before the call.
        if (IsClick && index >= 0)
        {
            ButtonIndex = index;
            ChooseButton();
        }
        return IsClick;
    }
    /// <summary>
    /// Index 0 means OK, except in Cancel style where the lone button is Cancel; index 1 means
    /// Cancel. Any other index leaves MsgResule unchanged, but the panel still closes.
    /// </summary>
    void ChooseButton()
    {
        SoundProcess.SoundPlay(SoundType.Sound1, "voc_menu_select");

        if (ButtonIndex == 0)
        {
            if (MsgStyle == MessageStyle.Cancel)
            {
                MsgResule = MessageResule.Cancel;
            }
            else
            {
                MsgResule = MessageResule.OK;
            }
        }
        else if (ButtonIndex == 1)
        {
            MsgResule = MessageResule.Cancel;
        }
        IsEnabled = false;
    }
    /// <summary>
    /// Wraps around: with MaxButtonIndex 1, Right from 1 goes to 0 and Left from 0 goes to 1; with
    /// one button it stays at 0.
    /// </summary>
    void MoveMenu(int step)
    {
        if (MaxButtonIndex < 0)
        {
            return;
        }
        ButtonIndex += step;
        if (ButtonIndex < 0) { ButtonIndex = MaxButtonIndex; }
        if (ButtonIndex > MaxButtonIndex) { ButtonIndex = 0; }
    }
    /// <summary>
    /// Unknown commands are ignored. "Back" forces index 1, which ChooseButton always maps to
    /// Cancel, whatever the style.
    /// </summary>
    public void SetUpdate(string sCmd)
    {
        if (sCmd == "Enter" || sCmd == "Enter")
        {

            ChooseButton();
        }
        else if (sCmd == "Left")
        {

            MoveMenu(-1);
        }
        else if (sCmd == "Right")
        {

            MoveMenu(1);
        }
        else if (sCmd == "Back")
        {
            ButtonIndex = 1;
            ChooseButton();
        }
    }
    public static void OnUpdate(string sCmd)
    {
        Me.SetUpdate(sCmd);
    }
    /// <summary>
    /// Closes without a button press and reports Cancel, so code waiting for MsgResule to leave
    /// None still sees an end.
    /// </summary>
    public static void Hide()
    {
        MsgResule = MessageResule.Cancel;
        IsEnabled = false;
    }
    public static void ShowMessage(MessageStyle btnstyle, MessageType msgid)
    {
        Me.SetMessage(btnstyle, msgid, 0);
    }
    public static void ShowMessage(MessageStyle btnstyle, MessageType msgid, int money)
    {
        Me.SetMessage(btnstyle, msgid, money);
    }
    /// <summary>
    /// The highlight starts on the last button, so in OKCancel it starts on Cancel and Enter
    /// without moving cancels. Styles other than the three listed get -1, and keyboard moves do
    /// nothing.
    /// </summary>
    public void SetMessage(MessageStyle btnstyle, MessageType msgid, int money)
    {
        MsgResule = MessageResule.None;
        IsEnabled = true;
        MsgStyle = btnstyle;
        MsgType = msgid;
        ItemMoney = money;
        if (MsgStyle == MessageStyle.OK)
        {
            MaxButtonIndex = 0;
        }
        else if (MsgStyle == MessageStyle.Cancel)
        {
            MaxButtonIndex = 0;
        }
        else if (MsgStyle == MessageStyle.OKCancel)
        {
            MaxButtonIndex = 1;
        }
        else
        {
            MaxButtonIndex = -1;
        }
        ButtonIndex = MaxButtonIndex;
    }
    /// <summary>
    /// Sets IsEnabled before the coroutine runs, so the panel is flagged visible at once.
    /// </summary>
    public void DoShowMessage(MessageType msgid)
    {
        IsEnabled = true;
        StartCoroutine(ShowMessageThred(msgid));
    }
    private int ItemMoney = 0;
    /// <summary>
    /// Waits frame by frame until the panel is answered or hidden; another coroutine can yield on
    /// it to block until then.
    /// </summary>
    public IEnumerator ShowMessageThred(MessageType msgid)
    {
        MsgResule = MessageResule.None;
        SetMessage(MessageStyle.OK, msgid, 0);
        while (MsgResule == MessageResule.None)
        {
            yield return 1;
        }
    }
}
