/*
 * Pushes the renderer's shared material into a fixed render queue, either every frame or just once
 * in play mode when runOnlyOnce is set.
 */
using System;
using UnityEngine;

public class ControlParticle : MonoBehaviour
{
  public bool runOnlyOnce;
  public int renderQueue = 4000;

  private void Start() => this.Update();

  private void Update()
  {
    if (this.GetComponent<Renderer>() != null && this.GetComponent<Renderer>().sharedMaterial != null)
      this.GetComponent<Renderer>().sharedMaterial.renderQueue = this.renderQueue;
    // Outside play mode the component keeps running, so inspector edits to renderQueue still apply
    // each frame.
    if (!this.runOnlyOnce || !Application.isPlaying)
      return;
    this.enabled = false;
  }
}
