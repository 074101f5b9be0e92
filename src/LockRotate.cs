using UnityEngine;

/// <summary>
/// Keeps this child's X rotation tied to its rolling parent's rotation.
/// </summary>
public class LockRotate : MonoBehaviour {
	private Transform ballTransform;

	/// <summary>
	/// Caches the parent once, so this object must not be a root and must not be reparented
	/// afterward.
	/// </summary>
	void Start () {
		//获得父节点
		ballTransform = this.transform.parent;
    }
	void Update () {
		
	}
	/// <summary>
	/// Runs once per physics step, so the value follows the parent as physics moves it.
	/// </summary>
	void FixedUpdate () {
		//保持父子节点的X轴旋转一致
		// The parent turns about X only, so its angle in degrees is 2 atan2(x, w) of its rotation.
		this.transform.rotation = Quaternion.Euler(new Vector3(-2 * Mathf.Atan2(ballTransform.rotation.x, ballTransform.rotation.w) * Mathf.Rad2Deg, 0, 0));
    }
}
