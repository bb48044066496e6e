/*
 * Runs an on-screen tutorial that shows a hand gesture, then a model jumping and throwing, and
 * decides from player scores when to start or stop it. CheckScore drives it. In mode 4 the
 * tutorial stays up while player 1 or player 2 has under 5 points. Otherwise any score change
 * hides it, and it reappears at score 0, or after 5 quiet seconds with fewer than 5 points. Show
 * starts the ShowMotionThred coroutine through Me. Hide only clears the shared IsPlaying flag,
 * which the coroutine checks after each frame before reversing its opening animation and
 * deactivating its objects.
 */
using UnityEngine;
using System.Collections;

public class MotionProcess : MonoBehaviour
{
    public static MotionProcess Me;
    GameObject UI_BG;
    GameObject UI_HandRight;
    GameObject UI_HandLeft;
    GameObject UI_Player;
    GameObject UI_Resule;
    GameObject MotionPlayer;
    /// <summary>
    /// Seconds the hand picture stays up in each cycle before the model demonstration.
    /// </summary>
    private float PlayTime1 = 2.0f;
    // Use this for initialization
    void Awake()
    {
        Me = this;
        // Each named child must exist, because Find's result is dereferenced directly; everything
        // then starts inactive.
        UI_BG = transform.Find("UI_BG").gameObject;
        UI_HandRight = transform.Find("UI_HandRight").gameObject;
        UI_HandLeft = transform.Find("UI_HandLeft").gameObject;
        UI_Player = transform.Find("UI_Player").gameObject;
        UI_Resule = transform.Find("UI_Resule").gameObject;
        MotionPlayer = transform.Find("UI_Player/MotionPlayer").gameObject;
        UI_BG.SetActiveRecursively(false);
        UI_HandRight.SetActiveRecursively(false);
        UI_HandLeft.SetActiveRecursively(false);
        UI_Player.SetActiveRecursively(false);
        UI_Resule.SetActiveRecursively(false);
        Hide();
    }
    /// <summary>
    /// Score seen on the previous CheckScore; starting at -1 makes the first call count as a
    /// change.
    /// </summary>
    static int LastScore = -1;
    static bool IsPlaying = false;
    /// <summary>
    /// Time of the last hide or throw-height result; the 5 s wait before showing again is measured
    /// from here.
    /// </summary>
    static float LastStopTime = 0.0f;
    public static void CheckScore(PlayerData Player)
    {
        if (MainProcess.GameMode == 4)
        {

            // Mode 4 ignores the argument and uses players 1 and 2: scores of 5 and 3 keep the
            // tutorial up, while 5 and 5 hide it.
            bool isPlay = (MainProcess.Players[1].GameScore < 5 || MainProcess.Players[2].GameScore < 5);
            if (IsPlaying && !isPlay)
            {
                Hide();
            }
            if (!IsPlaying && isPlay)
            {
                Show();
            }
            return;
        }
        // Reading the result also clears the stored height, so each measurement is reported once;
        // a nonzero code restarts the idle timer.
        int ThrowJumpHighResule = Player.GetThrowJumpHighResule();
        if (ThrowJumpHighResule != 0)
        {
            LastStopTime = Time.time;
            GamingMessage.SetPlayerThrowResule(ThrowJumpHighResule);
        }
        // A change hides and returns, so the tutorial cannot come back on the same call and must
        // wait 5 s from this Hide.
        if (LastScore != Player.GameScore)
        {
            LastScore = Player.GameScore;
            Hide();
            return;
        }
        if (IsPlaying)
        {
            return;
        }
        // Example: score 2 with the last stop at 10.0 s shows the tutorial on the first call after
        // 15.0 s; scores of 5 or more never show it here.
        if (Player.GameScore == 0)
        {
            Show();
        }
        else if (Time.time > LastStopTime + 5.0f)//已经5秒
        {
            if (Player.GameScore < 5)
            {
                Show();
            }
        }
    }
    /// <summary>
    /// Touches no objects; the running coroutine sees IsPlaying false within a frame and plays its
    /// closing sequence.
    /// </summary>
    public static void Hide()
    {
        LastStopTime = Time.time;
        IsPlaying = false;
    }
    public static void Show()
    {
        Me.ShowMotion();
    }
    public void ShowMotion()
    {
        // The flag is set first because the coroutine loop runs only while it is true; CheckScore
        // calls Show only when IsPlaying is false.
        IsPlaying = true;
        StartCoroutine(ShowMotionThred());

    }
    /// <summary>
    /// One cycle is hand 2 s, jump pose 0.5 s, jump 1.5 s, throw pose 0.5 s and throw 1.5 s, about
    /// 6 s in total, repeated until IsPlaying drops.
    /// </summary>
    public IEnumerator ShowMotionThred()
    {
        UI_BG.SetActiveRecursively(true);
        UI_HandRight.SetActiveRecursively(false);
        UI_HandLeft.SetActiveRecursively(false);
        UI_Player.SetActiveRecursively(false);
        UI_Resule.SetActiveRecursively(false);
        GameObject UI_Hand = UI_HandRight;
        string sAnim = "MotionUI_Show";
        if (MainProcess.GameMode == 4)
        {
            sAnim = "MotionUI_Show_PK";
        }
        // Resetting speed and time makes the opening play forward from the start, even after a
        // previous close left the clip playing backwards.
        AnimationState anim = gameObject.animation[sAnim];
        anim.speed = 1;
        anim.time = 0;
        gameObject.animation.Play(sAnim);
        float t = 0;
        while (IsPlaying)
        {
            UI_Hand = UI_HandRight;
            // Handedness is rechecked every cycle, so a change in player 1's HandType shows from
            // the next cycle on.
            if (MainProcess.Players[1].HandType == (int)DominantHand.Left)
            {
                UI_Hand = UI_HandLeft;
            }
            UI_Hand.SetActiveRecursively(true);
            UI_Player.SetActiveRecursively(false);

            t = Time.time + PlayTime1;
            while (t > Time.time)
            {
                yield return 1;
                if (!IsPlaying)
                {
                    break;
                }
            }
            if (!IsPlaying)
            {
                break;
            }
            UI_Hand.SetActiveRecursively(false);
            UI_Player.SetActiveRecursively(true);

            if (MainProcess.Players[1].HandType == (int)DominantHand.Left)
            {
                PhoneRight.SetActiveRecursively(false);
                PhoneLeft.SetActiveRecursively(true);
            }
            else
            {
                PhoneRight.SetActiveRecursively(true);
                PhoneLeft.SetActiveRecursively(false);
            }
            transform.Find("UI_Player/MotionText1").renderer.enabled = true;
            transform.Find("UI_Player/MotionText2").renderer.enabled = false;
            string sPlayerAnim = "basketball_jump";
            if (MainProcess.Players[1].HandType == (int)DominantHand.Left)
            {
                sPlayerAnim = "basketball_jump_left";
            }
            MotionPlayer.animation.Play(sPlayerAnim);

            // Playing for one frame and then stopping leaves the model at the clip's start during
            // the 0.5 s pause before the full play.
            yield return 1;
            MotionPlayer.animation.Stop(sPlayerAnim);

            t = Time.time + 0.5f;
            while (t > Time.time)
            {
                yield return 1;
                if (!IsPlaying)
                {
                    break;
                }
            }
            if (!IsPlaying)
            {
                break;
            }
            MotionPlayer.animation.Play(sPlayerAnim);

            t = Time.time + 1.5f;
            while (t > Time.time)
            {
                yield return 1;
                if (!IsPlaying)
                {
                    break;
                }
            }
            if (!IsPlaying)
            {
                break;
            }
            // The caption switches from the jump text to the throw text.
            transform.Find("UI_Player/MotionText1").renderer.enabled = false;
            transform.Find("UI_Player/MotionText2").renderer.enabled = true;
            sPlayerAnim = "basketball_throw";
            if (MainProcess.Players[1].HandType == (int)DominantHand.Left)
            {
                sPlayerAnim = "basketball_throw_left";
            }
            MotionPlayer.animation.Play(sPlayerAnim);
            yield return 1;
            MotionPlayer.animation.Stop(sPlayerAnim);
            t = Time.time + 0.5f;
            while (t > Time.time)
            {
                yield return 1;
                if (!IsPlaying)
                {
                    break;
                }
            }
            if (!IsPlaying)
            {
                break;
            }
            MotionPlayer.animation.Play(sPlayerAnim);

            t = Time.time + 1.5f;
            while (t > Time.time)
            {
                yield return 1;
                if (!IsPlaying)
                {
                    break;
                }
            }
            if (!IsPlaying)
            {
                break;
            }
        }

        // Closing plays the opening clip backwards from its end. The 1 s wait breaks when
        // timeScale is 0, because Time.time stops advancing then.
        anim.speed = -1;
        anim.time = anim.length;
        gameObject.animation.Play(sAnim);
        t = Time.time + 1.0f;
        while (t > Time.time)
        {
            yield return 1;
            if (Time.timeScale == 0)
            {
                break;
            }
        }




        UI_Hand.SetActiveRecursively(false);
        UI_Player.SetActiveRecursively(false);
        UI_BG.SetActiveRecursively(false);
        UI_HandRight.SetActiveRecursively(false);
        UI_HandLeft.SetActiveRecursively(false);
        UI_Player.SetActiveRecursively(false);
        UI_Resule.SetActiveRecursively(false);
    }
    /// <summary>
    /// Phone models shown on the player, one per handedness; only the one matching HandType is
    /// active.
    /// </summary>
    public GameObject PhoneRight;
    public GameObject PhoneLeft;

}
