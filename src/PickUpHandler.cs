/*
 * The first time an object tagged Player enters this trigger, it shows the final spot, hides the
 * second child's skinned mesh and the map marker, and raises a static event.
 */
using UnityEngine;
using DG.Tweening;

public class PickUpHandler : MonoBehaviour
{
    public GameObject finalSpot;
    public GameObject mapPoint;
    bool once;
    public GameObject arm_shield;
    public GameObject back_shield;

    public  delegate void PickUpPerson();
    public static event PickUpPerson OnPickingPosition;

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag.Equals("Player") && !once)
        {
            // Set first, so later entries do nothing.
            once = true;

            finalSpot.SetActive(true);
            transform.GetChild(1).GetComponent<SkinnedMeshRenderer>().enabled = false;
            mapPoint.SetActive(false);
            // A static event with no subscribers is null, so this check avoids a
            // NullReferenceException.
            if (OnPickingPosition != null)
            {
                OnPickingPosition();
            }
        }
    }
}
