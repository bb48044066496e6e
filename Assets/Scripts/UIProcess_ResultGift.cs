/*
 * Shows a reward on the result screen. The static SetGift looks up an item by key and either shows
 * the ball object or builds two models of the item under Player1 and Player2, destroying models
 * from an earlier call. Awake stores the instance in Me, so SetGift works only after Awake has
 * run.
 */
using UnityEngine;

public class UIProcess_ResultGift : UIProcess_Base {
    /// <summary>
    /// The models live in a static array, so they outlive this instance and are destroyed only on
    /// the next SetGift(ItemData).
    /// </summary>
    static GameObject[] Players = new GameObject[2];
    static UIProcess_ResultGift Me = null;
    void Awake () {
        Buttons = new UIButton[1];
        Buttons[0] = new UIButton(0, transform.Find("btn_ok").gameObject, "btn_ok", "btn_ok_click");
        ButtonCount = Buttons.Length;
        BackIndex = 0;
        Me = this;
        OnStart(UIMenuType.ResultGift);
        SetBallVisabled(false);
	}

    public static void SetGift(string itemkey) {
        ItemData item = ShopProcess.GetItem(itemkey);
        if (item == null)
            return;
        // Ball items only reveal the ball object and build no models.
        if (item.DataType == ItemDataType.Ball) {
            Me.SetBallVisabled(true);
        } else {
            Me.SetGift(item);
        }
    }
    public void SetGift(ItemData item) {
        SetBallVisabled(false);
        for(int i=0; i<2; i++) {
            if(Players[i] != null) {
                Destroy(Players[i]);
            }
            Players[i] = CreateObject(item.DataType, i, item.ID, transform.Find("resultresult/Player" + (i+1)));
            
        }
        
    }
    public void SetBallVisabled(bool IsShow) {
        transform.Find("resultresult/Ball").gameObject.SetActiveRecursively(IsShow);
    }
}
