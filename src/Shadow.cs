/*
 * Places a blob shadow under its parent at the point a downward raycast hits. The shadow is lifted
 * slightly, follows the parent's yaw, grows with height and fades with height.
 */
using UnityEngine;

public class Shadow : MonoBehaviour {
  Vector3 scale;
  RaycastHit hit = new RaycastHit();
  float brightness = 1;
  void Awake () {
    scale = transform.localScale;
  }
  
  void LateUpdate () {
    Physics.Raycast(transform.parent.position,-Vector3.up,out hit,9999);
    transform.position = hit.point;
    transform.position += Vector3.up*hit.distance*0.1f;
    transform.rotation = Quaternion.Euler(0,transform.parent.eulerAngles.y,0);
    // Example: a distance of 2 gives scale ×1.5, and brightness 1-1=0, squared 0, clamped to 0.2;
    // a distance near 0 clamps to 0.6.
    transform.localScale = scale*(hit.distance/4+1);
    brightness = 1-hit.distance/2;
    brightness = Mathf.Clamp01(brightness);
    brightness *= brightness;
    brightness = Mathf.Clamp(brightness,0.2f,0.6f);
    // renderer.material gives this shadow its own material instance, so setting its alpha does not
    // change other shadows.
    renderer.material.SetColor("_Color",new Color(0,0,0,brightness));
  }
}
