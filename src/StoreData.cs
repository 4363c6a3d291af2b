/*
 * Holds the fixed catalogue of in-app products. Each entry pairs a Unity IAP product type and an
 * internal id, taken from an eStoreType name, with per-store product identifiers. Lookup is a
 * linear search of the static Datas list by that id, given as a string or as the enum. StoreType
 * maps the id back to the enum.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;

public class StoreData
{
    /// <summary>
    /// Five consumable jewel packs and one non-consumable no_ads entry. Ids come from eStoreType
    /// names so that StoreType can resolve them.
    /// </summary>
    public static readonly List<StoreData> Datas = new List<StoreData>()
    {
        new StoreData(ProductType.Consumable, eStoreType.jewel_50.ToString(), "solitaire_jewel_50", "solitaire_jewel_50", "solitaire_jewel_50", "solitaire_jewel_50_mac", "solitaire_jewel_50"),
        new StoreData(ProductType.Consumable, eStoreType.jewel_110.ToString(), "solitaire_jewel_110", "solitaire_jewel_110", "solitaire_jewel_110", "solitaire_jewel_110_mac", "solitaire_jewel_110"),
        new StoreData(ProductType.Consumable, eStoreType.jewel_235.ToString(), "solitaire_jewel_235", "solitaire_jewel_235", "solitaire_jewel_235", "solitaire_jewel_235_mac", "solitaire_jewel_235"),
        new StoreData(ProductType.Consumable, eStoreType.jewel_625.ToString(), "solitaire_jewel_625", "solitaire_jewel_625", "solitaire_jewel_625", "solitaire_jewel_625_mac", "solitaire_jewel_625"),
        new StoreData(ProductType.Consumable, eStoreType.jewel_1450.ToString(), "solitaire_jewel_1450", "solitaire_jewel_1450", "solitaire_jewel_1450", "solitaire_jewel_1450_mac", "solitaire_jewel_1450"),

        new StoreData(ProductType.NonConsumable, eStoreType.no_ads.ToString(), "solitaire_no_ads", "solitaire_no_ads", "solitaire_no_ads", "solitaire_no_ads_mac", "solitaire_no_ads"),
    };

    //--------------------------------------------------------------------------
    public readonly ProductType type;
    
    /// <summary>
    /// The eStoreType name, used as the key by both GetById overloads.
    /// </summary>
    public readonly string id;

    /// <summary>
    /// Per-store product identifiers; in these entries they differ only in the mac suffix.
    /// </summary>
    public readonly string google;
    public readonly string apple;
    public readonly string amazon;
    public readonly string mac;
    public readonly string facebook;

    public StoreData(ProductType type, string id, string google, string apple, string amazon, string mac, string facebook)
    {
        this.type = type;
        this.id = id;
        this.google = google;
        this.apple = apple;
        this.amazon = amazon;
        this.mac = mac;
        this.facebook = facebook;
    }

    public eStoreType StoreType => StringIdToEnum(id);

    public static StoreData GetById(string id)
    {
        // Returns null when no entry matches and the first match if ids repeat. A null argument
        // never equals a stored id, so it also returns null.
        return Datas.FirstOrDefault(value => value.id.Equals(id));
    }

    public static StoreData GetById(eStoreType id)
    {
        var strId = id.ToString();
        
        // Compares by the enum's name, so it finds the same entry as the string overload.
        return Datas.FirstOrDefault(value => value.id.Equals(strId));
    }
 
    static eStoreType StringIdToEnum(string id)
    {
        // Scans every enum value by its name with a case-sensitive match. This runs again on each
        // StoreType read.
        foreach (var value in Enum.GetValues(typeof(eStoreType)))
        {
            if (value.ToString().Equals(id))
            {
                return (eStoreType)value;
            }
        }
        
        // Fallback for ids that name no enum member.
        return eStoreType.invalid;
    }
}
