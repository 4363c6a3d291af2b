/*
 * During Awake, turns on every inactive direct child whose name starts with "UIE -". Children
 * deeper down and children with other names are left as they are.
 */
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class MasterCanvas : MonoBehaviour
{
    private void Awake()
    {
        var cnt = transform.childCount;
        for (int i = 0; i < cnt; ++i)
        {
            var child = transform.GetChild(i);
            if (child.gameObject.activeSelf == false &&
                child.gameObject.name.StartsWith("UIE -"))
            {
                child.gameObject.SetActive(true);
            }
        }
    }
}
