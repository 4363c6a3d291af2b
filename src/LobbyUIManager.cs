/*
 * Drives DoozyUI navigation for the MainMenu lobby through the plain Singleton base. RuntimeInit
 * creates the instance at load. Init then subscribes to the not-enough-coin and not-enough-jewel
 * messages, and each one opens the matching shop popup. Popup and Hide send show or hide pointers
 * for one element, and Back fires the UI back-button event.
 */
using UniRx;
using UnityEngine;

public class LobbyUIManager : Singleton<LobbyUIManager>
{
    /// <summary>
    /// Unity calls this once after the first scene loads, with no scene object needed.
    /// </summary>
    [RuntimeInitializeOnLoadMethod]
    private static void RuntimeInit()
    {
        Singleton<LobbyUIManager>.Instance.Init();
    }

    private void Init()
    {
        MessageBroker.Default
            .Receive<UIMsg.NotEnoughCoin>()
            .Subscribe(_ =>
            {
                Popup(eLobbyUI.CoinShop);
            });

        MessageBroker.Default
            .Receive<UIMsg.NotEnoughJewl>()
            .Subscribe(_ =>
            {
                Popup(eLobbyUI.JewelShop);
            });
    }

    public void Popup(eLobbyUI ui, bool addToNavigationHistory = true)
    {
        var data = new DoozyUI.NavigationPointerData() { addToNavigationHistory = addToNavigationHistory };
        // The element name comes from ui.ToString(), so the enum names must match the element
        // names under MainMenu.
        data.show.Add(new DoozyUI.NavigationPointer("MainMenu", ui.ToString()));
        DoozyUI.UINavigation.UpdateTheNavigationHistory(data, false);
    }

    public void Hide(eLobbyUI ui)
    {
        DoozyUI.UINavigation.UpdateTheNavigationHistory(new DoozyUI.NavigationPointerData(){hide = { new DoozyUI.NavigationPointer("MainMenu", ui.ToString()) }});
    }

    public void Back()
    {
        DoozyUI.UIManager.BackButtonEvent();
    }
}
