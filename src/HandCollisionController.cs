/*
 * Turns hand trigger contacts into catches. The player's hands react to EnemyBall-tagged balls and
 * other hands react to PlayerBall-tagged balls.
 */
using UnityEngine;

public class HandCollisionController : MonoBehaviour
{
    public Hand hand;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (hand.owner.actorType == ActorType.Player)
        {
            if (collision.CompareTag("EnemyBall"))
            {
                Ball enemyBall = collision.GetComponent<Ball>();

                // Sure-kill balls pass through hands uncaught. Player.Serve sets this flag on a
                // full-charge serve and Player.UseShield sets it on a shield return.
                if (enemyBall.isAlive && !enemyBall.isSureKill)
                {
                    hand.CaughtBall();
                }
            }
        }
        else
        {
            if (collision.CompareTag("PlayerBall"))
            {
                Ball playerBall = collision.GetComponent<Ball>();

                if (playerBall.isAlive && !playerBall.isSureKill)
                {
                    hand.CaughtBall();
                }
            }
        }
    }
}
