/*
 * A pickup that hands its item to the player's bag on first contact and remembers this in obscured
 * prefs under keys built from key. Save and Load persist whether the item was taken, whether its
 * sprite was swapped and whether it should stay hidden. CollisionEnter changes those flags, and
 * Save later writes them.
 */
using UnityEngine;

public class GettableObj : GameObj
{
    
    public GameObj gettableGameObj;       
    public bool disappear;
    private bool isGet;

    // 아이템만 교체가능
    public bool changeImage;
    /// <summary>
    /// Set once the sprite swap has happened, so that Load can reapply it.
    /// </summary>
    private bool change;

    // For change image
    public SpriteRenderer spriteRenderer;
    public Sprite image;

    public override void Save()
    {
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetBool(key + "Change", change);        
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetBool(key + "IsGet", isGet);
        // Disappear is written as true only for an item that was taken and is set to vanish, so
        // Load hides only those items.
        if(isGet && disappear)
        {
            CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetBool(key + "Disappear", true);
        }
        else
        {
            CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetBool(key + "Disappear", false);
        }
    }

    public override void Load()
    {
        change = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetBool(key + "Change");
        // 이미지 바뀌는 경우
        if(change && changeImage)
        {
            spriteRenderer.sprite = image;
        }

        isGet = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetBool(key + "IsGet", false);

        if(CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetBool(key + "Disappear", false) == true)
        {
            gameObject.SetActive(false);
        }        
    }

    public override void CollisionEnter()
    { 
        // 처음 획득하는 경우.
        if(isGet == false)
        {            
            // 이미지 변하는 아이템인 경우
            if(changeImage)
            {
                spriteRenderer.sprite = image;                
                change = true;
            }

            isGet = true;
            Singleton<Player>.Instance.bag.AddItem(gettableGameObj, true);
            // A vanishing item is hidden at once and gets neither dialogue nor sound.
            if(disappear)
            { 
                gameObject.SetActive(false);
            }
            else
            {
                ChangeDialogueSentences(0);

                if (soundable)
                {
                    // 사운드 재생
                    audioSource.clip = DefaultClip;
                    audioSource.Play();
                }
            }


        }
        // 획득한 경우
        else if(isGet == true)
        {
            // Index 1 is used for every contact after the first, and the item is not added to the
            // bag again.
            ChangeDialogueSentences(1);

            if (soundable)
            {
                // 사운드 재생
                audioSource.clip = DefaultClip;
                audioSource.Play();
            }


        }
    }
}
