/*
 * Toggle key of a keypad lock. Each Press flips isPress, plays the click sound, and shows the
 * pressed or normal sprite. PasswordMgr reads num and IsPress to check the code.
 */
using UnityEngine;

public class Password : MonoBehaviour
{
    private SpriteRenderer spriteRenderer;
    public char num;

    public Sprite originSprite;
    public Sprite pressSprite;

    private bool isPress;

    public bool IsPress => isPress;

    private void Awake()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
    }

    public void Press()
    {
        isPress = !isPress;
        if (isPress)
        {
            Singleton<AudioMgr>.Instance.PlayAudio(AudioName.Effect, AudioKey.NumLockBtnClick);
            spriteRenderer.sprite = pressSprite;
        }
        else
        {
            Singleton<AudioMgr>.Instance.PlayAudio(AudioName.Effect, AudioKey.NumLockBtnClick);
            spriteRenderer.sprite = originSprite;
        }
    }
}
