/*
 * Makes this object trail another transform, easing its position and rotation toward the target's
 * every frame over separately set times.
 */
using UnityEngine;

public class TweenStayOnTransform : MonoBehaviour
{
    public Transform transformToStickWith;
    public float moveUpdateTime = 1f;
    public float rotationUpdateTime = 1f;

    void Start()
    {
	
    }
	
    // Update is called once per frame
    void Update()
    {
        iTween.MoveUpdate(gameObject, iTween.Hash("position", transformToStickWith.transform.position, "time", moveUpdateTime));
        // Rotation is passed as Euler angles.
        iTween.RotateUpdate(gameObject, iTween.Hash("rotation", transformToStickWith.transform.rotation.eulerAngles, "time", rotationUpdateTime));
    }
}
