/*
 * Spawns a copy of a UI object and animates it with DOTween as purchase feedback: Effect flies the
 * copy to dest, then grows and fades it, while EffectSelf grows and fades it in place after a 0.5
 * s delay. In both, the scale tween's completion destroys the copy, leaving src untouched.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public static class BuyEffect
{
    public static void Effect( Transform src, Transform dest, Transform parent = null)
    {
        if (src == null || dest == null)
            return;

        // With no parent, the copy becomes a child of src, so zeroing localPosition starts it on
        // the source.
        if (parent == null)
            parent = src;

        Transform trans = GameObject.Instantiate( src, parent);
        // Activated so an inactive template still gives a visible copy.
        trans.gameObject.SetActive(true);
        trans.localPosition = Vector3.zero;
        trans.localScale = Vector3.one;

        trans.transform.DOMove(dest.transform.position, 0.3f)
            .SetEase(Ease.InOutSine)
            .OnComplete( () => 
            {
                var scaleTime = 0.3f;

                // Growth and fade start together only after the 0.3 s move ends.
                trans.DOScale(1.5f, scaleTime)
                    .SetEase(Ease.OutBack)
                    .OnComplete(() =>
                    {
                        GameObject.Destroy(trans.gameObject);
                    });
                var img = trans.GetComponent<Image>();
                if (img != null)
                {
                    img.DOFade(0, scaleTime);
                }
            });

    }

    public static void EffectSelf(Transform src)
    {
        if (src == null)
            return;

        Transform trans = GameObject.Instantiate(src, src);
        trans.gameObject.SetActive(true);
        trans.localPosition = Vector3.zero;
        trans.localScale = Vector3.one;

        var scaleTime = 0.75f;
        trans.DOScale(1.5f, scaleTime)
            .SetDelay(0.5f)
            .SetEase(Ease.OutBack)
            .OnComplete(() =>
            {
                GameObject.Destroy(trans.gameObject);
            });
        var img = trans.GetComponent<Image>();
        if (img != null)
        {
            // Uses the same 0.5 s delay as the scale, so fade and growth stay in step.
            img.DOFade(0, scaleTime).SetDelay(0.5f);
        }

    }
}
