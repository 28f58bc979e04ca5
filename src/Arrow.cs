/*
 * Rotates this arrow around its Z axis so that it points from the player's car toward the target,
 * measured against the direction the camera looks at the car.
 */
using UnityEngine;

public class Arrow : MonoBehaviour {
    public Transform pCamera;
    public Transform target;

    [SerializeField]
    float smoothRotation=5;

    void Update()
    {
        Transform _car = pCamera.GetComponent<RCCCarCamera>().playerCar;

        if (target != null && _car!=null)
        {
            Vector3 directionCam = _car.position - pCamera.position;
            Vector3 directionArrow = target.position-_car.position;
            // DeltaAngle gives the signed difference between the camera-to-car and car-to-target
            // headings on the XZ plane, in the range -180 to 180, and then 90 degrees is added.
            float angle = Mathf.DeltaAngle(
                                        Mathf.Atan2(directionCam.z, directionCam.x) * Mathf.Rad2Deg,
                                        Mathf.Atan2(directionArrow.z, directionArrow.x) * Mathf.Rad2Deg
                                    )
                            + 90;

            transform.localEulerAngles = new Vector3(0, 0, angle);
        }
    }
}
