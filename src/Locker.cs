/*
 * A lockable container that, once unlocked, plays its own opening sound and animation and can hand
 * one item to the player. Save and Load also persist whether that item is still available.
 */
using UnityEngine;

public class Locker : LockableObj
{
    public bool gettable;
    public AudioSource lockerAudioSource;
    public GameObj gettableItem;
    
    public override void Save()
    {        
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetBool(key + "IsLock", isLock);
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetBool(key + "Gettable", gettable);
    }

    public override void Load()
    {
        // As in the base class, a locker with no save keeps its inspector values.
        base.Load();
        gettable = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetBool(key + "Gettable", gettable);
    }

    public override void CollisionEnter()
    {
        // The base call may unlock the locker on this same contact, so isLock is read afterwards.
        base.CollisionEnter();
        if(isLock == false)
        {
            lockerAudioSource.Play();

            Animator lockerAnimator = GetComponent<Animator>();
            
            if(lockerAnimator != null)
            {
                lockerAnimator.SetTrigger("LockerOpen");
            }            
        }
        
        if(isLock == false && gettable == true)
        {
            Player.Instance.bag.AddItem(gettableItem, true);
            // Cleared so the item is given only once, and Save stores this state.
            gettable = false;
        }
    }
}
