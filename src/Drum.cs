/*
 * A drum that, when the object named Player touches it while the bag holds knife and it is not yet
 * cut, swaps knife for getItem, plays sound and animation and opens dialogue. Its cut state is
 * saved and restored through SaveMgr's Save and Load events under the key DrumIsCut.
 */
using UnityEngine;

public class Drum : MonoBehaviour, ISaveAndLoad
{
    public AudioSource drumAudioSource;
    public Dialogue dialogue;
    public GameObj knife;
    public GameObj getItem;
    public Animator drumAnimator;
    public bool isCut;

    private void Awake() {
        Singleton<SaveMgr>.Instance.Save += Save;
        Singleton<SaveMgr>.Instance.Load += Load;
    }
    public void Load() {
        // A restored cut drum uses the CutDefault trigger, not CutDrum, so neither the cutting
        // animation nor the sound replays.
        isCut = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetBool("DrumIsCut");
        if (isCut) {
            drumAnimator.SetTrigger("CutDefault");
        }
    }

    public void Save() {
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetBool("DrumIsCut", isCut);
    }

    private void OnCollisionEnter2D(Collision2D collision) {
        if(collision.transform.name == "Player" && !isCut && Singleton<Player>.Instance.bag.ExistItem(knife)) {
            CutDrum();
        }
    }

    void CutDrum() {
        isCut = true;
        drumAudioSource.Play();
        drumAnimator.SetTrigger("CutDrum");
        Singleton<Player>.Instance.bag.DeleteItem(knife);
        Singleton<Player>.Instance.bag.AddItem(getItem, true);
        Singleton<UIMgr>.Instance.OpenDialogue(dialogue);
    }
}
