/*
 * A special-shot pickup that falls once isMobile is set and is either collected or missed. The
 * player body or hand collects it; reaching the player wall counts as a miss. The gameManager
 * field is not serialized, so whoever spawns the pickup must set it before any trigger fires. Both
 * outcomes end in Die, which plays the collect burst and destroys the object after 0.5 s.
 */
using UnityEngine;
using DG.Tweening;

public class SpecialShotChargeUp : MonoBehaviour
{
    public ParticleSystem collectParticles;
    public ParticleSystem idleParticles;

    public SpriteRenderer iconSpriteRenderer;
    public SpriteRenderer backgroundSpriteRenderer;

    /// <summary>
    /// Cached so Die can disable it.
    /// </summary>
    private Collider2D collider;

    private float speed = 2f;

    [System.NonSerialized]
    public bool isMobile = false;

    [System.NonSerialized]
    public GameManager gameManager;

    private void Awake()
    {
        // The speed is 2 or 4 units per second, depending on the FasterPowerUp option.
        speed = ABTestOptions.FasterPowerUp ? 4f : 2f;

        collider = GetComponent<Collider2D>();

        iconSpriteRenderer.color = ColorHelper.AlternatePlayerColor;

        Color color = ColorHelper.PlayerColor;
        Color midColor = Color.Lerp(color, ColorHelper.ForegroundColor, 0.8f);
        Color altColor = ColorHelper.AlternatePlayerColor;

        iconSpriteRenderer.color = altColor;

        // Fixed mode gives two colour bands, the mixed colour up to 0.3 and the alternate colour
        // beyond. RandomColor picks one band per particle.
        Gradient gradient = new Gradient
        {
            mode = GradientMode.Fixed,
            colorKeys = new[] {
                new GradientColorKey(midColor, 0.3f),
                new GradientColorKey(altColor, 1.0f)
            }
        };

        ParticleSystem.MinMaxGradient particleGradient = new ParticleSystem.MinMaxGradient(gradient)
        {
            mode = ParticleSystemGradientMode.RandomColor
        };

        ParticleSystem.MainModule collectMain = collectParticles.main;
        collectMain.startColor = particleGradient;

        ParticleSystem.MainModule idleMain = idleParticles.main;
        idleMain.startColor = particleGradient;
    }

    private void Start()
    {
        // The pickup pops in from 1% size to full size over 0.2 s.
        transform.localScale = Vector3.one * 0.01f;
        transform.DOScale(1, 0.2f);
    }

    private void Update()
    {
        if (isMobile)
        {
            transform.position += Vector3.down * speed * Time.deltaTime;
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player") || collision.CompareTag("PlayerHand"))
        {
            gameManager.CollectSpecialShotChargeUp();
            Die();
        }
        else if (collision.CompareTag("PlayerWall"))
        {
            AudioManager.Instance.PlayButton(0);
            gameManager.MissSpecialShotChargeUp();
            Die();
        }
    }

    private void Die()
    {
        // Disabling the collider first stops a second contact from counting the pickup twice.
        collider.enabled = false;

        iconSpriteRenderer.DOFade(0, 0.15f).SetDelay(0.15f);
        iconSpriteRenderer.transform.DOScale(1, 0.25f);

        backgroundSpriteRenderer.enabled = false;

        idleParticles.Stop();
        collectParticles.Play();

        Destroy(gameObject, 0.5f);
    }
}
