// Host: delivers the player's commands to the game as the engine would (buttons, mouse, keys) and
// prints what the game shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Commands
{
    /// <summary>Runs one command line; what it shows goes to output.</summary>
    public static void Run(string line, TextWriter output)
    {
        // Splitting on a null separator splits on any whitespace, and RemoveEmptyEntries drops the
        // gaps, so "  wait   30 " gives the two words "wait" and "30".
        string[] words = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        // Blank lines and lines whose first word starts with # are skipped, so a command file can
        // carry notes.
        if (words.Length == 0 || words[0].StartsWith("#"))
        {
            return;
        }
        // Command names are matched case-sensitively, and each case reads its arguments by
        // position, so a line with too few words throws from the array index.
        switch (words[0])
        {
            case "click":
                // The target has the form Type.Method. The optional third word is the method's one
                // argument.
                Click(words[1], words.Length > 2 ? words[2] : null);
                Engine.Frame();
                break;
            case "drag":
                Drag(ParseFloat(words[1]), ParseFloat(words[2]), ParseFloat(words[3]), ParseFloat(words[4]));
                break;
            case "key":
                // Enum.Parse takes the KeyCode member name exactly and throws on an unknown name.
                // Engine.Frame is called once with the key held and once after release, so the
                // press and release fall in separate frames.
                var key = Enum.Parse<KeyCode>(words[1]);
                Input.SetKey(key, true);
                Engine.Frame();
                Input.SetKey(key, false);
                Engine.Frame();
                break;
            case "jump":
                // The jump button is held across ten frames before release, then one more frame
                // runs with it up.
                Input.SetButton("Jump", true);
                Engine.Frames(10);
                Input.SetButton("Jump", false);
                Engine.Frame();
                break;
            case "wait":
                Engine.Frames(int.Parse(words[1]));
                break;
            case "print":
                output.WriteLine(State());
                break;
            case "texts":
                // Lists each Text on an active object as "objectName = text". Under the canvas
                // these names are the field names that GameScene.Wire gave them.
                foreach (var text in Live<Text>())
                {
                    output.WriteLine(text.gameObject.name + " = " + text.text);
                }
                break;
            default:
                output.WriteLine("unknown command: " + line);
                break;
        }
    }

    static float ParseFloat(string s)
    {
        // The invariant culture makes "1.5" parse the same on any machine locale.
        return float.Parse(s, CultureInfo.InvariantCulture);
    }

    /// <summary>A button press: the public method its OnClick names, with its constant argument.</summary>
    public static void Click(string target, string arg)
    {
        string[] parts = target.Split('.');
        // The type is matched by its short Name only. The first live component in Engine.Objects
        // order wins, and First throws if none matches.
        var component = Live<MonoBehaviour>().First(c => c.GetType().Name == parts[0]);
        // Overloads are told apart only by parameter count: zero without an argument, one with it.
        var method = component.GetType().GetMethods().First(m => m.Name == parts[1] && m.GetParameters().Length == (arg == null ? 0 : 1));
        // The word is converted to int only when the parameter is int. Any other parameter type
        // receives the raw string.
        object[] args = arg == null ? new object[0] : new[] { method.GetParameters()[0].ParameterType == typeof(int) ? (object)int.Parse(arg) : arg };
        method.Invoke(component, args);
    }

    /// <summary>Mouse pressed at (x1, y1), moved to (x2, y2) over a few frames, released, and the shot let fly.</summary>
    public static void Drag(float x1, float y1, float x2, float y2)
    {
        // The button goes down at the start point and one frame runs before any movement.
        Input.SetMousePosition(new Vector3(x1, y1, 0));
        Input.SetMouseButton(0, true);
        Engine.Frame();
        for (int i = 1; i <= 5; i++)
        {
            // Five equal steps end exactly on the target. For example, x1 = 0 and x2 = 10 gives 2,
            // 4, 6, 8, 10.
            Input.SetMousePosition(new Vector3(x1 + (x2 - x1) * i / 5, y1 + (y2 - y1) * i / 5, 0));
            Engine.Frame();
        }
        Input.SetMouseButton(0, false);
        // Five frames after release give the game time to act on the let-go.
        Engine.Frames(5);
    }

    /// <summary>Components on objects that are in play (prefabs are not).</summary>
    public static IEnumerable<T> Live<T>() where T : Component
    {
        // Objects under the inactive Prefabs root are not activeInHierarchy, so templates are
        // never counted. GetComponents<T> also returns subclasses of T.
        return Engine.Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<T>());
    }

    static string Count<T>(Func<T, string> kind) where T : Component
    {
        // Gives "key=count" pairs in order of first appearance. When nothing is live it gives an
        // empty string.
        var groups = Live<T>().GroupBy(kind).Select(g => g.Key + "=" + g.Count());
        return string.Join(" ", groups);
    }

    public static string State()
    {
        var m = Manager.instance;
        var d = DataManager.instance;
        var p = Player.instance;
        var lines = new List<string>();
        // In Endless, curTime is shown as distance. Other modes show it as time, with the arrows
        // still allowed to miss.
        string clock = m.mode == Mode.Endless
            ? $"distance={d.curTime:0.0} curLevel={d.curLevel}"
            : $"time={d.curTime:0.0} missLeft={d.curMissArrow}";
        // maxHp is indexed by the chosen hero, m.player.
        lines.Add($"mode={m.mode} running={m.isGameRun} hp={p.curHp}/{p.maxHp[m.player]} coins={p.coin} {clock} level={p.level} hero={m.player} timeScale={Time.timeScale:0.##}");
        lines.Add($"power-ups: shield={p.isShield} bomb={p.isBombArrow} triple={p.isTrippleArrow} | owned: slowDown={p.countSlowDown} bomb={p.countBombArrow} triple={p.countTrippleArrow} shield={p.countShield}");
        lines.Add($"run: kills={p.killCount} combo={p.combo} maxCombo={p.maxCombo} coinsWon={p.coinWon} hero at ({p.transform.position.x:0.00}, {p.transform.position.y:0.00})");
        if (m.mode == Mode.Endless && d.missions != null)
        {
            foreach (var mission in d.missions)
            {
                string type = mission.typeMission.ToString();
                // Player fields are looked up as "isCount" or "count" plus the mission type name.
                // A missing field prints as empty, because null interpolates to nothing.
                lines.Add($"mission {type}: counting={Read(p, "isCount" + type)} left={Read(p, "count" + type)}");
            }
        }
        // Creeps that are not alive get their own group, so "NormalCreep=2
        // NormalCreep(asleep/dead)=1" separates them.
        lines.Add("creeps: " + Count<CreepController>(c => c.GetType().Name + (c.isAlive ? "" : "(asleep/dead)")));
        lines.Add("items: " + Count<Item>(i => i.GetType().Name));
        lines.Add("arrows: " + Count<ArrowController>(a => a.ownArrow.ToString()) + " bullets=" + Live<BulletController>().Count() + " hints=" + Live<Transform>().Count(t => t.tag == "HintFire"));
        // "(Clone)", which Unity appends to instantiated copies, is stripped so copies group under
        // their prefab's name.
        lines.Add("platforms: " + Count<PlatformController>(t => t.gameObject.name.Replace("(Clone)", "")));
        return string.Join(Environment.NewLine, lines);
    }

    static object Read(object target, string field)
    {
        // GetField with no binding flags finds only public fields. A name that is not found yields
        // null instead of throwing.
        return target.GetType().GetField(field)?.GetValue(target);
    }
}
