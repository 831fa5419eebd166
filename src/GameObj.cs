using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Base for items placed on maps; subscribes to save and load, and subclasses override them.
/// </summary>
public class GameObj : MonoBehaviour,ISaveAndLoad
{
    // 깨어난 GameObj를 key로 찾기 위한 목록 (가방 불러오기에 사용)
    public static readonly Dictionary<string, GameObj> keyObjects = new Dictionary<string, GameObj>();

    public MapName mapName;
    public GameObjectName objectName;
    public Sprite objImage;
    public string objName;
    [HideInInspector]public string key;
    public AudioSource audioSource;
    public AudioClip DefaultClip;
    // ChangeDialogueSentences(num)가 보여줄 대사
    public Dialogue[] dialogues;
    protected bool soundable = true;
    public virtual void Awake() {
        Singleton<SaveMgr>.Instance.Save += Save;
        Singleton<SaveMgr>.Instance.Load += Load;
        // Save key joins map, object type and object name, so objects need distinct names to keep
        // separate saves.
        key = mapName.ToString() + objectName.ToString() + transform.name;
        keyObjects[key] = this;
        // With no audio source, soundable turns false so that subclasses can skip sounds.
        if (audioSource == null) {
            soundable = false;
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
        // An object without line num shows nothing.
        if (dialogues == null || num >= dialogues.Length) {
            return;
        }
        UIMgr.Instance.OpenDialogue(dialogues[num]);
    }

    public virtual void CollisionEnter() {
    }
    public virtual void CollisionExit() {
       
    }
}
