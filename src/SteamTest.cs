/*
 * A component whose Start has an empty body.
 */
using UnityEngine;
using Steamworks;

public class SteamTest : MonoBehaviour
{
    void Start()
    {
        
    }
}
