/*
 * Each click of the attached button asks the SceneMng singleton to load the game scene. AddTo ties
 * the subscription to this component.
 */
using UniRx;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class ButtonPlay : MonoBehaviour
{
    // Use this for initialization
    void Start ()
    {
        this.GetComponent<Button>().OnClickAsObservable().Subscribe(_ =>
        {
            Singleton<SceneMng>.Instance.LoadGameScene();

        }).AddTo(this);
    }
}
