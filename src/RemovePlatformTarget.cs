using UnityEngine;

// 특정 플랫폼에서 타겟 강제 삭제
public class RemovePlatformTarget : MonoBehaviour
{
    [SerializeField]
    private RuntimePlatform platform; // 플랫폼

    [SerializeField]
    private GameObject goTarget; // 삭제할 타겟


    /// <summary>
    /// This runs in Awake so the target is gone before any Start on it. On other platforms nothing
    /// is touched.
    /// </summary>
    private void Awake()
    {

        if (Application.platform != this.platform)
            return;
        if (goTarget != null)
            Destroy(this.goTarget);
    }
}
