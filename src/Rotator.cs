using UnityEngine;

public class Rotator : MonoBehaviour
{
    private Rigidbody rb;

    private bool goingPositive;

    // Start is called before the first frame update
    // Set the goingPosiive boolean and rigidbody
    void Start() {
        rb = GetComponent<Rigidbody>();
        // Pickups starting at z above 0 head toward negative z; all others, including z equal to
        // 0, head toward positive z.
        goingPositive = (transform.position.z > 0) ? false : true; 
    }

    // Update is called once per frame
    void Update()
    {
        transform.Rotate(new Vector3(15, 30, 45) * Time.deltaTime);
        if(goingPositive) {
            // Force is added every rendered frame, so the push depends on frame rate.
            rb.AddForce(Vector3.forward);
        } else {
            rb.AddForce(Vector3.back);
        }

    }

    // If object is outside of playing field, the reverse velocity is added to force object inside playing field
    // Controller for towers or Pick Ups
    void LateUpdate() {
        // Past 9 on either side, the velocity is cleared and the direction flips with a stronger
        // push back inward.
        if(transform.position.z > 9) {
            rb.velocity = Vector3.zero;
            goingPositive = false;
            rb.AddForce(Vector3.back * 10);
        }
        else if(transform.position.z < -9) {
            rb.velocity = Vector3.zero;
            goingPositive = true;
            rb.AddForce(Vector3.forward * 10);
        }
    }
}
