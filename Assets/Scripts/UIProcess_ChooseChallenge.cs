/*
 * Runs the challenge selection menu: three challenge buttons carry indexes 1 to 3 and the back
 * button carries 0. Show rebuilds the buttons, highlights the one matching
 * MainProcess.ChallengeMode and sets each challenge's lock overlay. A click stores the chosen
 * mode, animates the other challenges and advances through a one-second coroutine.
 */
using UnityEngine;

public class UIProcess_ChooseChallenge : UIProcess_Base
{
    /// <summary>
    /// Set once a challenge is picked so that further clicks during the transition are ignored;
    /// Show clears it again.
    /// </summary>
    private bool IsGoNext;

    /// <summary>
    /// Sized four but only slots 1 to 3 are filled, matching challenge numbers; slot 0 stays empty,
    /// as in PageItems.
    /// </summary>
    private GameObject[] LockObjects = new GameObject[4];

    private ItemData[] PageItems = new ItemData[4];

    private GameObject[] Challenges = new GameObject[3];

    private void Awake()
    {
        Buttons = new UIButton[4];
        Buttons[0] = new UIButton(1, transform.Find("btn_10/Focus").gameObject, false);
        Buttons[1] = new UIButton(2, transform.Find("btn_20/Focus").gameObject, false);
        Buttons[2] = new UIButton(3, transform.Find("btn_30/Focus").gameObject, false);
        Buttons[3] = new UIButton(0, transform.Find("button/btn_back").gameObject, "btn_back", "btn_back_click");
        ButtonCount = Buttons.Length;
        BackIndex = 3;
        OnStart(UIMenuType.ChooseChallenge);
        Challenges[0] = transform.Find("btn_10").gameObject;
        Challenges[1] = transform.Find("btn_20").gameObject;
        Challenges[2] = transform.Find("btn_30").gameObject;
    }

    public override void Show()
    {
        base.Show();
        Buttons = new UIButton[4];
        Buttons[0] = new UIButton(1, transform.Find("btn_10/Focus").gameObject, false);
        Buttons[1] = new UIButton(2, transform.Find("btn_20/Focus").gameObject, false);
        Buttons[2] = new UIButton(3, transform.Find("btn_30/Focus").gameObject, false);
        Buttons[3] = new UIButton(0, transform.Find("button/btn_back").gameObject, "btn_back", "btn_back_click");
        // ChallengeMode 2 gives ButtonIndex 1, the btn_20 button; a mode of 0 gives -1, which is
        // clamped to the first button.
        ButtonIndex = MainProcess.ChallengeMode - 1;
        if (ButtonIndex < 0)
        {
            ButtonIndex = 0;
        }
        for (int i = 0; i < ButtonCount; i++)
        {
            if (Buttons[i] != null)
            {
                Buttons[i].SetSelected(ButtonIndex == i);
            }
        }
        for (int j = 1; j <= 3; j++)
        {
            PageItems[j] = ShopProcess.GetItem(ItemDataType.Challenge, j);
            LockObjects[j] = transform.Find("btn_" + j + "0/Lock").gameObject;
            if (GameFifo.UserInfo.UserID != string.Empty)
            {
                // With a non-empty user ID, challenge j's lock follows achievement 10 + j, for
                // example achievement 12 for btn_20; otherwise it follows the shop item's CanUsed
                // flag.
                LockObjects[j].renderer.enabled = AchievementManager.CheckAchievementGet(10 + j);
            }
            else
            {
                LockObjects[j].renderer.enabled = PageItems[j].CanUsed;
            }
        }
        IsGoNext = false;
    }

    protected override int OnButtonClick(int Index)
    {
        if (IsGoNext)
        {
            return -1;
        }
        Index = Buttons[Index].Index;
        SoundProcess.SoundPlay(SoundType.Sound1, "voc_menu_select");
        if (Index == 0)
        {
            UIProcess.GoBackMenu();
            return -1;
        }
        IsGoNext = true;
        for (int i = 0; i < Challenges.Length; i++)
        {
            // Clicking btn_20 (Index 2) plays the animation on Challenges[0] and Challenges[2] and
            // leaves the chosen one still.
            if (i != Index - 1)
            {
                Challenges[i].animation.Play();
            }
        }
        MainProcess.ChallengeMode = Index;
        StartCoroutine(UIProcess.GoNextThread(1f));
        return -1;
    }
}
