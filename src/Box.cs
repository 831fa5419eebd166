/*
 * Turns a box into its broken sprite and disables its collider when a Ghost-tagged collider enters
 * its trigger. It saves and restores that state through SaveMgr's Save and Load events.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class Box : MonoBehaviour, ISaveAndLoad {

    public AudioSource boxAudioSource;

    private string key;
    private SpriteRenderer boxSpriteRenderer;
    private bool isDestroy = false;

    public Sprite destroyImage;
    public Sprite originImage;

    private void Awake()
    {
        SaveMgr.Instance.Save += Save;
        SaveMgr.Instance.Load += Load;

        // The save key is the GameObject name, so boxes with the same name share one saved entry.
        key = transform.name;
        boxSpriteRenderer = GetComponent<SpriteRenderer>();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Ghost")
        {
            boxAudioSource.Play();
            GetComponent<BoxCollider2D>().enabled = false;
            isDestroy = true;
            boxSpriteRenderer.sprite = destroyImage;
        }
    }

    public void Save()
    {
        // 박스를 부쉈는지 안 부쉈는지 저장
        ObscuredPrefs.SetBool(key + "IsDestroy", isDestroy);
    }

    public void Load()
    {
        isDestroy = ObscuredPrefs.GetBool(key + "IsDestroy");

        // Both branches set the sprite and the collider, so loading a save where the box was
        // intact also restores an unbroken box.
        if (isDestroy)
        {
            boxSpriteRenderer.sprite = destroyImage;
            GetComponent<BoxCollider2D>().enabled = false;
        }
        else
        {
            boxSpriteRenderer.sprite = originImage;
            GetComponent<BoxCollider2D>().enabled = true;
        }
    }

}
