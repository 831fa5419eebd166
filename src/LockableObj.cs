/*
 * An interactable object that stays locked until the player's bag holds every item in
 * requiredKeys, and unlocking consumes those items. The lock state is saved under key plus IsLock.
 * CollisionEnter tries to unlock on contact and, when soundable, plays the lock, unlock or default
 * clip.
 */
using System.Collections.Generic;
using UnityEngine;

public class LockableObj : InteractabeObj
{    
    public bool isLock = true;
    public AudioClip LockClip;
    public AudioClip LockOpenClip;

    public List<GameObj> requiredKeys;
    public Dialogue unlockDialogue;

    public override void Save()
    {
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetBool(key + "IsLock",isLock);
    }

    public override void Load()
    {
        if(CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.HasKey(key + "IsLock"))
        {
            isLock = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetBool(key + "IsLock");
        }
        
    }
       

    // 플레이어가 필요한 열쇠를 모두 가지고 있는지 여부
    public bool IsUnlock(List<GameObj> playerBelongings)
    {
        // An empty requiredKeys list passes at once, unlocks the object and deletes nothing.
        foreach (var key in requiredKeys)
        {           
            if (playerBelongings.Contains(key) == false)
            {                
                // The first missing key relocks the object and shows unlockDialogue; the remaining
                // keys are not checked.
                isLock = true;
                UIMgr.Instance.OpenDialogue(unlockDialogue);
                return false;
            }
        }

        // Keys are removed from the bag only after all of them have been found, so a failed
        // attempt keeps every key.
        DeleteItem();
        isLock = false;
        return true;
    }

    public void DeleteItem()
    {
        foreach (var key in requiredKeys)
        {
            Player.Instance.bag.DeleteItem(key);
        }
    }

    public override void CollisionEnter()
    {        
        if (isLock == true)
        {
            if(IsUnlock(Player.Instance.bag.Belongings))
            {
                if(soundable)
                {
                    ChangeAudioPlay(LockOpenClip);                    
                }                
            }
            else
            {
                if (soundable)
                {
                    ChangeAudioPlay(LockClip);
                }
            }
        }
        else
        {            
            if (soundable)
            {
                ChangeAudioPlay(DefaultClip);
            }
        }
    }

    private void ChangeAudioPlay(AudioClip audioClip)
    {
        audioSource.clip = audioClip;
        audioSource.Play();
    }
}
