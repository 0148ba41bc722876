/*
 * Every frame, resizes the parent's BoxCollider to this object's local scale: width is scale x,
 * height is scale y plus 30, depth is kept, and centre x is half the width.
 */
using UnityEngine;

public class StretchBoxCollider_Legion : MonoBehaviour
{

    void Update()
    {

        BoxCollider boxcollider = gameObject.transform.parent.GetComponent<BoxCollider>();
        boxcollider.size = new Vector3(gameObject.transform.localScale.x, gameObject.transform.localScale.y + 30, boxcollider.size.z);
        boxcollider.center = new Vector3(gameObject.transform.localScale.x / 2, boxcollider.center.y, boxcollider.center.z);

    }
}
