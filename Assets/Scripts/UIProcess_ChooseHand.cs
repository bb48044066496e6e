/*
 * Lets the player in UIProcess.ChoosePlayerID pick a hand with two buttons or go back with a
 * third. Show puts that player's pictures on the hand buttons and badge, highlights the stored
 * HandType and stops any leftover select animation. A click saves the choice into
 * MainProcess.Players, then starts the game directly when GameMode is 5 or advances to the next
 * menu after one second.
 */
using UnityEngine;

public class UIProcess_ChooseHand : UIProcess_Base
{
    private GameObject[] SelectHands = new GameObject[2];

    private void Awake()
    {
        Buttons = new UIButton[3];
        Buttons[0] = new UIButton(0, transform.Find("handedness/handedness_1p").gameObject, false);
        Buttons[1] = new UIButton(1, transform.Find("handedness/handedness_2p").gameObject, false);
        Buttons[2] = new UIButton(2, transform.Find("btn_back").gameObject, "btn_back", "btn_back_click");
        ButtonCount = Buttons.Length;
        BackIndex = 2;
        OnStart(UIMenuType.ChooseHand);
        SelectHands[0] = transform.Find("handedness_ lift").gameObject;
        SelectHands[1] = transform.Find("handedness_ right").gameObject;
    }

    public override void Show()
    {
        base.Show();
        string handPicture = "handedness_" + UIProcess.ChoosePlayerID + "p";
        Buttons[0].MenuObject.renderer.material.mainTexture = GetPicture(handPicture);
        Buttons[1].MenuObject.renderer.material.mainTexture = GetPicture(handPicture);
        // HandType doubles as the button position, so 0 highlights the first hand button and 1 the
        // second.
        ButtonIndex = MainProcess.Players[UIProcess.ChoosePlayerID].HandType;
        for (int i = 0; i < ButtonCount; i++)
        {
            Buttons[i].SetSelected(ButtonIndex == i);
        }
        transform.Find("handedness/PlayerID").renderer.material.mainTexture = GetPicture("basketball_shop_" + UIProcess.ChoosePlayerID + "p");
        SelectHands[0].animation.Stop("select_hand");
        SelectHands[1].animation.Stop("select_hand");
    }

    protected override int OnButtonClick(int Index)
    {
        Index = Buttons[Index].Index;
        SoundProcess.SoundPlay(SoundType.Sound1, "voc_menu_select");
        if (Index == 2)
        {
            UIProcess.GoBackMenu();
            return -1;
        }
        // Index 0 or 1 also addresses SelectHands, so the hand object in that slot plays its
        // animation.
        SelectHands[Index].animation.Play("select_hand");
        MainProcess.Players[UIProcess.ChoosePlayerID].HandType = Index;
        if (MainProcess.GameMode == 5)
        {
            UIProcess.StartGame();
            return -1;
        }
        StartCoroutine(UIProcess.GoNextThread(1f));
        return -1;
    }
}
