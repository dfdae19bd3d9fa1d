/*
 * Rotates the first child with mouse movement while the object is held. OnDrag applies the same
 * step once per call. Each step scales the axis deltas by 10, so a Mouse X of 0.5 turns the child
 * by -5 degrees about Y. Unity calls OnMouseDown only when the object has a collider.
 */
using UnityEngine;

public class ObjRotate : MonoBehaviour {
    float axisX = 1f;
    float axisY = 1f;

    bool onDrag = false;

    void OnMouseDown()
    {
        onDrag = true;
        axisX = 0;
        axisY = 0;
    }
    void OnMouseUp()
    {
        onDrag = false;
    }

    void Update () {
        if (onDrag)
        {
            axisX = -Input.GetAxis("Mouse X");
            axisY = Input.GetAxis("Mouse Y");
            transform.GetChild(0).Rotate(new Vector3(axisY, axisX, 0) * 10);
        }
	}
    public void OnDrag()
    {
        axisX = -Input.GetAxis("Mouse X");
        axisY = Input.GetAxis("Mouse Y");
        transform.GetChild(0).Rotate(new Vector3(axisY, axisX, 0) * 10);
    }
}
