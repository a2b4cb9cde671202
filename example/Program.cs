// The host: loads the scene and runs it, reading its events from standard input, one a line,
// and printing the game's state after each (see README).
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

// Reads game events from standard input and drives the scene with them, printing one state line
// after each event. It first sets the invariant culture so that float.Parse and the F2 formats use
// a dot on any machine. It then loads the scene, prints its starting state, and loops over input
// lines, passing each line's words to Run and printing State afterwards. A line that fails to
// parse, or that starts with an unknown word, is reported and skipped, and no state is printed for
// it. An exception thrown inside a game method called through reflection arrives as a
// TargetInvocationException; it is not caught, so it ends the program.
CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
Scene scene = Scene.Load();
Console.WriteLine(State());
// The loop ends at end of input, when ReadLine returns null.
for (string line; (line = Console.ReadLine()) != null;)
{
    // Repeated spaces are dropped, so "wait  2" still gives two words. An empty line gives no
    // words, so words[0] throws and the line is reported as skipped.
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    try
    {
        Run(words);
        Console.WriteLine(State());
    }
    catch (Exception exception) when (exception is not TargetInvocationException)
    {
        Console.WriteLine($"can't read '{line}', skipped");
    }
}

void Run(string[] words)
{
    // Splits the second word on dots, so "GameManager.round" gives ["GameManager", "round"]. This
    // runs for every command, but only press and set read it.
    string[] names = words.Length > 1 ? words[1].Split('.') : null;
    switch (words[0])
    {
        case "wait":
            // The argument is parsed as a float, so "wait 1.5" passes 1.5 to PlayerLoop.Step.
            PlayerLoop.Step(Number(words[1]));
            break;
        case "touch":
        case "move":
            // Both touch and move hold the pointer down at the given screen x, with y fixed at a
            // quarter of the screen height (480 for the 1920-pixel screen that Scene sets).
            Input.Touch(true, new Vector3(Number(words[1]), Screen.height / 4f));
            break;
        case "release":
            // Lifts the pointer at the position it last had.
            Input.Touch(false, Input.mousePosition);
            break;
        case "press":
            Type buttonOwner = GameType(names[0]);
            // Calls a public parameterless method on the first scene object of the named type; for
            // example, "press DialogUI.PressYesButton" answers yes in the dialog.
            buttonOwner.GetMethod(names[1]).Invoke(Object.FindObjectOfType(buttonOwner), null);
            break;
        case "hit":
            // The second and third words are object names, each looked up with GameObject.Find.
            PlayerLoop.Contact(GameObject.Find(words[1]), GameObject.Find(words[2]));
            break;
        case "set":
            Type owner = GameType(names[0]);
            // Single throws when the name matches no public member or matches several, and that
            // line is then skipped.
            MemberInfo member = owner.GetMember(names[1], BindingFlags.Public | BindingFlags.Static | BindingFlags.Instance).Single();
            // A static field, or a property with a static setter, is set with a null target; any
            // other member is set on the first scene object of the owner type.
            object target = member is FieldInfo { IsStatic: true } || member is PropertyInfo { SetMethod.IsStatic: true } ? null : Object.FindObjectOfType(owner);
            // The text is converted to the member's type: "set GameManager.round 3" stores the int
            // 3, and an enum value is parsed by its member name.
            if (member is FieldInfo field) field.SetValue(target, Value(words[2], field.FieldType));
            else ((PropertyInfo)member).SetValue(target, Value(words[2], ((PropertyInfo)member).PropertyType));
            break;
        case "pref":
            // For example, "pref LevelNo 4" writes the integer 4 under the key LevelNo.
            PlayerPrefs.SetInt(words[1], int.Parse(words[2]));
            break;
        default:
            throw new FormatException();
    }
}

float Number(string word) => float.Parse(word);

// Finds a type by its simple name in the assembly that holds GameManager. First throws when no
// type matches, so the line is skipped.
Type GameType(string name) => typeof(GameManager).Assembly.GetTypes().First(t => t.Name == name);

object Value(string word, Type type) => type.IsEnum ? Enum.Parse(type, word) : Convert.ChangeType(word, type);

string State()
{
    MainUI ui = scene.mainUI;
    // Lists only the panels whose canvas group is interactable, by short name, in this fixed
    // order.
    string panels = string.Join(" ", new (string, CanvasGroup)[]
    {
        ("pause", ui.pauseUI.canvasGroup), ("admin", ui.adminUI.canvasGroup), ("dialog", ui.dialogUI.canvasGroup),
        ("upgrades", ui.incUpgradeUI.canvasGroup), ("revive", scene.gameManager.reviveUI.canvasGroup)
    }.Where(panel => panel.Item2.interactable).Select(panel => panel.Item1));
    // A message is printed only while its canvas group is visible at all, meaning alpha above
    // zero.
    string message = ui.messageTextCG.alpha > 0 ? $" message \"{ui.messageText.text}\"" : "";
    string action = ui.actionMessageCanvasGroup.alpha > 0 ? $" action \"{ui.actionMessageText.text}\"" : "";
    Ball ball = scene.ball;
    // Newlines in any printed text are escaped, so each state stays on one output line.
    return ($"t={Time.time:F2} {(ui.isShowingStartScreen ? "start screen" : "play")} [{panels}]{message}{action}"
        + $" | player x={scene.player.transform.position.x:F2}{Life(scene.player)}{(scene.player.hasShield ? " shield" : "")}"
        + $" | enemy x={scene.enemy.transform.position.x:F2}{Life(scene.enemy)}"
        + $" | ball {ball.gameObject.tag} power={ball.power}{(ball.isSureKill ? " sure kill" : "")}"
        + $" | \"{ui.specialShotChargeText.text}\" fill={ui.specialShotChargeFillLeft.fillAmount * 2:F2}"
        + $" | level {ui.currentLevelText.text}>{ui.nextLevelText.text} progress={ui.levelProgressFill.fillAmount:F2}"
        + $" | coins={ui.coinsText.text} lives={ui.purchaseController.extraLifeCount} sound={ui.audioManager.soundOn} haptic={HapticFeedback.On} timeScale={Time.timeScale:F2}").Replace("\n", "\\n");
}

string Life(Actor actor) => actor.isAlive ? " alive" : " dead";
