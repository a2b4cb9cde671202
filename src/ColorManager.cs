/*
 * Holds the palette and picks actor colors: the player's color comes from the current skin of the
 * shared SkinManager, and the enemy's from enemyColor. Awake stores the instance in Instance,
 * which Actor.UpdateColor reads. This Awake must therefore run before any actor resets.
 */
using UnityEngine;

public class ColorManager : MonoBehaviour
{
    public static ColorManager Instance { get; private set; }

    public SkinManager skinManager;

    public Color foregroundColor = Color.white;
    public Color backgroundColor = new Color(0.1f, 0.1f, 0.16f);
    public Color coinColor = new Color(1f, 0.8f, 0.2f);
    public Color alternateCoinColor = new Color(0.2f, 0.9f, 1f);
    public Color enemyColor = new Color(0.95f, 0.25f, 0.3f);

    public Color PlayerColor
    {
        get { return skinManager.CurrentSkin.color; }
    }

    private void Awake()
    {
        Instance = this;
    }

    public Color ColorForActorType(ActorType actorType)
    {
        return actorType == ActorType.Player ? PlayerColor : enemyColor;
    }
}
