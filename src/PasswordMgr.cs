/*
 * Handles clicks in a locker close-up with a 2D raycast under the mouse. The lock shows its click
 * state, the key is hidden and handed over through CloseUpSceneMgr, and number buttons toggle.
 * After each toggle, the pressed buttons are checked against the password characters. Start
 * restores the open locker and the taken key from flags.
 */
using System.Linq;
using UnityEngine;

public class PasswordMgr : MonoBehaviour
{
    public Camera cam;
    public Animator lockerAnimator;
    public Password[] passwords;

    public string password;
    private char[] numbers;

    public GameObject key;

    private void Awake()
    {
        // Each password character is one digit that must be pressed.
        numbers = password.ToCharArray();
    }

    private void Start()
    {
        if (Singleton<CloseUpSceneMgr>.Instance.lockerIsUnLock == true)
        {
            lockerAnimator.SetTrigger("Open");
            Singleton<AudioMgr>.Instance.PlayAudio(AudioName.Object, AudioKey.LockerOpen);
        }
        if (Singleton<CloseUpSceneMgr>.Instance.lockerIsGet == true)
        {
            key.transform.GetComponent<SpriteRenderer>().enabled = false;
            key.transform.GetComponent<BoxCollider2D>().enabled = false;
        }
    }

    private void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            Vector2 mousePos = cam.ScreenToWorldPoint(Input.mousePosition);
            //cam으로부터 마우스포지션으로 직선을 쏴 충돌체가 있는지 확인
            Ray2D ray = new Ray2D(mousePos, Vector2.zero);
            RaycastHit2D hit = Physics2D.Raycast(ray.origin, ray.direction);

            if (hit.collider == null)
            {
                return;
            }

            if (hit.transform.name == "Lock")
            {
                lockerAnimator.SetBool("LockClick", true);
            }

            if (hit.transform.name == "Key")
            {
                hit.transform.GetComponent<SpriteRenderer>().enabled = false;
                hit.transform.GetComponent<BoxCollider2D>().enabled = false;
                Singleton<CloseUpSceneMgr>.Instance.LockerAddItem();
                Singleton<CloseUpSceneMgr>.Instance.lockerIsGet = true;
            }

            if (hit.transform.tag == "Number")
            {
                Password pressedButton = hit.transform.GetComponent<Password>();

                pressedButton.Press();

                int pressedCount = 0;
                foreach (var button in passwords)
                {
                    if (button.IsPress == true)
                    {
                        // Any pressed button whose digit is not in the password ends the check
                        // without opening.
                        if(numbers.Contains(button.num) == false)
                        {
                            return;
                        }
                        pressedCount++;
                    }
                }
                // Opens when the number of pressed matching buttons equals the password length, in
                // any order. For example, password "274" opens once buttons 2, 7 and 4 are
                // pressed; a repeated digit needs that many buttons with it.
                if(pressedCount == numbers.Count())
                {
                    Singleton<CloseUpSceneMgr>.Instance.lockerIsUnLock = true;
                    lockerAnimator.SetBool("LockClick", false);
                    Singleton<AudioMgr>.Instance.PlayAudio(AudioName.Object, AudioKey.LockerOpen);
                }
            }

            return;
        }
    }
}
