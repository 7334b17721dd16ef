/*
 * Writes the name from GPSManager.instance into the playerName text.
 */
using UnityEngine;

public class PlayerProfile : MonoBehaviour
{
    public TextMesh playerName;

    public void ShowProfile()
    {
        playerName.text = GPSManager.instance.GetName();
    }
}
