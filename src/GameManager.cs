/*
 * Keeps player progress in static fields that survive scene loads, broadcasts changes through
 * valueChanged, and drives the menu flow. It opens the door on every third crystal. It also runs
 * the level-0 platform buttons: MovementController calls an Activate method while the player stays
 * on a button, and Update lets unpressed buttons rise and clears the pressed flags each frame.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// Carries a value name and its new value, and listeners filter by the name.
/// </summary>
public class ValueChangedEvent: UnityEvent<string, int> { }
public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Created in Awake, so listeners must subscribe in Start or later.
    /// </summary>
    public ValueChangedEvent valueChanged;

    //Top-Down Ministeps
    private float speed = 0.5f;
    /// <summary>
    /// These are the idle and pressed colours of the platform buttons.
    /// </summary>
    private Color lightBrown = new Color(0.87058824f, 0.72156864f, 0.5294118f);
    private Color darkBrown = new Color(0.54509807f, 0.27058825f, 0.07450981f);

    public Text buttonText;
    public Text menuText;

    public GameObject forwardButton;
    public GameObject backButton;
    public GameObject leftButton;
    public GameObject rightButton;

    private Material fBMaterial;
    private Material bBMaterial;
    private Material lBMaterial;
    private Material rBMaterial;

    private bool switchFB;
    private bool switchBB;
    private bool switchLB;
    private bool switchRB;

    /// <summary>
    /// buttonOffset is the buttons' rest height, and buttonBottom lies 0.14 below it.
    /// </summary>
    private float buttonOffset;
    private float buttonBottom;

    private MenuController gameMenu;

    private DoorController door;
    private PlatformController platform;

    private heartController heart;

    //Player's Status
    public static int playerLifes = 5;
    /// <summary>
    /// This is a per-scene copy of playerLifes. CountLifes lowers it and writes the result back to
    /// the static field.
    /// </summary>
    public int currentLifes;
    
    /// <summary>
    /// Static, so the count carries over between scenes. Awake adds this scene's currentCrystals to
    /// it.
    /// </summary>
    private static int crystalsCollected;

    /// <summary>
    /// Also used as the scene build index in Start_Level.
    /// </summary>
    private static int currentLevel = 1;
    public int currentCrystals;

    /// <summary>
    /// These guards keep the level and the life from being counted twice in one scene instance.
    /// </summary>
    private bool levelCounted;
    private bool lifeCounted;

    private void Awake()
    {
        valueChanged = new ValueChangedEvent();

        //Sammelt aktuell gesammelte Kristalle.
        crystalsCollected += currentCrystals;

        //Heart Canvas
        currentLifes = playerLifes;

        //Für das Heruntergehen der Knöpfe am Level 0
        buttonOffset = forwardButton.transform.position.y;
        // Awake reads forwardButton, so it must be assigned in every scene that has this
        // component.
        buttonBottom = buttonOffset - 0.14f;
    }

    // Start is called before the first frame update
    void Start()
    {
        // Button materials and the platform are set up only in scenes that contain
        // flying_platform.
        if (GameObject.Find("flying_platform"))
        {
            platform = GameObject.Find("flying_platform").GetComponent<PlatformController>();
            fBMaterial = forwardButton.GetComponent<Renderer>().material;
            fBMaterial.color = lightBrown;
            bBMaterial = backButton.GetComponent<Renderer>().material;
            bBMaterial.color = lightBrown;
            lBMaterial = leftButton.GetComponent<Renderer>().material;
            lBMaterial.color = lightBrown;
            rBMaterial = rightButton.GetComponent<Renderer>().material;
            rBMaterial.color = lightBrown;
        }

        // CountCrystals relies on this door reference.
        door = GameObject.Find("steintür").GetComponent<DoorController>();
        gameMenu = GetComponent<MenuController>();
        levelCounted = false;
        lifeCounted = false;
    }

    /// <summary>
    /// Level n starts with 3 × (n − 1) crystals, so level 3 starts with 6. Levels outside 1 to 5
    /// keep the current count.
    /// </summary>
    public void Start_Level()
    {
        if(currentLevel == 1)
        {
            crystalsCollected = 0;
        }
        if(currentLevel == 2)
        {
            crystalsCollected = 3;
        }
        if(currentLevel == 3)
        {
            crystalsCollected = 6;
        }
        if(currentLevel == 4)
        {
            crystalsCollected = 9;
        }
        if(currentLevel == 5)
        {
            crystalsCollected = 12;
        }

        // Undoes the pause that Next sets.
        Time.timeScale = 1;
        SceneManager.LoadScene(currentLevel);
    }

    //Menüfunktionen
    public void Retry()
    {
        // Retry is called every frame while the player is below y -40, and this guard costs only
        // one life per scene instance.
        if(lifeCounted == false)
        {
            CountLifes();
            lifeCounted = true;
        }
        
        gameMenu.OpenMenu();
        menuText.text = "Schade...";
        buttonText.text = "Erneut versuchen";
    }

    /// <summary>
    /// Lives reset to 5 and the game pauses until a menu button loads the next scene.
    /// </summary>
    public void Next()
    {
        if (levelCounted == false)
        {
            currentLevel++;
            levelCounted = true;
        }
        playerLifes = 5;
        Time.timeScale = 0;
        gameMenu.OpenMenu();
        menuText.text = "Level geschafft!";
        buttonText.text = "Nächstes Level";
    }

    /// <summary>
    /// LoadScene does not switch scenes at once, so the statics set after it are in place before
    /// the new scene starts.
    /// </summary>
    public void Back2Start()
    {
        crystalsCollected = 0;
        SceneManager.LoadScene(0);
        currentLevel = 1;
    }

    public void GoToGameOver()
    {
        SceneManager.LoadScene(7);
        currentLevel = 1;
        playerLifes = 5;
    }

    public void Quit()
    {
        Application.Quit();
    }

    /// <summary>
    /// Looks up Life Label on every call, which happens each frame. A value outside 1 to 5, such as
    /// 0, leaves the sprite unchanged.
    /// </summary>
    public void getLifes()
    {
        heart = GameObject.Find("Life Label").GetComponent<heartController>();
        if(playerLifes == 5)
        {
            heart.life5();
        }
        if(playerLifes == 4)
        {
            heart.life4();
        }
        if(playerLifes == 3)
        {
            heart.life3();
        }
        if(playerLifes == 2)
        {
            heart.life2();
        }
        if(playerLifes == 1)
        {
            heart.life1();
        }
    }

    /// <summary>
    /// Only crystalsCollected is readable here. Every other name, including playerLifes, returns
    /// -1.
    /// </summary>
    public int GetValue(string name)
    {
        switch (name) {
            case "crystalsCollected":
                return crystalsCollected;
            default:
                return -1;
        }
    }
    
    //Methoden zum Zählen
    public void CountLifes()
    {
        currentLifes--;
        playerLifes = currentLifes;
        if(playerLifes <= 0)
        {
            GoToGameOver();
        }
        valueChanged.Invoke("playerLifes", playerLifes);
    }

    /// <summary>
    /// The door opens at totals of 3, 6, 9 and so on. Because each level starts at a multiple of 3,
    /// the third crystal in a level reaches the next multiple.
    /// </summary>
    public void CountCrystals(GameObject crystalInstance)
    {
        crystalsCollected++;
        if (crystalsCollected % 3 == 0)
        {
            door.RotateDoor();
        }
        valueChanged.Invoke("crystalsCollected", crystalsCollected);
    }

    public void DestroyCrystals(GameObject crystalInstance)
    {
        Destroy(crystalInstance);
    }

    //Methode zum Abbau von Powerups
    public void DestroyPowerUp(GameObject powerUpInstance)
    {
        Destroy(powerUpInstance);
    }

    //Methoden zum Bewegen der Plattformmechanik am Level 0
    public void ActivateForwardButton()
    {
        // Called every physics step while the player stays on this button: it darkens this button,
        // resets the other three and moves the platform one step.
        fBMaterial.color = darkBrown;
        bBMaterial.color = lightBrown;
        lBMaterial.color = lightBrown;
        rBMaterial.color = lightBrown;
        platform.MovePlatform_Forward();

        if (forwardButton.transform.position.y > buttonBottom)
        {
            // Sinks the button at 1.25 units/s by moving it along local z while checking its world
            // y. Update raises it at 0.5 units/s.
            forwardButton.transform.Translate(0, 0, -speed * Time.deltaTime * 2.5f);
        }
        // Tells Update not to raise this button in the current frame.
        switchFB = true;
    }

    public void ActivateBackButton()
    {
        bBMaterial.color = darkBrown;
        fBMaterial.color = lightBrown;
        lBMaterial.color = lightBrown;
        rBMaterial.color = lightBrown;
        platform.MovePlatform_Back();

        if (backButton.transform.position.y > buttonBottom)
        {
            backButton.transform.Translate(0, 0, -speed * Time.deltaTime * 2.5f);
        }
        switchBB = true;
    }

    public void ActivateLeftButton()
    {
        lBMaterial.color = darkBrown;
        fBMaterial.color = lightBrown;
        bBMaterial.color = lightBrown;
        rBMaterial.color = lightBrown;
        platform.MovePlatform_Left();

        if (leftButton.transform.position.y > buttonBottom)
        {
            leftButton.transform.Translate(0, 0, -speed * Time.deltaTime * 2.5f);
        }
        switchLB = true;
    }

    public void ActivateRightButton()
    {
        rBMaterial.color = darkBrown;
        lBMaterial.color = lightBrown;
        fBMaterial.color = lightBrown;
        bBMaterial.color = lightBrown;
        platform.MovePlatform_Right();

        if (rightButton.transform.position.y > buttonBottom)
        {
            rightButton.transform.Translate(0, 0, -speed * Time.deltaTime * 2.5f);
        }
        switchRB = true;
    }

    //Kontinuierliche Methode
    void Update()
    {
        //Bewegung der Knöpfe am Level 0.
       if( forwardButton.transform.position.y <= buttonOffset && switchFB == false)
        {
            forwardButton.transform.Translate(0, 0, speed * Time.deltaTime);
        }
        if (backButton.transform.position.y <= buttonOffset && switchBB == false)
        {
            backButton.transform.Translate(0, 0, speed * Time.deltaTime);
        }
        if (leftButton.transform.position.y < buttonOffset && switchLB == false)
        {
            leftButton.transform.Translate(0, 0, speed * Time.deltaTime);
        }
        if (rightButton.transform.position.y < buttonOffset && switchRB == false)
        {
            rightButton.transform.Translate(0, 0, speed * Time.deltaTime);
        }

        // Cleared every frame, so a frame with no trigger-stay call lets the button rise a little.
        switchFB = false;
        switchBB = false;
        switchLB = false;
        switchRB = false;

        // Refreshes the heart display each frame.
        getLifes();
    }
}
