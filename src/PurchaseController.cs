/*
 * Keeps the extra-life count in PlayerPrefs, read and written on every access, and adds ten to it
 * only when a revive pack purchase reports payment.
 */
using System;
using UnityEngine;

public class PurchaseController : MonoBehaviour
{
    public int extraLifeCount
    {
        get { return PersistenceHelper.GetInt(PersistenceKey.ExtraLifeCount); }
        private set { PersistenceHelper.SetInt(PersistenceKey.ExtraLifeCount, value); }
    }

    public void PurchaseRevivePack10(Action onPurchased)
    {
        VoodooSauce.Purchase("revive_pack_10", paid =>
        {
            if (!paid)
            {
                return;
            }

            extraLifeCount += 10;

            onPurchased();
        });
    }
}
