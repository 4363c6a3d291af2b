/*
 * Shares the loading indicator's state through UniRx's MessageBroker. Inc publishes true, Dec
 * publishes false, and every Indicator with a target sets that target's active state from each
 * message.
 */
using UniRx;
using UnityEngine;

public class Indicator : MonoBehaviour
{
    [SerializeField]
    private GameObject _goTarget;
    
    public class Msg
    {
        public bool inc; 
    }

    public static void Inc()
    {
        MessageBroker.Default.Publish(new Msg(){inc = true});
    }

    public static void Dec()
    {
        MessageBroker.Default.Publish(new Msg(){inc = false});
    }

    private void Start()
    {
        if (_goTarget != null)
        {
            // Messages are not counted: Inc, Inc, Dec leaves the target hidden.
            MessageBroker.Default
                .Receive<Msg>()
                .Select(msg => msg.inc)
                .Subscribe(_goTarget.SetActive)
                .AddTo(this);
        }
    }
}
