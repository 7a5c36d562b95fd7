/*
 * Places a label at a tracked transform's screen position, clamped inside the screen edges, and
 * blends it toward a fixed point on the vertical axis as the info state rises. GetNewTargetLock
 * clones this object under the same parent and assigns the target. The first enabled instance
 * becomes main and survives being disabled, while other instances destroy themselves on disable.
 * Off shrinks the object to nothing over one second and then deactivates it.
 */
using UnityEngine;

public class TargetLock : MonoBehaviour {
	public static TargetLock main;
	Vector3 position2D;
    string message = "Message";
    Transform target;
    public float infoPosition;
	public UILabel label;
	float infoState;
	float infoStateTarget;
	Vector3 positionInfo;
    float offTime;
    public UISprite lockS;

	void OnEnable() {
        if (!main) main = this;
		positionInfo = new Vector3 (0,infoPosition,0);
        label.text = message;
		if(!target) label.gameObject.SetActive(false);
        offTime = 0;
        transform.localScale = Vector3.one;
    }
    void OnDisable()
    {
        if (main == this) return;
        Destroy(gameObject);
    }
    public void SetColor(Color color)
    {
        label.color = color;
        lockS.color = color;
    }
	void LateUpdate() {
        if (offTime > 0) {
            offTime -= Time.deltaTime;
            transform.localScale = Vector3.one * offTime;
            if (offTime < 0) {
                gameObject.SetActive(false);
            }
        }
        if (infoState < 1) {
			// Converts the target to a screen offset from the centre of the screen.
			position2D = CameraOperator.main.GetCurrentCamera().WorldToScreenPoint (target.position);
			position2D.x -= Screen.width/2;
			position2D.y -= Screen.height/2;
            // A point behind the camera is mirrored and pushed far out, so the crop below pins it
            // to a screen edge.
            if (position2D.z < 0) {
                position2D.x *= -1;
                position2D.y *= -1;
                position2D*=100;
            } 
			position2D.z = 0;
			position2D = CropVector(position2D,Screen.width/2,Screen.height/2);
			// Normalises the offset to the range -1 to 1 on each axis.
			position2D.x/=(Screen.width/2);
			position2D.y/=(Screen.height/2);
		}
		// The blend runs only while the state is still moving toward its target.
		if (infoState != infoStateTarget) {
			infoState = Mathf.MoveTowards(infoState,infoStateTarget, Time.deltaTime);
			position2D = Vector3.Lerp(position2D, positionInfo, infoState);
			label.fontSize = Mathf.RoundToInt(Mathf.Lerp (0,64,infoState));
        }
        // When fully in info state, the label keeps its last position.
        if (infoState < 1) {
            position2D.x *= label.root.manualWidth / 2f;
            position2D.y *= label.root.activeHeight / 2f;
        } else {
            return;
        }
		label.transform.localPosition = position2D;
	}
	public void SetMessage(string info) {
        message = info;
    }
	public void SetInfoState() {
		infoStateTarget = 1;
		if (label)
			label.text = message;
	}
	public void SetFallowingState() {
		infoStateTarget = 0;
	}
	public void SetInfoPosition(float p) {
		infoPosition = p;
		positionInfo = new Vector3 (0,infoPosition,0);
	}
    /// <summary>
    /// Repeat calls are ignored until OnEnable resets offTime to zero.
    /// </summary>
    public void Off(bool force) {
        if (offTime != 0)
            return;
        infoStateTarget = 1;
        offTime = 1;
        if (force) offTime = 0.00001f;
    }
    /// <summary>
    /// Scales uniformly so that neither axis exceeds its limit; for example, with limits 400 and
    /// 300, (800,150) is scaled by 0.5 to (400,75).
    /// </summary>
    Vector3 CropVector(Vector3 original, float xMax, float yMax)
    {
        return original * Mathf.Min(Mathf.Min(1,Mathf.Abs(xMax/original.x)),Mathf.Min(1,Mathf.Abs(yMax/original.y)));
    }
    public TargetLock GetNewTargetLock(Transform t)
    {
        TargetLock tl = ((GameObject)Instantiate(gameObject, transform.position, transform.rotation)).GetComponent<TargetLock>();
        tl.transform.parent = transform.parent;
        tl.target = t;
        // OnEnable can run before the target is set and hide the label, so it is shown again here.
        tl.label.gameObject.SetActive(true);
        tl.gameObject.SetActive(true);

        return tl;
    }
}
