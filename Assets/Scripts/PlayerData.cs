/*
 * Holds one player's choices and match state, saves those choices in PlayerPrefs, and builds the
 * player's character and hoop in the scene. SaveSetting and LoadSetting round-trip six
 * comma-separated numbers under "PlayerSetting"+ID; on load, the item choices go through
 * ShopProcess. Initlize resets the counters. On the first build it also creates the goal and the
 * clothing-specific model, gives that model the base model's clips, and links its PlayerProcess
 * back here. During play, GetScore tallies points and GetThrowJumpHighResule turns the last throw
 * height into a code.
 */
using UnityEngine;

public class PlayerData
{
    /// <summary>
    /// 999 means no measurement is pending; 99 is a separate case that GetThrowJumpHighResule maps
    /// to code 4.
    /// </summary>
    public float ThrowJumpHigh = 999;
    public int ID;
    public string Name = string.Empty;
    public int BallType = 0;//篮球类型
    public int GoalType = 0;//篮球架类型
    public int SexType = 0;//性别
    public int ClothingType = 0;//衣服
    public int ItemType = 0;//物品
    public int HandType = 0;//手部控制方式
    public PlayerProcess Player;//玩家对象
    public Vector3 LookTargetPosition = new Vector3(0, 0, 0);
    public void SaveSetting()
    {
        // Order: sex, hand, clothing, ball, goal, item, e.g. "1,0,3,2,0,1"; LoadSetting reads the
        // same order.
        string s = "" + SexType + "," + HandType + "," + ClothingType + "," + BallType + "," + GoalType + "," + ItemType;
        PlayerPrefs.SetString("PlayerSetting" + ID, s);
    }
    public void LoadSetting()
    {
        string s = PlayerPrefs.GetString("PlayerSetting" + ID, string.Empty);
        string[] ss = s.Split(",".ToCharArray());
        // A missing key yields an empty string that splits into one field, so the current values
        // stay; a non-numeric field makes int.Parse throw.
        if (ss.Length != 6)
        {
            return;
        }
        SexType = int.Parse(ss[0]);
        HandType = int.Parse(ss[1]);
        ShopProcess.ChooseItem(ID, ItemDataType.Clothing, int.Parse(ss[2]));
        ShopProcess.ChooseItem(ID, ItemDataType.Ball, int.Parse(ss[3]));
        ShopProcess.ChooseItem(ID, ItemDataType.Goal, int.Parse(ss[4]));
        ShopProcess.ChooseItem(ID, ItemDataType.Item, int.Parse(ss[5]));
        return;
    }
    public void SetHandControl()
    {
        if (HandType == (int)DominantHand.Left)
        {
            GameFifo.SendMsg(ID, "LeftHand");
        }
        else
        {
            GameFifo.SendMsg(ID, "RightHand");
        }
    }
    public string GetPrefrabName()
    {
        // SexType 1 with ClothingType 3 gives "Female03"; any SexType other than 1 counts as male.
        return (SexType == 1 ? "Female" : "Male") + ClothingType.ToString("00");
    }
    public void Initlize()
    {
        GameScore = 0;

        NormalBallCount = 0;
        MoneyBallCount = 0;
        ThrowJumpHigh = 999;
        SetHandControl();
        string objectName = "Player" + ID;
        // Once a model exists, later calls only reset the counters and PlayerProcess; the goal,
        // the model and Opponent are kept.
        if (Player != null)
        {
            Player.Initlize();
            return;
        }
        Opponent = null;

        SetBasketballGoal();

        Name = (SexType == 1 ? "Female" : "Male") + ClothingType.ToString("00");
        string PrefabPath = "Prefab/";
        GameObject newPlys = (GameObject)MonoBehaviour.Instantiate(Resources.Load(PrefabPath + Name));
        newPlys.name = objectName;
        newPlys.transform.parent = MainProcess.Me.gameObject.transform;
        Player = newPlys.GetComponent<PlayerProcess>();
        if (Player == null)
        {
            Player = newPlys.AddComponent<PlayerProcess>();
        }
        // Locates the launch markers by child name; if a name repeats, the last match wins. Both
        // markers must exist, since their renderers are switched off below.
        foreach (Transform CompTran in Player.GetComponentsInChildren<Transform>())
        {
            if (CompTran.name == "Basketball_L")
            {
                Player.LaunchPostionLeft = CompTran;
                continue;
            }
            if (CompTran.name == "Basketball_R")
            {
                Player.LaunchPostionRight = CompTran;
                continue;
            }
        }

        // The base model for the sex only supplies animation clips and is destroyed after copying.
        GameObject animPlayer = (GameObject)MonoBehaviour.Instantiate(Resources.Load(PrefabPath + (SexType == 1 ? "Female" : "Male") + "00"));
        // Removing while enumerating would skip every other state, so the clips are collected first.
        System.Collections.ArrayList clips = new System.Collections.ArrayList();
        foreach (AnimationState state in Player.animation)
        {
            clips.Add(state.clip);
        }
        foreach (AnimationClip clip in clips)
        {
            Player.animation.RemoveClip(clip);
        }
        // Clips are added under the base model's state names, so clip names match across clothing
        // prefabs.
        foreach (AnimationState state in animPlayer.animation)
        {
            Player.animation.AddClip(state.clip, state.name);
        }
        MonoBehaviour.Destroy(animPlayer);
        // The back link is set before PlayerProcess.Initlize runs.
        Player.Player = this;
        Player.Initlize();
        Player.LaunchPostionLeft.renderer.enabled = false;
        Player.LaunchPostionRight.renderer.enabled = false;
        if (HandType == (int)DominantHand.Left)
        {
            Player.LaunchPostion = Player.LaunchPostionLeft;
        }
        else
        {
            Player.LaunchPostion = Player.LaunchPostionRight;
        }
    }
    /// <summary>
    /// Does nothing if "BasketballGoal"+ID is already in the scene; the BasketballGoal field and
    /// LookTargetPosition then keep their earlier values.
    /// </summary>
    void SetBasketballGoal()
    {
        string sGoalGameObject = "BasketballGoal" + ID;
        GameObject BasketballGoal = GameObject.Find(sGoalGameObject);
        if (BasketballGoal != null)
        {
            return;
        }
        Vector3 BallGoalPostion = new Vector3(0, 0, 0);
        // Only in mode 4 does player 2's goal move 3.7 along x and use the chosen GoalType; all
        // other goals use "BasketballGoal00" at the origin.
        if (ID == 2 && MainProcess.GameMode == 4)
        {
            BallGoalPostion = new Vector3(3.7f, 0, 0);
        }
        int TypeGoal = 0;
        if (MainProcess.GameMode == 4)
        {
            TypeGoal = GoalType;
        }

        string GoalPrefab = "Prefab/BasketballGoal" + TypeGoal.ToString("00");
        BasketballGoal = (GameObject)GameObject.Instantiate(Resources.Load(GoalPrefab));
        BasketballGoal.name = sGoalGameObject;
        BasketballGoal.transform.position = BallGoalPostion;
        BasketballGoal.transform.parent = MainProcess.Me.gameObject.transform;
        this.BasketballGoal = BasketballGoal;



        HoopProcess HoopTriggerUp = null;
        HoopProcess HoopTriggerDown = null;
        HoopProcess HoopTriggerBoard = null;



        GameObject BasketballBox = null;
        foreach (Transform CompTran in BasketballGoal.GetComponentsInChildren<Transform>())
        {
            if (CompTran.name == "TriggerUp")
            {
                HoopTriggerUp = CompTran.gameObject.GetComponent<HoopProcess>();
                continue;
            }
            if (CompTran.name == "TriggerDown")
            {
                HoopTriggerDown = CompTran.gameObject.GetComponent<HoopProcess>();
                continue;
            }
            if (CompTran.name == "TriggerBoard")
            {
                HoopTriggerBoard = CompTran.gameObject.GetComponent<HoopProcess>();
                continue;
            }
            if (CompTran.name == "BasketballBox")
            {
                BasketballBox = CompTran.gameObject;
                continue;
            }
        }


        // Each trigger that is found gets the goal's BasketballBox and this player's ID.
        if (HoopTriggerUp != null)
        {

            HoopTriggerUp.BasketballBox = BasketballBox;
            HoopTriggerUp.ID = this.ID;
        }
        if (HoopTriggerDown != null)
        {
            HoopTriggerDown.BasketballBox = BasketballBox;
            HoopTriggerDown.ID = this.ID;
        }
        if (HoopTriggerBoard != null)
        {

            HoopTriggerBoard.BasketballBox = BasketballBox;
            HoopTriggerBoard.ID = this.ID;

        }
        LookTargetPosition = HoopTriggerUp.gameObject.transform.position;
        if (MainProcess.GameMode != 4)
        {
            return;
        }

        // In mode 4 only, the Item01 prefab lends its animation clips to the goal through a new
        // Animation component and is then destroyed.
        GameObject BallGoalItemPrefab = (GameObject)GameObject.Instantiate(Resources.Load("Prefab/Item01"));


        BasketballGoal.AddComponent<Animation>();
        foreach (AnimationState state in BallGoalItemPrefab.animation)
        {
            BasketballGoal.animation.AddClip(state.clip, state.name);
        }
        MonoBehaviour.Destroy(BallGoalItemPrefab);
    }
    public int NowRecordRanking = -1;

