/*
 * A tutorial target that completes once when the player touches it. It fades its body, flashes and
 * fades its checkmark, then destroys itself and tells the tutorial controller.
 */
using UnityEngine;
using DG.Tweening;

public class TutorialTarget : MonoBehaviour
{
    public bool done = false;

    public SpriteRenderer bodySR;
    public SpriteRenderer checkmarkSR;

    public TutorialController tutorialController;

    private void Start()
    {
        Color bodyColor = ColorHelper.ForegroundColor;
        // The scene's alpha is kept while the colour changes.
        bodyColor.a = bodySR.color.a;

        bodySR.color = bodyColor;

        checkmarkSR.color = ColorHelper.BackgroundColor;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player") && !done)
        {
            // The done flag blocks repeat hits while the object lives on.
            done = true;

            bodySR.DOFade(0, 0.5f);

            Sequence sequence = DOTween.Sequence();

            sequence.Append(checkmarkSR.DOColor(ColorHelper.ForegroundColor, 0.5f));
            sequence.Append(checkmarkSR.DOFade(0, 0.25f));

            checkmarkSR.transform.DOScale(2f, 0.75f)
                .SetDelay(0.25f);

            // One second outlasts the 0.75 s checkmark animation.
            Destroy(gameObject, 1);

            tutorialController.TutorialTargetHit();
        }
    }
}
