/*
 * Holds the ball's flight state. Throw sets the power, marks the ball alive, tags it by the
 * thrower's side and launches it toward the target at a speed proportional to power. Stop and the
 * effect methods only clear the velocity and start or stop particles.
 */
using UnityEngine;

public class Ball : MonoBehaviour
{
    public Rigidbody2D ballRigidBody;
    public ParticleSystem extraTrailParticles;
    public ParticleSystem chargeParticles;
    public ParticleSystem trickParticles;

    public int maxPower = 30;
    public float speedPerPower = 0.6f;

    [System.NonSerialized] public int power;
    [System.NonSerialized] public bool isAlive;
    [System.NonSerialized] public bool isSureKill;
    [System.NonSerialized] public bool isAceShot;
    [System.NonSerialized] public bool willBeDodged;

    public int MaxPower
    {
        get { return maxPower; }
    }

    public void Throw(Actor thrower, Vector3 target, int power)
    {
        this.power = power;

        isAlive = true;

        // The tag records whose throw it is; for example, Enemy dies only on contact with
        // PlayerBall.
        gameObject.tag = thrower.actorType == ActorType.Player ? "PlayerBall" : "EnemyBall";

        ballRigidBody.simulated = true;
        // The direction is normalized, so speed depends only on power: power 10 times 0.6 gives 6
        // units per second.
        ballRigidBody.velocity = (target - transform.position).normalized * power * speedPerPower;
    }

    // Still, but alive: a hand can still catch it
    public void Stop()
    {
        ballRigidBody.velocity = Vector2.zero;

        isSureKill = false;

        extraTrailParticles.Stop();
    }

    public void PlayChargeEffect()
    {
        chargeParticles.Play();
    }

    public void StopTrick()
    {
        trickParticles.Stop();
    }
}
