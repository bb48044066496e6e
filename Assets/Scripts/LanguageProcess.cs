/*
 * SetLanguage records the chosen language and fills TrainingCmds with the training script text: a
 * Chinese version for CHS and an English version for every other value. Each script line is either
 * a bare command word or a KEY=VALUE pair. SUB= lines name sections, and GOTO=, FULLGOTO=,
 * CHKREPEAT= and FULLCOUNT= lines name SUB sections to move to. Both versions use the same section
 * names and the same command order, and differ only in the message and praise text.
 */
using UnityEngine;

public class LanguageProcess : MonoBehaviour {

    /// <summary>
    /// Holds the enum's default value until SetLanguage is first called.
    /// </summary>
    public static enumLanguage Language;

    #region Training commands.

    /// <summary>
    /// Stays empty until SetLanguage runs; each call replaces the whole text rather than appending
    /// to it.
    /// </summary>
    public static string TrainingCmds = "";

    #endregion

    /// <summary>
    /// Only CHS selects the Chinese text; any other enumLanguage value falls through to the English
    /// text. Calling it again swaps the whole script.
    /// </summary>
    public static void SetLanguage(enumLanguage Lang) {
        Language = Lang;

        // These are verbatim strings, so \n stays a literal backslash followed by n, and each
        // message stays on one script line. The leading whitespace and the lines beginning with //
        // are also part of the text. The GOTO after each CHK line lists three targets, and
        // FULLGOTO lists six, all separated by '='. Every label named after GOTO, FULLGOTO,
        // CHKREPEAT or FULLCOUNT is defined by a SUB line in the same text. Renaming a section
        // therefore means updating every line that names it, in both versions.
        if (Language == enumLanguage.CHS) TrainingCmds = @"
//手機位置教學 說明
SUB=START
TRACHER=Standing
PLAYER=Standing
MSGSLOW=大家好，我是Rita，欢迎来到新手训练区，要想成为三分神射手，必须通过这些关卡的考验喔!
CONFORM
TRACHER=Standing
MSGSLOW=我们来开始训练!　请跟着我做!
CONFORM
CLEAR
//手機位置教學 過程開始
SUB=POS
TRACHER=Standing
PLAYER=Standing
MOTIONSHOW
MSGSLOW=步骤 1.蹲下：\n手直握手机的侧面，放于大腿位置!
TRACHER=Idle
PLAYER=Idle

CHKPOS
GOTO=POSOK=POSERR=POSFIRST
//手機位置教學結果 一次就成功
SUB=POSFIRST
MOTIONHIDE
SOUND=OK
GREAT=Great!
WAIT
GOTO=JUMP
//手機位置教學結果 第二次以後成功
SUB=POSOK
MOTIONHIDE
SOUND=OK
GREAT=Perfect!
WAIT
GOTO=JUMP
//手機位置教學結果 失敗
SUB=POSERR
MOTIONHIDE
SOUND=ERR
TRACHER=Standing
MSGSLOW=再调整一下你的握法!
GOTO=POS

//彈跳教學 說明
SUB=JUMP
CLEAR
//彈跳教學 過程開始
SUB=JUMPSTART
TRACHER=Jump
MSG=步骤 2.弹跳：\n手从大腿位置往上甩高(约在耳朵位置)!
CHKJUMP
GOTO=JUMPOK=JUMPERR=JUMPFIRST
//彈跳教學 結果一次就成功
SUB=JUMPFIRST
SOUND=OK
GREAT=Oh Yeah!　你好有天份!
WAIT
GOTO=THROW
//彈跳教學 結果第二次以後成功
SUB=JUMPOK
SOUND=OK
GREAT=Yeah!　你做得很好!
WAIT
GOTO=THROW
//彈跳教學 結果失敗
SUB=JUMPERR
SOUND=ERR
TRACHER=Standing
MSGSLOW=跟着我再做一次!
GOTO=JUMPSTART

//投球教學 說明
SUB=THROW
CLEAR
//投球教學 過程開始
SUB=THROWSTART
TRACHER=Take
MSG=\n步骤 3.投球：\n手往前挥出!
SHOWBEST=1
CHKTHROW
GOTO=THROWOK=THROWERR=THROWFIRST
//投球教學 結果一次就成功
SUB=THROWFIRST
SHOWBEST=0
SOUND=OK
GREAT=Perfect!
WAIT
GOTO=REPEAT
//投球教學 結果第二次以後成功
SUB=THROWOK
SHOWBEST=0
SOUND=OK
GREAT=Yes!你抓到诀窍了!
WAIT
GOTO=REPEAT
//投球教學 結果失敗
SUB=THROWERR
SHOWBEST=0
SOUND=ERR
TRACHER=Standing
MSGSLOW=别灰心，跟着我再做一次喔!
GOTO=THROWSTART

//重複進行以上步驟
SUB=REPEAT
CHKREPEAT=FULL
//重複進行步驟
TRACHER=Standing
MSGSLOW=以上3个步骤，我们再来练习一次喔!
CONFORM
GOTO=POS

//連續投球教學 說明
SUB=FULL
CHKSTEP=
TRACHER=Standing
MSGSLOW=接下来，我们来练习完整的动作喔!!!
CONFORM
SHOWBEST=2
MSGSLOW=当你弹跳到最高时，提示光晕就会聚焦在球体上，这是最佳的投球时机!
CONFORM
SHOWBEST=0
CLEAR
//連續投球教學 過程開始
SUB=FULLSTART
FULLCOUNT=END
TRACHER=Full
MSG=请试着投几球看看!\n1.蹲下：手放于大腿位置\n2.弹跳：手从大腿往上甩高约耳朵处\n3.投球：手从耳朵处往前挥出
CHKFULL
FULLGOTO=FULLGOOD=FULLEARLY=FULLLATE=FULLWRONG=FULLPERFECT=FULLGREAT
//連續投球教學 有點偏
SUB=FULLGOOD
SOUND=OK
GREAT=Good!
WAIT
GOTO=FULLSTART
//連續投球教學 不錯
SUB=FULLGREAT
SOUND=OK
GREAT=Great!
WAIT
GOTO=FULLSTART
//連續投球教學 神準
SUB=FULLPERFECT
SOUND=OK
GREAT=Perfect!
WAIT
GOTO=FULLSTART
//連續投球教學 太早出手
SUB=FULLEARLY
SOUND=OK
TRACHER=Idle
MSG=太早出手了!
WAIT
GOTO=FULLSTART
//連續投球教學 太早出手
SUB=FULLLATE
SOUND=OK
TRACHER=Idle
MSG=太晚出手了!
WAIT
GOTO=FULLSTART
//連續投球教學 結果失敗
SUB=FULLWRONG
SOUND=ERR
TRACHER=Standing
MSGSLOW=记得先作弹跳动作，再投球喔!
WAIT
GOTO=FULLSTART

//教學結束
SUB=END
PLAYER=Standing
TRACHER=Great
MSGSLOW=恭喜你过关了!
CONFORM
        ";
        else TrainingCmds = @"
//手機位置教學 說明
SUB=START
TRACHER=Standing
PLAYER=Standing
MSGSLOW=I am Rita. If you want to become 3-pointer marksman, you will need to overcome all challenges.
CONFORM
TRACHER=Standing
MSGSLOW=Start training! Follow me!
CONFORM
CLEAR
//手機位置教學 過程開始
SUB=POS
TRACHER=Standing
PLAYER=Standing
MOTIONSHOW
MSGSLOW=Step 1.Squat: \nHand-held the side of cellphone and hands on thighs.
TRACHER=Idle
PLAYER=Idle

CHKPOS
GOTO=POSOK=POSERR=POSFIRST
//手機位置教學結果 一次就成功
SUB=POSFIRST
MOTIONHIDE
SOUND=OK
GREAT=Great!
WAIT
GOTO=JUMP
//手機位置教學結果 第二次以後成功
SUB=POSOK
MOTIONHIDE
SOUND=OK
GREAT=Perfect!
WAIT
GOTO=JUMP
//手機位置教學結果 失敗
SUB=POSERR
MOTIONHIDE
SOUND=ERR
TRACHER=Standing
MSGSLOW=Please adjust your grip!
GOTO=POS

//彈跳教學 說明
SUB=JUMP
CLEAR
//彈跳教學 過程開始
SUB=JUMPSTART
TRACHER=Jump
MSG=Step 2.Bounce: \nHands swing up from the thigh toward around the ear.
CHKJUMP
GOTO=JUMPOK=JUMPERR=JUMPFIRST
//彈跳教學 結果一次就成功
SUB=JUMPFIRST
SOUND=OK
GREAT=Oh Yeah! You are talented!
WAIT
GOTO=THROW
//彈跳教學 結果第二次以後成功
SUB=JUMPOK
SOUND=OK
GREAT=Yeah! Well done!
WAIT
GOTO=THROW
//彈跳教學 結果失敗
SUB=JUMPERR
SOUND=ERR
TRACHER=Standing
MSGSLOW=Follow me and do it again!
GOTO=JUMPSTART

//投球教學 說明
SUB=THROW
CLEAR
//投球教學 過程開始
SUB=THROWSTART
TRACHER=Take
MSG=\nStep 3.Throw: \nHand swing forward from the ear.
SHOWBEST=1
CHKTHROW
GOTO=THROWOK=THROWERR=THROWFIRST
//投球教學 結果一次就成功
SUB=THROWFIRST
SHOWBEST=0
SOUND=OK
GREAT=Perfect!
WAIT
GOTO=REPEAT
//投球教學 結果第二次以後成功
SUB=THROWOK
SHOWBEST=0
SOUND=OK
GREAT=Yes! You are getting better!
WAIT
GOTO=REPEAT
//投球教學 結果失敗
SUB=THROWERR
SHOWBEST=0
SOUND=ERR
TRACHER=Standing
MSGSLOW=Don't worry. Follow me and do it again!
GOTO=THROWSTART

//重複進行以上步驟
SUB=REPEAT
CHKREPEAT=FULL
//重複進行步驟
TRACHER=Standing
MSGSLOW=Let's practice above these three steps once again.
CONFORM
GOTO=POS

//連續投球教學 說明
SUB=FULL
CHKSTEP=
TRACHER=Standing
MSGSLOW=Next, let's practice the complete action!
CONFORM
SHOWBEST=2
MSGSLOW=When you bounce to the highest point, Hinting halo will focus on the ball. This is the best throwing timing!
CONFORM
SHOWBEST=0
CLEAR
//連續投球教學 過程開始
SUB=FULLSTART
FULLCOUNT=END
TRACHER=Full
MSG=Please try to throw balls first!\nStep 1. Squat\nStep 2. Bounce\nStep 3. Throw
CHKFULL
FULLGOTO=FULLGOOD=FULLEARLY=FULLLATE=FULLWRONG=FULLPERFECT=FULLGREAT
//連續投球教學 有點偏
SUB=FULLGOOD
SOUND=OK
GREAT=Good!
WAIT
GOTO=FULLSTART
//連續投球教學 不錯
SUB=FULLGREAT
SOUND=OK
GREAT=Great!
WAIT
GOTO=FULLSTART
//連續投球教學 神準
SUB=FULLPERFECT
SOUND=OK
GREAT=Perfect!
WAIT
GOTO=FULLSTART
//連續投球教學 太早出手
SUB=FULLEARLY
SOUND=OK
TRACHER=Idle
MSG=Early shot!
WAIT
GOTO=FULLSTART
//連續投球教學 太晚出手
SUB=FULLLATE
SOUND=OK
TRACHER=Idle
MSG=Late shot!
WAIT
GOTO=FULLSTART
//連續投球教學 結果失敗
SUB=FULLWRONG
SOUND=ERR
TRACHER=Standing
MSGSLOW=Remember to make bouncing action, and then throw!
WAIT
GOTO=FULLSTART

//教學結束
SUB=END
PLAYER=Standing
TRACHER=Great
MSGSLOW=Congratulations, you finish!
CONFORM

";
    }
}
