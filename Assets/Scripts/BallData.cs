/*
 * Holds the state of one thrown ball and reacts to its collisions. FindParticle looks up two child
 * emitters by name and switches both off, and SetParticleEnable later toggles either one by
 * number. OnCollisionEnter ignores balls in None, Die or Destory status. Otherwise it plays a miss
 * sound picked from the status and player, and it moves a ball that hits below a fixed height into
 * Ground status.
 */
using UnityEngine;

public class BallData : MonoBehaviour {
    public int PlayerID; //1P 2P
    public bool IsMoneyBall;
    public BallStatus Status;
    public float WaitTime;
    public int GroundCount;
    public bool IsOnCollider;

    public ParticleEmitter Particle1;
    public ParticleEmitter Particle2;

    /// <summary>
    /// Type 1 selects Particle1 and type 2 selects Particle2; any other value, or a missing
    /// emitter, does nothing.
    /// </summary>
    public void SetParticleEnable(int Particle1Type,bool IsEnable)
    {
        if (Particle1Type == 1)
        {
            if (Particle1 != null)
            {
                Particle1.emit = IsEnable;
            }
        }
        else if (Particle1Type == 2)
        {
            if (Particle2 != null)
            {
                Particle2.emit = IsEnable;
            }
        }
    }

    public void FindParticle()
    {
        Particle1 = GetParticle("Particle1");
        Particle2 = GetParticle("Particle2");
        SetParticleEnable(1,false);
        SetParticleEnable(2, false);
    }

    ParticleEmitter GetParticle(string ParticleName)
    {
        Transform Part = this.gameObject.transform.Find(ParticleName);
        if (Part == null)
        {
            return null;
        }
        return Part.gameObject.GetComponent<ParticleEmitter>();
    }

    static float GroundHigh = 0.5f;
    void OnCollisionEnter(Collision collision)
    {
        if (Status == BallStatus.None)
        {
            return;
        }
        if (Status == BallStatus.Die)
        {
            return;
        }
        if (Status == BallStatus.Destory)
        {
            return;
        }
        IsOnCollider = true;

        SoundType Snd = SoundType.BallSound1;
        if (PlayerID == 2)
        {
            Snd = SoundType.BallSound2;
        }
        if (Status == BallStatus.Throw)
        {
            SoundProcess.SoundPlay(Snd, "voc_miss_big");
        }
        else if (Status == BallStatus.ThrowUp)
        {
            SoundProcess.SoundPlay(Snd, "voc_miss_big");
        }
        else if (Status == BallStatus.ThrowDown)
        {
            SoundProcess.SoundPlay(Snd, "voc_miss_small");
        }
        else if (Status == BallStatus.Ground && GroundCount <= 3)
        {
            SoundProcess.SoundPlay(Snd, "voc_miss_small");
        }

        // The first contact below GroundHigh (0.5) switches the ball to Ground and raises its drag
        // so it slows down; later contacts skip this because the status is already Ground.
        if(this.gameObject.transform.position.y < GroundHigh && Status!=BallStatus.Ground)
        {
            Status = BallStatus.Ground;
            Rigidbody rigid = this.gameObject.GetComponent<Rigidbody>();
            rigid.drag = 0.5f;
            rigid.angularDrag = 0.5f;

        }
        // This is reached on the same hit that switched to Ground, so that hit counts as 1. The
        // Ground sound above needs GroundCount at most 3 before the increment, so it plays on
        // ground hits 2 to 4 and stops from the fifth.
        if (Status == BallStatus.Ground)
        {
            GroundCount++;
            WaitTime = Time.time + 3.0f;
        }
        // For a ThrowUp ball only this branch sets WaitTime, so it acts as a 5-second cooldown:
        // ThrowUp hits inside that window skip the disappoint sound.
        if(Status==BallStatus.ThrowUp && Time.time > WaitTime)
        {
            //ThrowUp
            if (MainProcess.Players[PlayerID].IsGoalHaveNet == true)
            {
                SoundProcess.SoundPlay(SoundType.Sound2, "voc_disappoint");
            }
            WaitTime = Time.time + 5.0f;
        }
        
    }

}
