using UnityEngine;

// WebGL 등 특정 플랫폼만 타겟 활성화시키기
public class ShowPlatformTarget : MonoBehaviour
{
    [SerializeField]
    private RuntimePlatform platform; // 플랫폼

    [SerializeField]
    private GameObject goTarget; // 활성화할 타겟

    /// <summary>
    /// The target is switched on only on the configured platform and switched off everywhere else,
    /// so its scene state does not matter.
    /// </summary>
    private void Awake()
    {
        // 타겟 플랫폼이면 타겟 활성화.
        // 아니면 활성화 해제

        if (Application.platform == this.platform && this.goTarget != null)
        {
            if (this.goTarget == null)
                return;

            this.goTarget.SetActive(true);
        }
        else
        {
            if (this.goTarget == null)
                return;

            this.goTarget.SetActive(false);
        }
    }
}
