/*
 * Drives a player character that walks and turns with the arrow keys, collects colored keys and
 * opens matching colored gates. Key and gate flags are read from PlayerPrefs once in Start. After
 * that, OnTriggerEnter sets key flags when a Key-tagged object is touched. OnCollisionEnter turns
 * a held key into a pending gate-open flag, and Update consumes that flag by playing a sound and
 * lifting the gate. Gates and keys are matched only by comparing their material color with the
 * colors of the assigned materials.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Human : MonoBehaviour
{
    /// <summary>
    /// Only the color of each material is read, and OnCollisionEnter and OnTriggerEnter classify
    /// gates and keys by it. Dark blue pairs with key and gate 2, orange with 3, light blue with 4,
    /// green with 5, red with 6, purple with 7 and pink with 8. Gold pairs with the three golden
    /// keys and gate 1.
    /// </summary>
    public Material darkBlue;
    public Material lightBlue;
    public Material red;
    public Material green;
    public Material gold;
    public Material purple;
    public Material pink;
    public Material orange;

    /// <summary>
    /// Gate objects lifted by openGate; gate1 is the one whose opening loads ScareScene.
    /// </summary>
    public GameObject gate1;
    public GameObject gate2;
    public GameObject gate3;
    public GameObject gate4;
    public GameObject gate5;
    public GameObject gate6;
    public GameObject gate7;
    public GameObject gate8;

    public AudioSource collectSound;
    public AudioSource winSound;
    public AudioSource unlockDoorSound;

    public Text keyInfo;

    private Animator animator;
    /// <summary>
    /// Pending-open requests: set in OnCollisionEnter, then consumed and reset to false by Update.
    /// </summary>
    private bool gate1Open;
    private bool gate2Open;
    private bool gate3Open;
    private bool gate4Open;
    private bool gate5Open;
    private bool gate6Open;
    private bool gate7Open;
    private bool gate8Open;
    private bool hasKey2;
    private bool hasKey3;
    private bool hasKey4;
    private bool hasKey5;
    private bool hasKey6;
    private bool hasKey7;
    private bool hasKey8;
    private bool hasGoldenKey1;
    private bool hasGoldenKey2;
    private bool hasGoldenKey3;
    /// <summary>
    /// Counts golden key pickups to choose which golden flag to set; it starts at 0 on every load,
    /// whatever golden flags Start restored.
    /// </summary>
    private int amountOfGoldenKeys = 0;

    /// <summary>
    /// Movement speed in units per second, since Update multiplies it by Time.deltaTime.
    /// </summary>
    private int speedFactor = 25;

    // Start is called before the first frame update
    void Start()
    {
        animator = GetComponent<Animator>();

        // A flag is true only when the key exists and holds exactly 1; a missing key or any other
        // stored value gives false. A gate flag restored as true is acted on in the first Update,
        // so a stored gate1Open of 1 loads ScareScene at once.
        gate1Open = PlayerPrefs.HasKey("gate1Open") && PlayerPrefs.GetInt("gate1Open") == 1;
        gate2Open = PlayerPrefs.HasKey("gate2Open") && PlayerPrefs.GetInt("gate2Open") == 1;
        gate3Open = PlayerPrefs.HasKey("gate3Open") && PlayerPrefs.GetInt("gate3Open") == 1;
        gate4Open = PlayerPrefs.HasKey("gate4Open") && PlayerPrefs.GetInt("gate4Open") == 1;
        gate5Open = PlayerPrefs.HasKey("gate5Open") && PlayerPrefs.GetInt("gate5Open") == 1;
        gate6Open = PlayerPrefs.HasKey("gate6Open") && PlayerPrefs.GetInt("gate6Open") == 1;
        gate7Open = PlayerPrefs.HasKey("gate7Open") && PlayerPrefs.GetInt("gate7Open") == 1;
        gate8Open = PlayerPrefs.HasKey("gate8Open") && PlayerPrefs.GetInt("gate8Open") == 1;

        hasKey2 = PlayerPrefs.HasKey("hasKey2") && PlayerPrefs.GetInt("hasKey2") == 1;
        hasKey3 = PlayerPrefs.HasKey("hasKey3") && PlayerPrefs.GetInt("hasKey3") == 1;
        hasKey4 = PlayerPrefs.HasKey("hasKey4") && PlayerPrefs.GetInt("hasKey4") == 1;
        hasKey5 = PlayerPrefs.HasKey("hasKey5") && PlayerPrefs.GetInt("hasKey5") == 1;
        hasKey6 = PlayerPrefs.HasKey("hasKey6") && PlayerPrefs.GetInt("hasKey6") == 1;
        hasKey7 = PlayerPrefs.HasKey("hasKey7") && PlayerPrefs.GetInt("hasKey7") == 1;
        hasKey8 = PlayerPrefs.HasKey("hasKey8") && PlayerPrefs.GetInt("hasKey8") == 1;

        hasGoldenKey1 = PlayerPrefs.HasKey("hasGoldenKey1") && PlayerPrefs.GetInt("hasGoldenKey1") == 1;
        hasGoldenKey2 = PlayerPrefs.HasKey("hasGoldenKey2") && PlayerPrefs.GetInt("hasGoldenKey2") == 1;
        hasGoldenKey3 = PlayerPrefs.HasKey("hasGoldenKey3") && PlayerPrefs.GetInt("hasGoldenKey3") == 1;
    }

    // Update is called once per frame
    void Update()
    {
        bool walk = false;
        bool back = false;

        // Movement is along the local X axis. Holding Up and Down together cancels the translation
        // (+25 and -25 times deltaTime) but still sets walk and back.
        if (Input.GetKey(KeyCode.UpArrow))
        {
            this.transform.Translate(new Vector3(speedFactor * Time.deltaTime, 0, 0));
            walk = true;
        }
        if (Input.GetKey(KeyCode.DownArrow))
        {
            this.transform.Translate(new Vector3(-speedFactor * Time.deltaTime, 0, 0));
            walk = true;
            back = true;
        }

        animator.SetBool("WalksParam", walk);

        // Turning is a fixed 4 degrees per frame, not scaled by deltaTime. While Down is held the
        // sign flips, so each arrow turns the other way when reversing.
        if (Input.GetKey(KeyCode.LeftArrow))
        {
            this.transform.Rotate(new Vector3(0, back ? 4 : -4, 0));
        }
        if (Input.GetKey(KeyCode.RightArrow))
        {
            this.transform.Rotate(new Vector3(0, back ? -4 : 4, 0));
        }

        // Gate 1 is checked in its own if, apart from the chain below. No return follows
        // LoadScene, so the rest of this Update still runs.
        if (gate1Open)
        {
            winSound.Play();
            openGate(gate1);
            gate1Open = false;

            SceneManager.LoadScene("ScareScene");
        }
        // Only the first pending gate in this else-if chain opens per frame; if several flags are
        // set, the rest open on following frames, one per frame in order 2 to 8.
        if (gate2Open)
        {
            unlockDoorSound.Play();
            openGate(gate2);
            gate2Open = false;
        }
        else if (gate3Open)
        {
            unlockDoorSound.Play();
            openGate(gate3);
            gate3Open = false;
        }
        else if (gate4Open)
        {
            unlockDoorSound.Play();
            openGate(gate4);
            gate4Open = false;
        }
        else if (gate5Open)
        {
            unlockDoorSound.Play();
            openGate(gate5);
            gate5Open = false;
        }
        else if (gate6Open)
        {
            unlockDoorSound.Play();
            openGate(gate6);
            gate6Open = false;
        }
        else if (gate7Open)
        {
            unlockDoorSound.Play();
            openGate(gate7);
            gate7Open = false;
        }
        else if (gate8Open)
        {
            unlockDoorSound.Play();
            openGate(gate8);
            gate8Open = false;
        }
    }

    /// <summary>
    /// Raises the gate 15 units on world Y, and each call moves it again. Clearing the flag in
    /// Update keeps one unlock to one lift; a later collision while holding the key sets the flag
    /// and lifts it a further 15.
    /// </summary>
    void openGate(GameObject gate)
    {
        gate.transform.position = new Vector3(gate.transform.position.x, gate.transform.position.y + 15, gate.transform.position.z);
    }

    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == "Gate")
        {
            // Branches are tested in order, so if two assigned materials share a color the earlier
            // branch wins. Touching a gate without the matching key does nothing.
            Material material = collision.gameObject.GetComponent<MeshRenderer>().material;

            if (material.color == gold.color)
            {
                // Gate 1 needs all three golden keys; with only two of them the collision is
                // ignored.
                if (hasGoldenKey1 && hasGoldenKey2 && hasGoldenKey3)
                {
                    gate1Open = true;
                }
            }
            else if (material.color == darkBlue.color)
            {
                if (hasKey2)
                {
                    gate2Open = true;
                }
            }
            else if (material.color == orange.color)
            {
                if (hasKey3)
                {
                    gate3Open = true;
                }
            }
            else if (material.color == lightBlue.color)
            {
                if (hasKey4)
                {
                    gate4Open = true;
                }
            }
            else if (material.color == green.color)
            {
                if (hasKey5)
                {
                    gate5Open = true;
                }
            }
            else if (material.color == red.color)
            {
                if (hasKey6)
                {
                    gate6Open = true;
                }
            }
            else if (material.color == purple.color)
            {
                if (hasKey7)
                {
                    gate7Open = true;
                }
            }
            else if (material.color == pink.color)
            {
                if (hasKey8)
                {
                    gate8Open = true;
                }
            }
        }
    }

    void OnTriggerEnter(Collider collision)
    {
        if (collision.gameObject.tag == "Key")
        {
            // The sound plays for any Key-tagged object, even one whose color matches no branch;
            // such a key stays active and sets no flag.
            collectSound.Play();
            Material material = collision.gameObject.GetComponent<MeshRenderer>().material;

            if (material.color == gold.color)
            {
                // Pre-increment: the first golden key makes the count 1 and sets hasGoldenKey1,
                // the second 2, the third 3. A fourth or later reaches default and sets nothing,
                // though the key is still hidden and another square is added.
                switch (++amountOfGoldenKeys)
                {
                    case 1:
                        hasGoldenKey1 = true;
                        break;
                    case 2:
                        hasGoldenKey2 = true;
                        break;
                    case 3:
                        hasGoldenKey3 = true;
                        break;
                    default:
                        break;
                }

                // Deactivating the key stops it from firing this trigger again.
                collision.gameObject.SetActive(false);
                // Appends one rich-text colored square per pickup to the key display.
                keyInfo.text += "<color=yellow>■</color>";
            }
            else if (material.color == darkBlue.color)
            {
                hasKey2 = true;
                collision.gameObject.SetActive(false);
                keyInfo.text += "<color=blue>■</color>";
            }
            else if (material.color == orange.color)
            {
                hasKey3 = true;
                collision.gameObject.SetActive(false);
                keyInfo.text += "<color=orange>■</color>";
            }
            else if (material.color == lightBlue.color)
            {
                hasKey4 = true;
                collision.gameObject.SetActive(false);
                keyInfo.text += "<color=cyan>■</color>";
            }
            else if (material.color == green.color)
            {
                hasKey5 = true;
                collision.gameObject.SetActive(false);
                keyInfo.text += "<color=green>■</color>";
            }
            else if (material.color == red.color)
            {
                hasKey6 = true;
                collision.gameObject.SetActive(false);
                keyInfo.text += "<color=red>■</color>";
            }
            else if (material.color == purple.color)
            {
                hasKey7 = true;
                collision.gameObject.SetActive(false);
                keyInfo.text += "<color=purple>■</color>";
            }
            else if (material.color == pink.color)
            {
                hasKey8 = true;
                collision.gameObject.SetActive(false);
                keyInfo.text += "<color=magenta>■</color>";
            }
        }
    }
}
