// The host's scene: what the game's Unity scene holds, made of the real classes and wired as the
// scene wires them. Program runs it; the tests load it too. Art and sounds are blank placeholders.
using System;
using System.Reflection;
using PowerUps;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Builds the game's scene in code: it creates GameObjects, adds the real game components to them,
/// and assigns the references between components. Load clears PlayerLoop, then calls Build, then
/// calls PlayerLoop.Load. Awakes such as those of AdManager, AudioManager and ColorManager set
/// static Instance fields, so they should see every reference already wired. Fill and Part give
/// each unset public Unity-object field a placeholder child or asset, so game code that touches
/// sprites, texts, canvas groups or particles finds an object there. The public fields expose the
/// main parts to Program and to the tests.
/// </summary>
public class Scene
{
    public GameManager gameManager;
    public MainUI mainUI;
    public Player player;
    public Enemy enemy;
    public Ball ball;

    // Builds the scene on a fresh player and runs every Awake; Starts come with the first frame.
    public static Scene Load()
    {
        PlayerLoop.Clear();
        Scene scene = new Scene();
        scene.Build();
        // PlayerLoop.Load runs only after Build has set every reference, so no Awake sees a
        // half-wired scene.
        PlayerLoop.Load();
        return scene;
    }

    private void Build()
    {
        // The screen is fixed at 1080 by 1920 portrait; Program derives its touch y from this
        // height.
        Screen.width = 1080;
        Screen.height = 1920;
        Make<Camera>("Main Camera").gameObject.AddComponent<CameraResizer>();

        GameObject game = new GameObject("Game");
        gameManager = game.AddComponent<GameManager>();
        ColorManager colorManager = game.AddComponent<ColorManager>();
        AudioManager audioManager = game.AddComponent<AudioManager>();
        audioManager.audioSource = game.AddComponent<AudioSource>();
        // The audioSource field is assigned before Fill, so Fill keeps it and gives placeholders
        // only to the clip fields.
        Fill(audioManager);
        game.AddComponent<TestManager>();
        game.AddComponent<TimeScaleManager>();
        game.AddComponent<AdManager>();
        gameManager.achievementManager = game.AddComponent<AchievementManager>();
        PurchaseController purchaseController = game.AddComponent<PurchaseController>();
        // One SkinManager is shared by GameManager and ColorManager, so ColorManager.PlayerColor
        // reads the same skins list the game uses.
        gameManager.skinManager = colorManager.skinManager = game.AddComponent<SkinManager>();
        // Two skins are defined; only the first is owned.
        gameManager.skinManager.skins = new[]
        {
            new Skin { color = new Color(0.2f, 0.6f, 1f), IsOwned = true, bodySprite = new Sprite() },
            new Skin { color = Color.yellow, accentBehind = true, idleAnimationPeriod = 1.5f, bodySprite = new Sprite() }
        };
        gameManager.upgradeManager = game.AddComponent<UpgradeManager>();
        gameManager.upgradeManager.gameManager = gameManager;

        ball = Make<Ball>("Ball");
        // The rigidbody is assigned before Fill, so it stays the one on the ball's own object.
        // Otherwise Fill would give the field a blank child instead.
        ball.ballRigidBody = ball.gameObject.AddComponent<Rigidbody2D>();
        ball.gameObject.AddComponent<CircleCollider2D>();
        Fill(ball);

        // The player's rig is placed at y -2.9 and the enemy's at 2.9, so the player stands below
        // the enemy. Their hands are tagged PlayerHand and EnemyHand.
        player = gameManager.player = MakeActor<Player>("Player", -2.9f, "PlayerHand");
        enemy = gameManager.enemy = MakeActor<Enemy>("Enemy", 2.9f, "EnemyHand");
        player.enemy = enemy;
        player.upgradeManager = gameManager.upgradeManager;
        // The input controllers are added to the player's own object. Fill skips MonoBehaviour
        // fields, so these must be wired here.
        player.inputController = player.gameObject.AddComponent<HDeltaInputController>();
        player.throwInputController = player.gameObject.AddComponent<ThrowInputController>();
        player.throwInputController.player = player;
        player.crosshair = Make<Crosshair>("Crosshair");
        Fill(player.crosshair);

        mainUI = gameManager.mainUI = Make<MainUI>("MainUI");
        mainUI.gameManager = gameManager;
        mainUI.audioManager = audioManager;
        mainUI.purchaseController = purchaseController;
        mainUI.pauseUI = Panel<PauseUI>();
        mainUI.pauseUI.gameManager = gameManager;
        mainUI.adminUI = Panel<AdminUI>();
        mainUI.dialogUI = Panel<DialogUI>();
        mainUI.incUpgradeUI = Panel<IncUpgradeUI>();
        gameManager.reviveUI = Panel<ReviveUI>();
        gameManager.reviveUI.player = player;
        Fill(mainUI);
        mainUI.specialShotChargeFillLeft.fillAmount = mainUI.specialShotChargeFillRight.fillAmount = 0;

        SpecialShotChargeUp chargeUp = Make<SpecialShotChargeUp>("SpecialShotChargeUp");
        chargeUp.gameObject.AddComponent<CircleCollider2D>().isTrigger = true;
        Fill(chargeUp);
        // The charge-up object serves only as an inactive template; GameManager clones it with
        // Instantiate when a charge-up drops.
        chargeUp.gameObject.SetActive(false);
        gameManager.specialShotChargeUpPrefab = chargeUp;

        // Places a wall tagged PlayerWall at y -5, below the player.
        Make<Collider2D>("PlayerWall", "PlayerWall").transform.position = new Vector3(0, -5);

        TutorialController tutorial = Make<TutorialController>("Tutorial");
        tutorial.mainUI = mainUI;
        // Creates two trigger targets, TutorialTarget1 and TutorialTarget2, each pointing back to
        // the tutorial.
        tutorial.targets = new TutorialTarget[2];
        for (int i = 0; i < 2; i++)
        {
            TutorialTarget target = tutorial.targets[i] = Make<TutorialTarget>("TutorialTarget" + (i + 1));
            target.gameObject.AddComponent<CircleCollider2D>().isTrigger = true;
            target.tutorialController = tutorial;
            Fill(target);
        }
    }

