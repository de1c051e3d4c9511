using UnityEngine;

public class MainCamera : MonoBehaviour
{
    public GameObject humanHead;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // Rotates a 20-unit back vector by the head's yaw plus 90 degrees, matching the player's
        // X-forward axis, so the camera stays behind the character.
        Vector3 offset = new Quaternion() { eulerAngles = new Vector3(0, humanHead.transform.eulerAngles.y + 90, 0) } * new Vector3(0, 0, 20);
        transform.position = humanHead.transform.position - offset;
        // Raised 6 units before LookAt so the camera looks slightly down at the head.
        transform.position = new Vector3(transform.position.x, transform.position.y + 6, transform.position.z);
        transform.LookAt(humanHead.transform);
    }
}
