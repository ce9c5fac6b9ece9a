/*
 * Spawns a particle effect under this object when a booster is applied, tinted by booster type.
 * Show clones the effect prefab, sets the clone's particle start color from the matching public
 * color, then parents it at this object's origin and activates it. An unlisted booster type throws
 * after the clone is made but before it is parented or activated.
 */
using System;
using DeadlyRun.Core.Players.Boosters;
using UnityEngine;

public class BoosterApplyEffect : MonoBehaviour
{
    [SerializeField]
    private GameObject effect;
    /// <summary>
    /// Each channel is a 0–255 value divided by 255 to fit Color's 0–1 range; the four fields can
    /// be set per booster type in the Inspector.
    /// </summary>
    public Color       SpeedBoostColor        = new Color(23 / 255f, 119 / 255f, 29 / 255f);
    public Color       AccelerationBoostColor = new Color(23 / 255f, 119 / 255f, 29 / 255f);
    public Color       JumpBoostColor         = new Color(23 / 255f, 119 / 255f, 29 / 255f);
    public Color       CooldownBoostColor     = new Color(23 / 255f, 119 / 255f, 29 / 255f);

    public void Show(BoosterType boosterType)
    {
        var clone = Instantiate(effect).transform;

        switch (boosterType)
        {
            case BoosterType.Speed:
                clone.gameObject.GetComponent<ParticleSystem>().startColor = SpeedBoostColor;
                break;
            case BoosterType.Acceleration:
                clone.gameObject.GetComponent<ParticleSystem>().startColor = AccelerationBoostColor;
                break;
            case BoosterType.Jump:
                clone.gameObject.GetComponent<ParticleSystem>().startColor = JumpBoostColor;
                break;
            case BoosterType.Cooldown:
                clone.gameObject.GetComponent<ParticleSystem>().startColor = CooldownBoostColor;
                break;
            default:
                throw new ArgumentOutOfRangeException("boosterType", boosterType, null);
        }

        // Parenting happens after the color is chosen, and the clone is placed at local zero so it
        // sits exactly on this object.
        clone.SetParent(transform);
        clone.localPosition = Vector3.zero;
        clone.gameObject.SetActive(true);
    }
}