    /// <summary>
    /// y positions the rig, not the actor. The actor stays at local zero, which is also where
    /// ResetActor puts it back.
    /// </summary>
    private T MakeActor<T>(string name, float y, string handTag) where T : Actor
    {
        T actor = Make<T>(name, name);
        actor.transform.parent = new GameObject(name + "Rig").transform;
        actor.transform.parent.position = new Vector3(0, y);
        actor.gameObject.AddComponent<CircleCollider2D>();
        actor.actorRigidBody = actor.gameObject.AddComponent<Rigidbody2D>();
        actor.gameManager = gameManager;
        actor.ball = ball;
        actor.leftHand = MakeHand(actor, HandSide.Left, handTag);
        actor.rightHand = MakeHand(actor, HandSide.Right, handTag);
        // Fill runs last, after the rigidbody and hands are set, so only the sprites, the tracker
        // and the particle fields get placeholders.
        Fill(actor);
        return actor;
    }

    private static Hand MakeHand(Actor actor, HandSide handSide, string tag)
    {
        // The hand is named after its side, for example "LeftHand", and is made a child of the
        // actor so it moves with it.
        Hand hand = Make<Hand>(handSide + "Hand", tag);
        hand.transform.parent = actor.transform;
        hand.handSide = handSide;
        hand.spriteRenderer = hand.gameObject.AddComponent<SpriteRenderer>();
        hand.handCollider = hand.gameObject.AddComponent<CircleCollider2D>();
        hand.handCollider.isTrigger = true;
        hand.gameObject.AddComponent<HandCollisionController>().hand = hand;
        return hand;
    }

    private static T Panel<T>() where T : MonoBehaviour
    {
        // The panel object is named after its type, for example "PauseUI"; Fill then gives it a
        // hidden canvas group.
        T panel = Make<T>(typeof(T).Name);
        Fill(panel);
        return panel;
    }

    private static T Make<T>(string name, string tag = "Untagged") where T : Component
    {
        return new GameObject(name) { tag = tag }.AddComponent<T>();
    }

    // Fills each empty public field of a part (sprites, texts, images, canvas groups, particles,
    // objects; two of each for an array) with a blank child object or asset. Canvas groups and
    // the special shot bar start hidden and empty, as the scene has them.
    private static void Fill(Component owner)
    {
        foreach (FieldInfo field in owner.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            Type type = field.FieldType.IsArray ? field.FieldType.GetElementType() : field.FieldType;
            // Skips fields already set, non-Unity-object types, and MonoBehaviour types, which are
            // other game scripts that Build must wire itself.
            if (field.GetValue(owner) != null || !typeof(Object).IsAssignableFrom(type) || typeof(MonoBehaviour).IsAssignableFrom(type))
            {
                continue;
            }
            // An array field gets two elements and any other field gets one; for example, an
            // AudioClip field gets one clip.
            Array parts = Array.CreateInstance(type, field.FieldType.IsArray ? 2 : 1);
            for (int i = 0; i < parts.Length; i++)
            {
                parts.SetValue(Part(type, field.Name, owner.transform), i);
            }
            field.SetValue(owner, field.FieldType.IsArray ? parts : parts.GetValue(0));
        }
    }

    private static Object Part(Type type, string name, Transform parent)
    {
        // Assets that are neither GameObjects nor components, such as sprites and clips, are
        // created with their parameterless constructor and get no scene object.
        if (type != typeof(GameObject) && !typeof(Component).IsAssignableFrom(type))
        {
            return (Object)Activator.CreateInstance(type);
        }
        // The child object is named after the field and placed under the owner.
        GameObject part = new GameObject(name);
        part.transform.parent = parent;
        if (type == typeof(GameObject) || typeof(Transform).IsAssignableFrom(type))
        {
            // For a GameObject or Transform field, the child or its transform is returned with no
            // component added.
            return type == typeof(GameObject) ? part : part.transform;
        }
        Component component = part.AddComponent(type);
        if (component is CanvasGroup group)
        {
            CanvasHelper.Hide(group);
        }
        return component;
    }
}
