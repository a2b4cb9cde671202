/*
 * After StartCharging, grows the charge from 0 toward 1 while mouse button 0 is held, passing it
 * to the player each frame, and serves with it on release.
 */
using UnityEngine;

public class ThrowInputController : MonoBehaviour
{
    public Player player;
    public float chargeTime = 1.0f;

    private bool isCharging = false;
    private float charge;

    public void StartCharging()
    {
        isCharging = true;
        charge = 0;
    }

    private void Update()
    {
        if (!isCharging)
        {
            return;
        }

        if (Input.GetMouseButton(0))
        {
            // A chargeTime of 0.5 at 0.02 s per frame adds 0.04 each frame, reaching the cap of 1
            // after 25 frames.
            charge = Mathf.Min(charge + Time.deltaTime / chargeTime, 1);

            player.UpdateCharge(charge);
        }
        else if (Input.GetMouseButtonUp(0))
        {
            isCharging = false;

            player.Serve(charge);
        }
    }
}
