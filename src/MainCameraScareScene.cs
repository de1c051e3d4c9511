using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Scare-scene controller that reveals a quit button after a delay.
/// </summary>
public class MainCameraScareScene : MonoBehaviour
{
    public Button cancelButton;

    // Start is called before the first frame update
    void Start()
    {
        // Invoke looks up the method by name, so renaming showCancelButton breaks this silently.
        Invoke("showCancelButton", 3);
    }

    // Update is called once per frame
    void Update()
    {
    }

    void showCancelButton()
    {
        // Assumes the button starts inactive in the scene.
        cancelButton.gameObject.SetActive(true);
    }

    public void OnCancelButtonClick()
    {
        Application.Quit();
    }
}
