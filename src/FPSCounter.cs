/*
 * Shows a frames-per-second reading on a tk2dTextMesh attached to the same object, refreshed every
 * frequency seconds by a coroutine that never ends.
 */
using UnityEngine;
using System.Collections;

public class FPSCounter : MonoBehaviour
{
  public int FramesPerSec { get; protected set; }
  public float frequency = 0.5f;
  private tk2dTextMesh fpsLabel;

  public FPSCounter() {

  }

  private void Start()
  {
    fpsLabel = GetComponent<tk2dTextMesh>();
    // Places the label at the bottom-left, using half the screen size divided by 100; on a
    // 1280x720 screen that gives x -6.4 and y -3.6.
    fpsLabel.transform.position = new Vector3(-Screen.width * 0.5f / 100.0f, -Screen.height * 0.5f / 100.0f, fpsLabel.transform.position.z);
    StartCoroutine(FPS());
  }

  private IEnumerator FPS()
  {
    for (;;)
    {
      int lastFrameCount = Time.frameCount;
      float lastTime = Time.realtimeSinceStartup;
      yield return new WaitForSeconds(frequency);
      float timeSpan = Time.realtimeSinceStartup - lastTime;
      int frameCount = Time.frameCount - lastFrameCount;
      // Frames over real elapsed time; for example, 30 frames in 0.5 s gives 60.
      FramesPerSec = Mathf.RoundToInt(frameCount / timeSpan);
      fpsLabel.text = "FPS: " + FramesPerSec.ToString();
    }
  }
}
