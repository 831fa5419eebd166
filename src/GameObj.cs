using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Base for items placed on maps; subscribes to save and load, and subclasses override them.
/// </summary>
public class GameObj : MonoBehaviour,ISaveAndLoad
{
    public MapName mapName;
    public GameObjectName objectName;
    public Sprite objImage;
    public string objName;
    [HideInInspector]public string key;
    public AudioSource audioSource;
    public AudioClip DefaultClip;
    protected bool soundalbe = true;
    public virtual void Awake() {
        Singleton<SaveMgr>.Instance.Save += Save;
        Singleton<SaveMgr>.Instance.Load += Load;
        // Save key joins map, object type and object name, so objects need distinct names to keep
        // separate saves.
        key = mapName.ToString() + objectName.ToString() + transform.name;
        // With no audio source, soundalbe turns false so that subclasses can skip sounds.
        if (audioSource == null) {
            soundalbe = false;
        }
        else {
            audioSource.clip = DefaultClip;
        }
    }

    public virtual void Save() {
    }

    public virtual void Load() {

    }

    public void ChangeDialogueSentences(int num) {
    }

    public virtual void CollisionEnter() {
    }
    public virtual void CollisionExit() {
       
    }
}
