/*
 * Calls OnNormalFlyLand on the assigned player controller whenever this object touches a
 * Floor-tagged or Roof-tagged object.
 */
using UnityEngine;

public class NormalFlyLandingManager : MonoBehaviour
{

    [SerializeField]
    private PlayerCtrl playerCtrl;

    private void OnCollisionEnter(Collision other)
    {
        if (other.gameObject.tag == "Floor")
        {
            playerCtrl.OnNormalFlyLand();
        }
    }

    /// <summary>
    /// Roof contact arrives as a trigger overlap, not a physical collision.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Roof") {
            playerCtrl.OnNormalFlyLand();
        }
    }
}
