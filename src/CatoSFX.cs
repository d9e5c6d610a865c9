/*
 * Holds the cat's and toast's sound clips as plain fields; nothing in this class plays them.
 */
using UnityEngine;

public class CatoSFX : MonoBehaviour
{
    public AudioClip catoJump;
    public AudioClip catoAssemble;
    public AudioClip catoDisassemble;
    public AudioClip kittyLand;
    public AudioClip toPortal;
    public AudioClip kittyExitTube;
    public AudioClip kittyEnterTube;
    public AudioClip toastLandOnGlass;
    public AudioClip toastLandOnWall;
    public AudioClip toastJump;
    public AudioClip toastSwitchDirection;
}
