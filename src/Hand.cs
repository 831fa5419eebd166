/*
 * Puzzle close-up where typing the hint word makes the hand give a spray. Every frame the field
 * text is normalized and compared with hintString. The first match sets handIsSolved, which Start
 * uses to replay the give animation on later loads.
 */
using UnityEngine;
using UnityEngine.UI;

public class Hand : MonoBehaviour
{
    public Camera cam;

    public Animator handAnimator;

    public InputField inputField;

    public string hintString;
    private string inputString;

    private void Start()
    {
        // 이미 풀었으면 스프레이를 준 상태로
        if (Singleton<CloseUpSceneMgr>.Instance.handIsSolved)
        {
            handAnimator.SetTrigger("GiveSpray");
        }
    }

    private void Update()
    {
        Solve();
        if (Input.GetMouseButtonDown(0))
        {
            GameObject rayObj = RayHelper.StartRay(cam);
            if(rayObj != null)
            {
                if(rayObj.transform.name == "Spray")
                {
                    // Clicking the spray only hides it; no item is added to the bag here.
                    rayObj.SetActive(false);
                }
            }
        }
    }

    private void Solve()
    {
        inputString = inputField.text;
        inputString = inputString.Trim();
        inputString = inputString.ToUpper();

        // Writing the normalized text back makes the field show upper case, so " abc " becomes
        // "ABC". hintString must be upper-case with no outer spaces to ever match.
        inputField.text = inputString;

        if(Singleton<CloseUpSceneMgr>.Instance.handIsSolved == false && string.Equals(inputString, hintString))
        {
            Singleton<CloseUpSceneMgr>.Instance.handIsSolved = true;
            handAnimator.SetTrigger("GiveSpray");
        }
    }
}
