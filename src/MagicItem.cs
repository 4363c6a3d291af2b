/*
 * Shows one magic item slot in the shop. It watches MagicItemManager's owned state for this type.
 * When the item is owned it shows the bought marker, and otherwise it shows the add marker. A
 * click on the buy button while the item is not owned opens the purchase popup for this item type.
 */
using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class MagicItem : MonoBehaviour
{
    [SerializeField]
    private eMagicItem type;

    [SerializeField]
    private Button btnBuy;
    
    [SerializeField]
    private GameObject goBought;
    [SerializeField]
    private GameObject goAdd;

    // Use this for initialization
    void Start ()
	{
	    // The same observable drives the markers, and its Value is read later to filter clicks.
	    var bought = Singleton<MagicItemManager>.Instance.ObsHasItem(type);

	    bought
	        .Subscribe(use =>
	        {
	            if (goBought != null)
	                goBought.SetActive(use);

	            if (goAdd != null)
	                goAdd.SetActive(!use);
	        })
	        .AddTo(this);
	    
	    if (btnBuy != null)
	    {
	        btnBuy.OnClickAsObservable()
	            .Where(_ => bought.Value == false)
	            .Subscribe(_ =>
	            {
	                this.OnClickBuy();

	            }).AddTo(this);
	    }

	}

    private void OnClickBuy()
    {
        // Starts as the extra card popup, so any type not listed in the switch opens that popup.
        var ui = eLobbyUI.MagicItemExtracard;

        switch (this.type)
        {
            case eMagicItem.extracard:
                ui = eLobbyUI.MagicItemExtracard;
                break;
            
            case eMagicItem.jokercard:
                ui = eLobbyUI.MagicItemJokercard;
                break;
            
            case eMagicItem.multiplier:
                ui = eLobbyUI.MagicItemMultiplier;
                break;
        }
        
        Singleton<LobbyUIManager>.Instance.Popup(ui);
    }
}
