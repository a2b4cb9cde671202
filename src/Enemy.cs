/*
 * Runs the enemy actor. Start sets its type and initializes it. BeginAttack holds the ball and
 * throws it after one second, and each throw also rolls whether the player will dodge it.
 * SignalDefense moves the enemy so a hand meets the incoming ball, and a hit by the player's ball
 * kills the enemy and wins the round.
 */
using DG.Tweening;
using UnityEngine;

public class Enemy : Actor
{
    private void Start()
    {
        actorType = ActorType.Enemy;

        InitActor();
    }

    public override void BeginAttack()
    {
        HoldBall();

        isThrowing = true;

        // Attacks use the enemy's own power, not the ball's current power.
        currentPower = power;
        currentAccuracy = accuracy;

        Invoke("ThrowBall", 1f);
        Invoke("EndThrow", 1.1f);
    }

    public override void ThrowBall()
    {
        base.ThrowBall();

        // Rolled on every enemy throw: with a chanceToDodge of 0.25, about one throw in four is
        // marked to be dodged.
        ball.willBeDodged = Random.value < gameManager.player.chanceToDodge;
    }

    // Moves so that the nearer hand meets the ball's path
    public void SignalDefense()
    {
        Vector3 ballPosition = ball.transform.position;
        Vector2 ballVelocity = ball.ballRigidBody.velocity;

        // Extends the ball's path to the enemy's height. For example, a ball at (0, -2) moving at
        // (1, 4) toward an enemy at y 2 gives pathX = 0 + 1 * 4 / 4 = 1.
        float pathX = ballPosition.x + ballVelocity.x * (transform.position.y - ballPosition.y) / ballVelocity.y;

        Hand hand = Mathf.Abs(leftHand.transform.position.x - pathX) < Mathf.Abs(rightHand.transform.position.x - pathX) ? leftHand : rightHand;

        // Moves the enemy so that the chosen hand's local offset lands on pathX, over 0.3 s.
        transform.DOMoveX(pathX - hand.transform.localPosition.x, 0.3f);
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.collider.CompareTag("PlayerBall"))
        {
            Die(collision.relativeVelocity);

            gameManager.WinRound();
        }
    }
}
