/*
 * Registers with Player one card-button prefab and six scenes by name, each as a builder that
 * Player runs when that prefab or scene is built. Each builder creates its objects and adds the
 * game's controller components. The StartScreen, HighCard and JokerGame roots also get looping
 * music through Root. Buttons are wired by naming a target, one of its methods and an optional
 * string argument as persistent listeners. Private controller fields are filled by reflection
 * through Set, and public ones are set directly. Register must run before the first scene load,
 * because the loader looks scenes up by name.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The prefab and the scenes, built in code as Unity's scene files would set them up. The audio
/// clips are blank placeholders that carry only a name.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        Player.AddPrefab("Prefabs/CardBtn", () =>
        {
            var card = new GameObject("CardBtn");
            var ctrl = card.AddComponent<UICardBtnCtrl>();
            var button = card.AddComponent<Button>();
            button.onClick.AddPersistentListener(ctrl, nameof(UICardBtnCtrl.CurrentClick));
            Set(ctrl, "_image", card.GetComponent<Image>());
            Set(ctrl, "_button", button);
            // Both label texts are named Text, and the screen joins a button's distinct visible
            // child texts, so two equal texts show once.
            Set(ctrl, "_text", new[] { Make("Text", card).AddComponent<Text>(), Make("Text", card).AddComponent<Text>() });
            return card;
        });
        Player.AddScene("StartScreen", () =>
        {
            var root = Root("StartScreen");
            var ctrl = root.AddComponent<UIStartScreenCtrl>();
            var games = Make("Games", root).AddComponent<UIGroupCtrl>();
            // The game choices start hidden and unclickable: with alpha 0 the screen skips the
            // group and its buttons until its CanvasGroup is changed.
            games.GetComponent<CanvasGroup>().alpha = 0;
            games.GetComponent<CanvasGroup>().blocksRaycasts = false;
            var click = new AudioClip { name = "click" };
            foreach (var button in new[]
            {
                Button("Start", root, games, nameof(UIGroupCtrl.Switch)),
                Button("HighCard", games.gameObject, ctrl, nameof(UIBaseCtrl.LoadSceneByName), "HighCard"),
                Button("JokerGame", games.gameObject, ctrl, nameof(UIBaseCtrl.LoadSceneByName), "JokerGame"),
                Button("Quit", root, ctrl, nameof(UIBaseCtrl.QuitGame)),
            })
            {
                // Added after each button's own listener, so a click runs the button's action
                // first and the sound second, both from one Invoke.
                var sfx = button.gameObject.AddComponent<SFXPlayer>();
                sfx.SFXClip = click;
                button.onClick.AddPersistentListener(sfx, nameof(SFXPlayer.PlaySFX));
            }
        });
        Player.AddScene("HighCard", () =>
        {
            var root = Root("HighCard");
            var game = root.AddComponent<HighCard>();
            game.comChipsText = Text("comChipsText", root);
            game.comRT = Area("comRT", root);
            game.infoText = Text("infoText", root);
            game.playerRT = Area("playerRT", root);
            game.playerChipsText = Text("playerChipsText", root);
            game.betText = Text("betText", root);
            // Each button is named after the HighCard method it calls, with no argument.
            foreach (var method in new[] { "Deal", "AddBet", "ReduceBet" }) Button(method, root, game, method);
            Exit(root);
        });
        Player.AddScene("JokerGame", () =>
        {
            var root = Root("JokerGame");
            var game = root.AddComponent<JokerGame>();
            Set(game, "comRT", Area("comRT", root));
            Set(game, "dropRT", Area("dropRT", root));
            Set(game, "infoText", Text("infoText", root));
            Set(game, "infoText2", Text("infoText2", root));
            Set(game, "playerRT", Area("playerRT", root));
            Exit(root);
        });
        // Built without Root, so this menu brings no music track of its own when it is loaded on
        // top of a game.
        Player.AddScene("GameUI", () =>
        {
            var root = new GameObject("GameUI");
            var ctrl = root.AddComponent<UIGameOverCtrl>();
            Button("Replay", root, ctrl, nameof(UIGameOverCtrl.Replay));
            Button("Menu", root, ctrl, nameof(UIBaseCtrl.LoadSceneByName), "StartScreen");
            Button("Quit", root, ctrl, nameof(UIBaseCtrl.QuitGame));
        });
        Player.AddScene("Dealer", () => new GameObject("Dealer").AddComponent<Dealer>());
        Player.AddScene("TestOne", () => new GameObject("TestOne").AddComponent<TestOne>().type = Poker.Type.Spade);
    }

    /// <summary>
    /// A scene's root, with its looping music.
    /// </summary>
    static GameObject Root(string name)
    {
        var root = new GameObject(name);
        // The clip is named after the scene, such as "HighCard bgm".
        root.AddComponent<BGMPlayer>().BGMClip = new AudioClip { name = name + " bgm" };
        return root;
    }

    static GameObject Make(string name, GameObject parent)
    {
        var gameObject = new GameObject(name);
        gameObject.transform.SetParent(parent.transform);
        return gameObject;
    }

    static RectTransform Area(string name, GameObject parent)
    {
        return (RectTransform)Make(name, parent).transform;
    }

    static Text Text(string name, GameObject parent)
    {
        return Make(name, parent).AddComponent<Text>();
    }

    /// <summary>
    /// With a null argument, the target's method is looked up and called with no parameters; with a
    /// string, a method taking one string receives it.
    /// </summary>
    static Button Button(string name, GameObject parent, Object target, string method, string argument = null)
    {
        var button = Make(name, parent).AddComponent<Button>();
        button.onClick.AddPersistentListener(target, method, argument);
        return button;
    }

    static void Exit(GameObject root)
    {
        Button("Exit", root, root.AddComponent<UIExitBtnCtrl>(), nameof(UIExitBtnCtrl.ExitMenu));
    }

    /// <summary>
    /// Sets a serialized private field, as a scene or prefab file does.
    /// </summary>
    static void Set(object target, string field, object value)
    {
        // Only non-public instance fields are searched, so a public field or a wrong name makes
        // GetField return null and SetValue throw.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }
}
