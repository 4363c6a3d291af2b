using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine;

/// <summary>
/// Tracks which power-ups are held. Each item is held at most once.
/// </summary>
public class MagicItemManager : Singleton<MagicItemManager>
{
    readonly Dictionary<eMagicItem, int> _dictPrice;
    readonly ReactiveCollection<eMagicItem> _hasItems;

    public MagicItemManager()
    {
        _dictPrice = new Dictionary<eMagicItem, int>()
        {
            {eMagicItem.extracard, 3000},
            {eMagicItem.jokercard, 3600},
            {eMagicItem.multiplier, 4800},
        };

        _hasItems = new ReactiveCollection<eMagicItem>();
    }

    /// <summary>
    /// Emits the current state on subscribe and after each count change. BatchFrame collapses
    /// several changes in one frame into one emission, delivered later rather than at once.
    /// </summary>
    public IReadOnlyReactiveProperty<bool> ObsHasItem(eMagicItem item)
    {
        return _hasItems.ObserveCountChanged(true)
                        .BatchFrame()
                        .Select(_ => HasItem(item))
                        .ToReadOnlyReactiveProperty();
    }

    public bool HasItem(eMagicItem item)
    {
        return _hasItems.Contains(item);
    }

    public int GetPrice(eMagicItem item)
    {
        // Throws KeyNotFoundException for an item with no price entry.
        return _dictPrice[item];
    }

    void AddItem(eMagicItem item)
    {
        if (!_hasItems.Contains(item))
        {
            _hasItems.Add(item);
        }
    }

    /// <summary>
    /// An item already held returns true with no charge. ad_only and ads (a watched ad) grant it with
    /// no coin check. Otherwise the price is taken through UseCoin, and false means nothing was added.
    /// </summary>
    public bool TryAddItem(eMagicItem item, eMagicItemBuy buyType)
    {
        if (HasItem(item))
        {
            return true;
        }
        
        //if ad
        if (buyType == eMagicItemBuy.ad_only || buyType == eMagicItemBuy.ads)
        {
            AddItem(item);
            return true;
        }

        //coin

        var price = GetPrice(item);
        if (CommonUtil.UseCoin(price))
        {
            AddItem(item);
            return true;
        }

        return false;
    }

    public void Clear()
    {
        _hasItems.Clear();
    }
}
