/*
 * Trigger pickup: a Player-tagged collider makes it pass BoostType to Player.main and destroy
 * itself.
 */
using UnityEngine;

public class Boost : MonoBehaviour {
    public boostType BoostType;

    public void OnTriggerEnter2D(Collider2D col)
    {
        if (col.tag == "Player")
        {
            Player.main.SetBoost(BoostType);
            Destroy(gameObject);

        }
    }
}
