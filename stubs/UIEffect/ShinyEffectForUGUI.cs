// Stand-in for Coffee.UIExtensions' ShinyEffectForUGUI (the UIEffect package, a shader effect): a Behaviour that is
// switched on and off; it draws nothing.
namespace Coffee.UIExtensions
{
    public class ShinyEffectForUGUI : UnityEngine.MonoBehaviour
    {
    }
}
