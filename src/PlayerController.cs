using UnityEngine;
using UnityEngine.UI;

public class PlayerController : MonoBehaviour
{
     public float thrust;
    public float torque;
    public float horizontalSpeed;
    public Text countText;
    public Text winText;
    public Text timeText;
    private Rigidbody rb;
    private int count;
    private float time;
    private Renderer rend;
    private bool game;

    // Start is called before the first frame update
    // Renderer for player
    // Set the Time and Score 
    void Start() {
        game = true;
        rb = GetComponent<Rigidbody>();
        count = 0;
        time = 0;
        SetCountText();
        SetTimeText();
        winText.text = string.Empty;
        rend = GetComponent<Renderer>();
        // The player's own mesh is hidden.
        rend.enabled = false;
        Cursor.visible = false;
        Cursor.lockState = CursorLockMode.Locked;
    }

    // Update is called once per frame
    // Update Time depending on framerate and toggle cursor lock
    void Update() {
        // The timer freezes once the game is won, but the label is still refreshed every frame.
        if (game) {
            time += Time.deltaTime;
        }
        SetTimeText();

        if(Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.P)) {
            Cursor.visible = !Cursor.visible;
            // Visibility and lock flip separately; Start pairs hidden with locked, so they stay
            // paired.
            if(Cursor.lockState.Equals(CursorLockMode.Locked)) {
                Cursor.lockState = CursorLockMode.None;
            } else {
                Cursor.lockState = CursorLockMode.Locked;
            }
        }
    }

    // Update is called once per frame
    // Keyboard Controller and mouse rotation
    // Win game with 12 score
    void FixedUpdate() {
        float hsp = Input.GetAxis("Mouse X") * horizontalSpeed;
        // Mouse X turns the player only about the vertical axis.
        transform.Rotate(0, hsp, 0);

        float vertical = Input.GetAxis("Vertical");
        float horizontal = Input.GetAxis("Horizontal");

        Vector3 movement = new Vector3(horizontal, 0.0f, vertical);
        // The force is relative, so forward and sideways follow the player's current facing.
        rb.AddRelativeForce(movement * thrust);

        // win condition 
        if(count == 12) {
            game = false;
            DisplayWinText();
        }

    }

    // When the player collides with Pick Up(cube), the count(+1) and text update
    void OnTriggerEnter(Collider other) {
        
        if(other.gameObject.CompareTag("Pick Up")) {
            // Deactivating the pickup makes each one score only once.
            other.gameObject.SetActive(false);
            count = count + 1;
            SetCountText();
        }
    }

    // Set score, timer methods
    public void SetCountText() {
        countText.text = "Count: " + count.ToString() + " / 12";
    }

    private void SetTimeText() {
        timeText.text = "Time: " + time.ToString() + " seconds.";
    }

    private void DisplayWinText() {
        winText.text = "You have won! Your time is " + time.ToString() + " seconds!";

    }

    public void AddCount(int num) {
        // The caller must call SetCountText to show the new value.
        count = count + num;
    }
}
