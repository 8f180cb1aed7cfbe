using UnityEngine;
using UnityEngine.UI;

public class BulletController : MonoBehaviour
{
    public GameObject player;

    public float thrust;

    private PlayerController counter;

    private Vector3 positionOffset;

    private Vector3 rotationOffset;

    private Rigidbody rb;

    private Renderer rend;

    private bool isShot;    // Shot bullet

    private bool clicked;   // Mouse press kept for the physics step

    // Start is called before the first frame update
    // Rigidody and PlayeController referation 
    // Bullet transform
    private void Start() {
        rb = GetComponent<Rigidbody> ();
        // Bullet hits score through the player's PlayerController, so touching and shooting add to
        // one shared count.
        counter = player.GetComponent<PlayerController>();
        // Offset is taken once at Start and reapplied while the bullet waits to be fired.
        positionOffset = Quaternion.Inverse(player.transform.rotation) * (transform.position - player.transform.position);
        isShot = false;
        rend = GetComponent<Renderer>();
        rend.enabled = false;
    }
    
    // A press lasts one rendered frame, which may run no physics step, so it is kept.
    void Update() {
        clicked |= Input.GetMouseButtonDown(0);
    }

    // Update is called once per frame
    // Shot forward
    // user input Jump or Left Mouse Button 
    void FixedUpdate() {
        // Only a full Jump axis value of 1 fires, or a mouse press kept by Update.
        if (Input.GetAxis ("Jump") == 1 || clicked) {
            // One force per shot; holding the button adds no more thrust until ResetBullet clears
            // isShot.
            if(!isShot) {
                rend.enabled = true;
                isShot = true;
                rb.AddRelativeForce (Vector3.forward * thrust);
            }
        }
        clicked = false;
    }

    // Bullet play with objects 
    // When bullet collides, the score will be added
    // When bullet reaches edge of the field, the bullet is reset 
    void OnTriggerEnter(Collider other) {
        
        if(other.gameObject.CompareTag("Pick Up")) {
            other.gameObject.SetActive(false);
            // AddCount does not refresh the label, so SetCountText must follow it.
            counter.AddCount(1);
            counter.SetCountText();
        }

        if(other.gameObject.CompareTag("Wall")) {
            ResetBullet();
        }
    }

    private void LateUpdate() {
        if(!isShot) {
            // While unfired, the bullet rides with the player, so each shot starts from the
            // captured offset.
            transform.position = player.transform.position + player.transform.rotation * positionOffset;
            transform.rotation = player.transform.rotation;
        }

        // Leaving the 10-unit square on x or z also resets, even without touching a Wall.
        if(Mathf.Abs(transform.position.x) > 10 || Mathf.Abs(transform.position.z) > 10) {
            ResetBullet();
        }
    }

    private void ResetBullet() {
        rend.enabled = false;
        
        // Clearing velocity lets the next shot start from rest.
        rb.velocity = Vector3.zero;

        // This places it without the offset; the next LateUpdate reapplies the offset because
        // isShot is false.
        transform.position = player.transform.position;
        transform.rotation = player.transform.rotation;

        isShot = false;
    }
}
