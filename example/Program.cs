// The host's part: builds the scene, then reads input lines to the end. Each line is one event of
// the host, then one frame at 60 a second, then the screen printed as text.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
if (args.Length == 2)
{
    Screen.width = int.Parse(args[0]);
    Screen.height = int.Parse(args[1]);
}
string[] buttons = { "Click1vs1Button", "Click1vsComButton", "ClickRedButton", "ClickBlueButton", "Pause", "Resume", "ClickHomeButton", "ClickRateButton" };
GameplayController controller = Scene.Build();
Engine.Frame(1 / 60f);
Print();

string line;
while ((line = Console.ReadLine()) != null)
{
    string[] words = line.Trim().Split(' ', 2);
    string rest = words.Length > 1 ? words[1] : "";
    string[] names = rest.Split(", ");
    string[] point = rest.Split(' ');
    if (words[0] == "click" && buttons.Contains(rest))
    {
        typeof(GameplayController).GetMethod(rest).Invoke(controller, null);
    }
    else if (words[0] == "key" && (rest == "D" || rest == "K"))
    {
        Input.Press(Enum.Parse<KeyCode>(rest));
    }
    else if (words[0] == "touch" && point.Length == 2 && float.TryParse(point[0], out float x) && float.TryParse(point[1], out float y))
    {
        Input.Tap(new Vector2(x, y));
    }
    else if ((words[0] == "trigger" || words[0] == "collide") && names.Length == 2 && GameObject.Find(names[0]) && GameObject.Find(names[1]))
    {
        if (words[0] == "trigger")
        {
            Physics2D.Trigger(GameObject.Find(names[0]), GameObject.Find(names[1]));
        }
        else
        {
            Physics2D.Collide(GameObject.Find(names[0]), GameObject.Find(names[1]));
        }
    }
    else if (words[0] == "wait" && float.TryParse(rest, out float seconds))
    {
        // wait runs its own frames.
        for (int i = 0; i < Math.Round(seconds * 60); i++)
        {
            Engine.Frame(1 / 60f);
        }
        Print();
        continue;
    }
    else
    {
        Console.WriteLine("Lines: click " + string.Join("|", buttons) + "; key D|K; touch X Y; trigger A, B; collide A, B (two active objects); wait SECONDS");
        continue;
    }
    Engine.Frame(1 / 60f);
    Print();
}

// Each active Text's words, then each active sprite's name and position, with its z angle where
// not 0, its velocity where not zero, and "flipped" where flipX.
void Print()
{
    Console.WriteLine("--");
    foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>())
    {
        Console.WriteLine(text.gameObject.name + ": " + text.text);
    }
    foreach (SpriteRenderer sprite in UnityEngine.Object.FindObjectsOfType<SpriteRenderer>())
    {
        Transform t = sprite.transform;
        Rigidbody2D rg = sprite.gameObject.GetComponent<Rigidbody2D>();
        Console.WriteLine(sprite.gameObject.name + $" ({t.position.x:0.00}, {t.position.y:0.00})"
            + (t.eulerAngles.z != 0 ? $" angle {t.eulerAngles.z:0}" : "")
            + (rg && (rg.velocity.x != 0 || rg.velocity.y != 0) ? $" velocity ({rg.velocity.x:0.00}, {rg.velocity.y:0.00})" : "")
            + (sprite.flipX ? " flipped" : ""));
    }
}
