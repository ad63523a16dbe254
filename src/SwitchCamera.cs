/*
 * Chooses between two camera-follow components based on the static isFly flag, enabling exactly
 * one of them on each call.
 */
using UnityEngine;
using UnityStandardAssets.Utility;

public class SwitchCamera : MonoBehaviour {

    public SmoothFollow smoothFollow;
    public SmoothCameraFollowBumper SCFD;

    /// <summary>
    /// Must be called again after isFly changes, since nothing here watches the flag.
    /// </summary>
    public void SwitchCam() {
        if (PlayerInputCtrl.isFly == true) {
            this.smoothFollow.enabled = true;
            this.SCFD.enabled = false;
        } else {
            this.smoothFollow.enabled = false;
            this.SCFD.enabled = true;
        }
    }
}
