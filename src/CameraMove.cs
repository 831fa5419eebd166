using UnityEngine;

/// <summary>
/// Follows the player within the box spanned by the current map's limit points. The box is saved
/// so a loaded game keeps it.
/// </summary>
public class CameraMove : Singleton<CameraMove>, ISaveAndLoad
{
    private bool limited;
    private Vector3 minPoint;
    private Vector3 maxPoint;
    // 같은 카메라의 연출 (없으면 null)
    private CameraLerpMove movie;

    private void Awake()
    {
        movie = GetComponent<CameraLerpMove>();
        Singleton<SaveMgr>.Instance.Save += Save;
        Singleton<SaveMgr>.Instance.Load += Load;
    }

    // 맵의 카메라 영역 설정
    public void SetLimitPoints(Transform[] points)
    {
        limited = true;
        minPoint = points[0].position;
        maxPoint = points[0].position;
        foreach (var point in points)
        {
            minPoint.x = Mathf.Min(minPoint.x, point.position.x);
            minPoint.y = Mathf.Min(minPoint.y, point.position.y);
            maxPoint.x = Mathf.Max(maxPoint.x, point.position.x);
            maxPoint.y = Mathf.Max(maxPoint.y, point.position.y);
        }
    }

    private void LateUpdate()
    {
        // 카메라 연출(CameraLerpMove.Movie) 중에는 비켜 있다가 끝나면 다시 따라감
        if (movie != null && movie.IsPlaying)
        {
            return;
        }
        Vector3 position = Singleton<Player>.Instance.transform.position;
        if (limited)
        {
            position.x = Mathf.Clamp(position.x, minPoint.x, maxPoint.x);
            position.y = Mathf.Clamp(position.y, minPoint.y, maxPoint.y);
        }
        position.z = transform.position.z;
        transform.position = position;
    }

    public void Save()
    {
        PlayerPrefsExtension.SetBool("CameraLimited", limited);
        PlayerPrefsExtension.SetVector3("CameraLimitMin", minPoint);
        PlayerPrefsExtension.SetVector3("CameraLimitMax", maxPoint);
    }

    public void Load()
    {
        limited = PlayerPrefsExtension.GetBool("CameraLimited");
        minPoint = PlayerPrefsExtension.GetVector3("CameraLimitMin");
        maxPoint = PlayerPrefsExtension.GetVector3("CameraLimitMax");
    }
}
