using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

/// <summary>
/// Door between maps. When locked, touching its trigger opens a close-up scene additively; when
/// unlocked, colliding with it moves the player to the destination in mapInfo.
/// </summary>
public class DoorCloseUp : MonoBehaviour
{
    public GameObject saveButton;
    public AudioSource doorEnterAudioSource;

    public string additiveSceneName;

    public bool islock;

    private CameraMove cameraMove;
    private Transform player;

    // 이동될 위치와 해금 장소 카메라 영역을 가지고 있는 자료형
    public MapInfo mapInfo;

    public void Awake()
    {
        player = Singleton<Player>.Instance.transform;
        cameraMove = Singleton<CameraMove>.Instance;
    }

    // [구현부]{
    // 트리거 충돌(주로 맵 이동)
    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Time stays frozen after this, so the loaded close-up scene must restore timeScale
        // itself.
        if (islock == true)
        {
            saveButton.SetActive(false);
            // 시간 정지
            Time.timeScale = 0;

            // 돌아갈 씬 이름과 씬모드 전달
            SceneManager.LoadScene(additiveSceneName, LoadSceneMode.Additive);
        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        // A locked door still has a solid collider, so this check keeps a collision from moving
        // the player through it.
        if (islock == false)
        {
            StartCoroutine(Enter());
        }
    }

    public IEnumerator Enter()
    {
        doorEnterAudioSource.Play();

        Singleton<UIMgr>.Instance.TopPanelFadeInOut();

        // 시간 정지
        Time.timeScale = 0;

        // Realtime wait, because scaled waits would never finish while timeScale is zero.
        yield return new WaitForSecondsRealtime(0.5f);

        Time.timeScale = 1;

        // 이동하는 씬의 카메라 영역 전달
        cameraMove.SetLimitPoints(mapInfo.limitPoints);

        player.transform.position = mapInfo.playerPoint.position;
    }
    // [구현부]}
}
