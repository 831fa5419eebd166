/*
 * Changes to sceneName on any 2D collision, and while a Player-tagged collider overlaps its
 * trigger sets the player's footstep sound to audioKey.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class DieTile : MonoBehaviour
{
    public string sceneName;
    public AudioKey audioKey;
    private void OnCollisionEnter2D(Collision2D coll) {
        Singleton<SceneMgr>.Instance.ChangeScene(sceneName);
    }

    private void OnTriggerEnter2D(Collider2D other) {
        if(other.tag == TagName.Player.ToString()) {
            Singleton<Player>.Instance.audioKeyFoot = audioKey;
        }
    }
    /// <summary>
    /// Reapplying on every stay restores audioKey if another tile's exit has reset it while this
    /// one still overlaps.
    /// </summary>
    private void OnTriggerStay2D(Collider2D other) {
        if (other.tag == TagName.Player.ToString()) {
            Singleton<Player>.Instance.audioKeyFoot = audioKey;
        }
    }
    /// <summary>
    /// Leaving always resets footsteps to Foot_Ground, not to whatever was set before entering.
    /// </summary>
    private void OnTriggerExit2D(Collider2D other) {
        if (other.tag == TagName.Player.ToString()) {
            Singleton<Player>.Instance.audioKeyFoot = AudioKey.Foot_Ground;
        }
    }
}
