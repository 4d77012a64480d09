/*
 * Shows one GameManager value, chosen by valueName, in a UI Text. It reads the value once in Start
 * and then updates it from valueChanged events carrying that name.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class FieldController : MonoBehaviour
{
    public GameManager gameManager;
    public string valueName;
    private Text textComp;
    // Start is called before the first frame update
    void Start()
    {
        textComp = GetComponent<Text>();
        // GetValue returns -1 for any name other than crystalsCollected.
        textComp.text = gameManager.GetValue(valueName).ToString();

        // The event exists by now because GameManager creates it in Awake.
        gameManager.valueChanged.AddListener(UpdateText);
    }

    void UpdateText(string name, int value)
    {
        if(name == valueName)
        {
            textComp.text = value.ToString();
        }
    }
}
