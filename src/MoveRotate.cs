/*
 * Spins the object about its own axes by RotationSpeed degrees per second, and shifts it along its
 * facing and right directions every frame.
 */
using UnityEngine;

public class MoveRotate : MonoBehaviour {
    public Vector3 RotationSpeed = new Vector3(0, 20, 0); // 标志物体以多快的速度旋转
	public float MoveForwardSpeed;  //沿着自身的Z轴方向移动
	public float MoveRightSpeed;    //沿着自身的X轴方向移动


    void Update () {
		transform.localRotation = transform.localRotation * Quaternion.Euler(RotationSpeed * Time.deltaTime);
		// Movement is not scaled by deltaTime, so these speeds are distances per frame.
		transform.localPosition = transform.localPosition + transform.forward * MoveForwardSpeed;
		transform.localPosition = transform.localPosition + transform.right * MoveRightSpeed;
    }
}
