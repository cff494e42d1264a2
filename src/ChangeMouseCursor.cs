/*
 * Only holds a texture assigned in the inspector, and no code here reads it.
 */
using UnityEngine;

public class ChangeMouseCursor : MonoBehaviour
{
  public Texture2D mouseTexture;
}
