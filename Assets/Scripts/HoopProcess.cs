/*
 * Trigger zone on a hoop that scores basketballs thrown by the player whose id matches ID. A ball
 * counts only when it enters the UP trigger while Throw and then the DOWN trigger while ThrowUp,
 * which rules out balls entering from below. The Destory trigger marks balls that are not in
 * flight for removal; every other contact, including the Board type, a wrong player or a wrong
 * order, plays the miss effect and sound.
 */
using UnityEngine;

public class HoopProcess : MonoBehaviour {
    public GameObject BasketballBox;
    public int ID = 0;
    
    public enum HoopTriggerType
    {
        None,
        UP,
        DOWN,
        Board,
        Destory
    }
    public HoopTriggerType TriggerType = HoopTriggerType.UP;
    void OnTriggerEnter(Collider other) 
    {
        if (other.gameObject.name != "Basketball")       
        {
            return;
        }
        
        BallData bData = other.gameObject.GetComponent<BallData>();
		SoundType goalSound = SoundType.GoalSound1;
		// Hoop 2 uses its own goal channel; any other ID uses the first.
		if(ID == 2){
			goalSound = SoundType.GoalSound2;
		}
		
        if (TriggerType == HoopTriggerType.UP && bData.Status == BallStatus.Throw && bData.PlayerID == ID)
        {
            
            bData.Status = BallStatus.ThrowUp;
            // WaitTime is set 0.3 s ahead when the ball passes the upper ring.
            bData.WaitTime = Time.time + 0.3f;
            if (BasketballBox != null)
            {
                BasketballBox.animation.Play("eff_basket_2");
            }
			SoundProcess.SoundPlay (goalSound,"voc_hit_miss");
        }
        else if (TriggerType == HoopTriggerType.DOWN && bData.Status == BallStatus.ThrowUp && bData.PlayerID == ID)
        {
            MainProcess.Players[ID].GetScore(bData);
			
			SoundProcess.SoundPlayWait (SoundType.PlayerSound2,0.5f,"voc_throw_in"+MainProcess.Players[ID].ScoreSoundIndex);
			
            bData.Status = BallStatus.ThrowDown;
			SoundProcess.SoundPlay (goalSound,"voc_normal");
            if (BasketballBox != null)
            {
                BasketballBox.animation.Play("eff_basket_1");
            }
        }
		else if (TriggerType == HoopTriggerType.Destory && bData.Status != BallStatus.Throw)
        {
	        bData.Status = BallStatus.Destory;
        }
        else
        {
            if (BasketballBox != null)
            {
                BasketballBox.animation.Play("eff_basket_2");
            }
			SoundProcess.SoundPlay (goalSound,"voc_hit_miss");
        }
    }
}
