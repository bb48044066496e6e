/*
 * Makes a character model idle by alternating between a looping "Back" clip and a "Special" clip.
 * Init runs lazily from the first Update and copies any missing clip from the first clothing
 * item's prefab for SexType. Update then cross-fades to the next clip whenever NextTime passes.
 */
using UnityEngine;


public class PlayerAnimation : MonoBehaviour
{
    float NextTime = 0;
    string[] AnimNames;
    public int SexType = 0;
    public int ID = 0;
    int AnimIndex = 0;
    public void Init()
    {
        ItemData cloth = ShopProcess.GetItem(ItemDataType.Clothing, 0);
        GameObject ClothPrefab = (GameObject)Resources.Load("Prefab/" + cloth.GetPrefabName(SexType));
        string sAnimNames = "Back,Special";
        AnimNames = sAnimNames.Split(",".ToCharArray());
        for (int i = 0; i < AnimNames.Length; i++)
        {
            string AniName = AnimNames[i];
            AnimationState playanim = gameObject.animation[AniName];
            if (playanim == null)
            {
                AnimationState anim = ClothPrefab.animation[AniName];
                if (AniName == "Special" && ID > 0)
                {
                    // With ID 1 this looks up "Special_01".
                    anim = ClothPrefab.animation[AniName + "_0" + ID];
                }
                gameObject.animation.AddClip(anim.clip, AniName);
                playanim = gameObject.animation[AniName];
            }
            playanim.wrapMode = WrapMode.Loop;
        }
        // A random 0–2 s first delay staggers the switches between models.
        NextTime = Time.time + Random.value * 2;

        gameObject.animation.CrossFade("Back", 0.3f);

    }
    void Awake()
    {
    }
    void Update()
    {
        if (AnimNames == null)
        {
            Init();
        }
        if (Time.time > NextTime)
        {
            AnimIndex++;
            // AnimIndex starts at 0 while Init already shows "Back", so the first switch goes to
            // "Special"; "Back" then lasts 1–4 s and "Special" lasts one clip length.
            if (AnimIndex >= AnimNames.Length)
            {
                AnimIndex = 0;
            }
            string animName = AnimNames[AnimIndex];
            if (animName == "Back")
            {
                NextTime = Time.time + Random.value * 3 + 1;
            }
            else
            {
                AnimationState anim = gameObject.animation[animName];
                NextTime = Time.time + anim.length;
            }
            gameObject.animation.CrossFade(animName, 0.3f);
        }
    }
}