    public bool IsGoalHaveNet
    {
        get
        {
            // Outside mode 4 the type is 0, so the result is true; in mode 4, goal types 3 and 6
            // return false.
            int iType = 0;
            if (MainProcess.GameMode == 4)
            {
                iType = GoalType;
            }
            if (iType == 3 || iType == 6)
            {
                return false;
            }
            return true;
        }
    }
    /// <summary>
    /// A money ball scores 2 and any other ball scores 1. ScoreSoundIndex cycles 1..5: it goes from
    /// 0 to 1, and 5 wraps through 6 back to 1.
    /// </summary>
    public void GetScore(BallData ball)
    {
        Player.UseItem();
        if (ball.IsMoneyBall)
        {
            GameScore += 2;
            MoneyBallCount++;
        }
        else
        {
            GameScore++;
            NormalBallCount++;
        }
        ScoreSoundIndex++;
        if (ScoreSoundIndex >= 6)
        {
            ScoreSoundIndex = 1;
        }
    }
    public void ClearScore()
    {
        // Unlike Initlize, this also resets ScoreSoundIndex to 0.
        ScoreSoundIndex = 0;
        GameScore = 0;
        NormalBallCount = 0;
        MoneyBallCount = 0;
    }
    //投入次数
    public int NormalBallCount = 0;
    public int MoneyBallCount = 0;
    public int ScoreSoundIndex = 0;
    //游戏得分
    public int GameScore;
    public GameObject BasketballGoal;//篮球架对象

    public PlayerData Opponent;
    /// <summary>
    /// Codes: 0 none, 4 for 99, 2 above 0.075, 3 below -0.075, 5 when |h| &lt; 0.05, 6 for the
    /// rest. For example 0.06 and 0.075 give 6, 0.03 gives 5, and 0.08 gives 2. Every call resets
    /// the height to 999.
    /// </summary>
    public int GetThrowJumpHighResule()
    {
        int iResult = 0;
        if (ThrowJumpHigh == 999)
        {
            iResult = 0;
        }
        else if (ThrowJumpHigh == 99)
        {
            iResult = 4;
        }
        else if (ThrowJumpHigh > 0.075f)
        {
            iResult = 2;
        }
        else if (ThrowJumpHigh < -0.075f)
        {
            iResult = 3;
        }
        else if (Mathf.Abs(ThrowJumpHigh) < 0.05f)
        {
            iResult = 5;
        }
        else if (Mathf.Abs(ThrowJumpHigh) < 0.1f)
        {
            iResult = 6;
        }
        ThrowJumpHigh = 999;
        return iResult;
    }

}
