/*
 * Picks the current skin from skins by the saved SkinIndex, using index 0 when none is saved, and
 * hands it to each listener at the moment that listener registers.
 */
using System.Collections.Generic;
using UnityEngine;

public class SkinManager : MonoBehaviour
{
    public Skin[] skins;

    private readonly List<ISkinChangeListener> skinChangeListeners = new List<ISkinChangeListener>();

    public Skin[] AllSkins
    {
        get { return skins; }
    }

    public Skin CurrentSkin
    {
        get { return skins[PersistenceHelper.GetInt(PersistenceKey.SkinIndex)]; }
    }

    public void AddSkinChangeListener(ISkinChangeListener listener)
    {
        skinChangeListeners.Add(listener);

        listener.UpdateSkin(CurrentSkin);
    }
}
