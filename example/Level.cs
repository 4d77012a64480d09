/*
 * Builds the whole level in its constructor. Thing puts each object into the engine's scene with a
 * place, a tag and a collider. The scripts are then joined to each other and to the shared input
 * actions through their public fields. The host keeps this class's fields to drive the game and
 * read its state. Building order is scene order, which is the order in which searches by tag and
 * name find objects.
 */
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;

/// <summary>
/// The level, built in code as a scene would hold it, with every script joined through its
/// public fields. Art is blank placeholders.
/// </summary>
public class Level
{
    /// <summary>
    /// The floor's half width along x and z; the ball rests 0.5 above its y.
    /// </summary>
    public const float floorSize = 10;

    /// <summary>
    /// The host holds and performs these actions, and the scripts given them below read them. Until
    /// a script enables an action, Perform does nothing and ReadValue gives the default.
    /// </summary>
    public InputAction move = new InputAction();
    public InputAction jump = new InputAction();
    public InputAction camLock = new InputAction();
    public InputAction camMode = new InputAction();
    public InputAction camMovement = new InputAction();
    public InputAction enableMovement = new InputAction();

    public GameManager gameManager;
    public GameObject floor;
    public GameObject ball;
    public Rigidbody body;
    public Transform view;
    public GameObject menu;
    public Text menuText;
    public Text buttonText;
    public Text counter;
    public Image heart;
    public GameObject[] plates;
    public Transform platform;
    public Transform door;
    public Transform spikes;
    public Transform copter;
    public CannonController cannon;
    public (string name, AudioSource source)[] sounds;

