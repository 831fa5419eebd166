/*
 * One clickable digit slot of the box puzzle. Each press, once CloseUpSceneMgr.inputBoxPart is
 * set, shows the next value of numArr and reports it to BoxMgr under boxNum. The index wraps back
 * to the first value. For example, with numArr {3,5,7} the presses show 3, 5, 7, 3, and so on.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class BoxButton : MonoBehaviour, IPointerDownHandler
{
    public AudioSource boxButtonClickAudioSource;
    [SerializeField]
    private int[] numArr;
    [SerializeField]
    private int boxNum;
    private int min;
    private int max;
    private int current;
    [SerializeField]
    public Text numText;
    [SerializeField]
    private BoxMgr boxMgr;

    void Awake()
    {
        // max is the last valid index. An empty numArr gives -1, and then the first press would
        // index out of range.
        max = numArr.Length - 1;
    }

    public void OnPointerDown(PointerEventData eventData)
    {   
        if (Singleton<CloseUpSceneMgr>.Instance.inputBoxPart)
        {
            boxButtonClickAudioSource.Play();
            // The value is shown and reported before current advances, so the first press uses
            // numArr[0].
            numText.text = numArr[current].ToString();
            boxMgr.InputNum(boxNum, numArr[current]);
            current++;
            if (current > max)
            {
                current = min;
            }
        }
        
    }
}
