/*
 * Squashes an object along the axis that flatScale shrinks when something presses on it from that
 * side, and counts one crashed car once it is fully flat. OnCollisionStay averages the contact
 * points and calls Flat. It passes the VEHICLE-tagged body's mass, or for a non-kinematic
 * CarFlatter carrying weight, that body's mass plus its flatWeight. Flat turns the press into
 * flatAmount, and Update shrinks the scale by it and lets it decay. flatWeight passes weight on to
 * flatteners lower in a stack and is cleared when the vehicle leaves.
 */
using UnityEngine;

public class CarFlatter : MonoBehaviour
{
    /// <summary>
    /// Weight this object passes to flatteners it rests on; they read it through the cf branch in
    /// OnCollisionStay.
    /// </summary>
    public float flatWeight;
    float flatAmount;

    public Vector3 flatScale = Vector3.one; // how flat should the object get one side? 1 is none, 0 is totally flat
    public float flatSpeed = 1; // how fast should it get flat

    /// <summary>
    /// Cleared once the object is fully flat, which stops further squashing and keeps carsCrashed
    /// from being incremented more than once.
    /// </summary>
    private bool works = true;

    void OnCollisionStay(Collision col)
    {
        CarFlatter cf = col.gameObject.GetComponent<CarFlatter>();

        Vector3 point = Vector3.zero;

        for (int i = 0; i < col.contacts.Length; i++)
        {
            point += col.contacts[i].point;
        }

        point /= col.contacts.Length;

        // The player case uses the vehicle's own mass and flags isPlayer, so flatWeight still
        // updates after this object is flat.
        if (col.transform.tag == "VEHICLE")
        {
            Flat(transform.position - point, col.rigidbody.mass, col.rigidbody.velocity.y, true);
        }
        else if (cf && cf.flatWeight > 0 && !col.rigidbody.isKinematic)
        {
            Flat(transform.position - point, col.rigidbody.mass + cf.flatWeight, col.rigidbody.velocity.y, false);
        }
    }

    void OnCollisionExit(Collision col)
    {
        if (col.transform.tag == "VEHICLE")
        {
            flatWeight = 0;
        }
    }

    void Update()
    {
        if (flatAmount > 0)
        {
            // Subtracts along the normalized squash direction, e.g. flatScale (1, 0.2, 1) gives
            // (0, 1, 0), so only y shrinks, by flatAmount per frame.
            transform.localScale -= Vector3.Normalize(Vector3.one - flatScale) * flatAmount;

            Vector3 newScale = transform.localScale;
            // Each axis is clamped between its flat limit and 1, which snaps it exactly onto the
            // limit and lets the equality test below succeed.
            newScale.x = Mathf.Clamp(newScale.x, flatScale.x, 1);
            newScale.y = Mathf.Clamp(newScale.y, flatScale.y, 1);
            newScale.z = Mathf.Clamp(newScale.z, flatScale.z, 1);


            if (newScale.x == flatScale.x && newScale.y == flatScale.y && newScale.z == flatScale.z && works)
            {
                works = false;
                GameManager.Instance.carsCrashed++;
            }

            transform.localScale = newScale;
            // flatAmount fades at 5 units per second, e.g. 1 reaches zero in 0.2 s without more
            // pressure.
            flatAmount = Mathf.MoveTowards(flatAmount, 0, Time.deltaTime * 5);
        }

        
    }

    /// <summary>
    /// Keeps the largest request rather than summing, so several contacts in one frame don't stack.
    /// </summary>
    void AddFlat(float speed)
    {
        if (speed > flatAmount)
            flatAmount = speed;
    }

    void Flat(Vector3 dir, float weight, float ySpeed, bool isPlayer)
    {
        // v is the squash axis in world space.
        Vector3 v = transform.TransformDirection(Vector3.Normalize(Vector3.one - flatScale));
        if (works)
        {
            // Negative vertical speeds (moving down) and slow bodies all count as 1.
            ySpeed = Mathf.Clamp(ySpeed, 1, 100);

            // Points from this object's centre toward the averaged contact point.
            Vector3 contactDirection = Vector3.Normalize(-dir);

            float finalDot = Vector3.Dot(contactDirection, v);
            float flatPower = 0;

            // A dot of 0.5 or more means the press is within 60° of the squash axis, e.g.
            // flatSpeed 1, weight 1000, dot 1 and ySpeed 1 give flatPower 50 and AddFlat(0.1).
            if (finalDot >= 0.5f)
            {
                flatPower = flatSpeed * weight * Mathf.Clamp01(finalDot) * ySpeed * 0.05f;
                AddFlat(flatPower * 0.002f);
                flatWeight = weight * Mathf.Clamp01(finalDot);
            }
            else if (finalDot >= 0)
            {
                flatPower = flatSpeed * weight * ySpeed * 0.02f;
                AddFlat(flatPower * 0.002f);
            }
        }
        else if (isPlayer)
        {
            // Once flat, only the player sets flatWeight, to its 0..1 alignment with the axis and
            // without mass.
            flatWeight = Mathf.Clamp01(Vector3.Dot(Vector3.Normalize(-dir), v));
        }

    }

}
