/*
 * Each frame, moves and turns this wheel model to match the suspension, steering and spin of a
 * WheelCollider.
 */
using UnityEngine;

public class wheelbang : MonoBehaviour
{
    private float rotationValue;
    public WheelCollider CorrespondingCollider;

    private void Start()
    {
    }

    private void Update()
    {
        Transform colliderTransform = CorrespondingCollider.transform;
        Vector3 center = colliderTransform.TransformPoint(CorrespondingCollider.center);
        RaycastHit hit;
        // Casts down from the collider centre as far as suspension travel plus radius.
        if (Physics.Raycast(center, -colliderTransform.up, out hit, CorrespondingCollider.suspensionDistance + CorrespondingCollider.radius))
        {
            transform.position = hit.point + colliderTransform.up * CorrespondingCollider.radius;
        }
        else
        {
            transform.position = center - (colliderTransform.up * CorrespondingCollider.suspensionDistance);
        }
        transform.rotation = colliderTransform.rotation * Quaternion.Euler(rotationValue, CorrespondingCollider.steerAngle, 90);
        // rpm times 6 gives degrees per second; at 60 rpm and 0.02 s per frame this adds 7.2
        // degrees.
        rotationValue += CorrespondingCollider.rpm * (360f/60f) * Time.deltaTime;
    }
}
