using UnityEngine;

public class PlayerCrystal : MonoBehaviour
{
    public int crystal; // number of crystals

    /// <summary>
    /// There is no lower bound, so removing more than the player holds leaves a negative count.
    /// </summary>
    public void RemoveCrystal(int crystal) // remove crystals from player
    {
        this.crystal -= crystal;
    }
    
}
