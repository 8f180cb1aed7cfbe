using UnityEngine;

// Camera moves with player
public class CameraController : MonoBehaviour
{
    public GameObject player;

    private Vector3 positionOffset;

    private Vector3 rotationOffset;

    // Start is called before the first frame update
    // Camera transform
    void Start() {
        // The offset is fixed in world axes, so the camera copies the player's turn without
        // circling around it.
        positionOffset = transform.position - player.transform.position;
    }

    // Update is called once per frame
    // If player moves, the camera moves along the player 
    void LateUpdate() {
        transform.position = player.transform.position + positionOffset;
        transform.rotation = player.transform.rotation;
    }
}