    public Level()
    {
        // The host sends this object's collider to the ball on landing. It uses this position with
        // floorSize to keep the ball up.
        floor = Thing("floor", 0, 0, 0, "Environment");
        // Starts at y 1, above the 0.5 where the host's floor step holds it.
        ball = Thing("Player", 0, 1, 0);
        body = ball.AddComponent<Rigidbody>();
        ball.AddComponent<Renderer>();

        // Placed 5 above and 7 behind the ball's start. It gets the ball as its target and the
        // three camera actions.
        CameraController camera = Thing("Main Camera", 0, 6, -7).AddComponent<CameraController>();
        camera.target = ball.transform;
        camera.camMode = camMode;
        camera.camMovement = camMovement;
        camera.enableMovement = enableMovement;
        view = camera.transform;

        GameObject manager = Thing("GameManager", 0, 0, 0);
        gameManager = manager.AddComponent<GameManager>();
        menu = Thing("Menu", 0, 0, 0);
        manager.AddComponent<MenuController>().gameMenu = menu;
        // Each text is kept both here, for Show, and in GameManager.
        gameManager.menuText = menuText = Thing("menuText", 0, 0, 0).AddComponent<Text>();
        gameManager.buttonText = buttonText = Thing("buttonText", 0, 0, 0).AddComponent<Text>();
        // The plates are turned so that their own z axis points up, as GameManager moves them.
        plates = new[] { Thing("forwardButton", -3, 0.1f, 5, "MoveForward"), Thing("backButton", -1, 0.1f, 5, "MoveBack"),
            Thing("leftButton", 1, 0.1f, 5, "MoveLeft"), Thing("rightButton", 3, 0.1f, 5, "MoveRight") };
        foreach (GameObject plate in plates)
        {
            plate.transform.rotation = Quaternion.Euler(-90, 0, 0);
            plate.AddComponent<Renderer>();
        }
        // The plate order in the array matches these four fields and the four tags that the host's
        // stay command looks up.
        gameManager.forwardButton = plates[0];
        gameManager.backButton = plates[1];
        gameManager.leftButton = plates[2];
        gameManager.rightButton = plates[3];
        platform = Thing("flying_platform", 0, 3, 12).AddComponent<PlatformController>().transform;

        // Turned 270 degrees about z, the door opens by about 110 degrees.
        GameObject stoneDoor = Thing("steintür", 0, 1.5f, 15);
        // This turn gives the quaternion a z part of sin 135°, about 0.707, which is what Show
        // prints as the door's rotation z at the start.
        stoneDoor.transform.rotation = Quaternion.Euler(0, 0, 270);
        stoneDoor.AddComponent<DoorController>();
        door = stoneDoor.transform;

        GameObject lifeLabel = Thing("Life Label", 0, 0, 0);
        heart = lifeLabel.AddComponent<Image>();
        heartController hearts = lifeLabel.AddComponent<heartController>();
        // Show prints the name of whichever sprite the Image holds, or none.
        hearts.heart1 = new Sprite("heart1");
        hearts.heart2 = new Sprite("heart2");
        hearts.heart3 = new Sprite("heart3");
        hearts.heart4 = new Sprite("heart4");
        hearts.heart5 = new Sprite("heart5");
        GameObject crystalLabel = Thing("Crystal Label", 0, 0, 0);
        counter = crystalLabel.AddComponent<Text>();
        FieldController field = crystalLabel.AddComponent<FieldController>();
        field.gameManager = gameManager;
        field.valueName = "crystalsCollected";

        MovementController player = ball.AddComponent<MovementController>();
        player.gameManager = gameManager;
        player.move = move;
        player.jump = jump;
        player.camLock = camLock;
        player.cameraTarget = view;
        // The ball carries three separate sources, one per sound, and each is also listed in
        // sounds.
        player.jumpSound = ball.AddComponent<AudioSource>();
        player.crystalSound = ball.AddComponent<AudioSource>();
        player.powerUpSound = ball.AddComponent<AudioSource>();

        Thing("tar", -6, 0, 0, "Tar");
        Thing("finish", 0, 0, 9, "Finish");
        Thing("enemy", 6, 0.5f, 0, "Enemy");
        Thing("powerUp", -3, 1, -3, "powerUp");
        // Makes crystal1, crystal2 and crystal3 at x 2, 4 and 6, all tagged Collectible. A search
        // by that tag finds the first of them still active.
        for (int i = 1; i <= 3; i++)
        {
            Thing("crystal" + i, 2 * i, 1, -3, "Collectible");
        }

        cannon = Thing("cannon", -8, 1, 8).AddComponent<CannonController>();
        // The prefab is out of the scene, so Show's search by name finds only copies made from it.
        cannon.cannonBallPrefab = Prefab("cannonball");
        BulletController tower = Thing("cannon tower", 8, 1, 8).AddComponent<BulletController>();
        tower.bulletPrefab = Prefab("bullet");
        tower.cannonTower = Thing("tower", 8, 1, 8);
        tower.playerTarget = ball.transform;
        tower.spawnPoint = Thing("spawn point", 8, 2, 8).transform;

        spikes = Thing("spikes", 4, 0, -6).AddComponent<SpikeController>().transform;
        spikes.rotation = Quaternion.Euler(-90, 0, 0);
        CopterController rotor = Thing("copter", 3, 4, -5).AddComponent<CopterController>();
        // The pivot stands 3 away from the copter along x, at the same height.
        rotor.pivot = Thing("pivot", 0, 4, -5);
        copter = rotor.transform;

        // Pairs each AudioSource with the name Show prints while that source is playing.
        sounds = new[] { ("jump", player.jumpSound), ("crystal", player.crystalSound), ("powerUp", player.powerUpSound),
            ("door", stoneDoor.AddComponent<AudioSource>()), ("cannon", cannon.gameObject.AddComponent<AudioSource>()),
            ("tower", tower.gameObject.AddComponent<AudioSource>()) };
    }

    /// <summary>
    /// An object at a place, with a tag and a collider to touch.
    /// </summary>
    private static GameObject Thing(string name, float x, float y, float z, string tag = "Untagged")
    {
        GameObject thing = new GameObject(name);
        thing.tag = tag;
        thing.transform.position = new Vector3(x, y, z);
        // Every object made here has a collider, so the host's GetComponent<Collider> on it is not
        // null.
        thing.AddComponent<Collider>();
        return thing;
    }

    /// <summary>
    /// A prefab with a body: an asset, so it is taken out of the scene, and only its copies play.
    /// </summary>
    private static GameObject Prefab(string name)
    {
        GameObject prefab = new GameObject(name);
        prefab.AddComponent<Rigidbody>();
        // Destroy only takes it out of the scene's list, so Engine no longer steps its Rigidbody.
        // The object itself remains for Instantiate to copy, body included.
        Object.Destroy(prefab);
        return prefab;
    }
}
