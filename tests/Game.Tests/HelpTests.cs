/*
 * Drives three text components through SendMessage, all in the same frame, so each assert reads
 * their states at the same moment. HelpManager shows a chosen message with '|' turned into a line
 * break, then slides out and back. AnimatedText types one of its strings a few letters at a time.
 * ScollText appends lines and drops them as time passes.
 */
using UnityEngine;
using Xunit;

public class HelpTests : Scene
{
    [Fact]
    public void HelpTextsShowTypeAndScrollTheirMessages()
    {
        GameObject help = new GameObject("HelpManager");
        // The messages are assigned while the object is inactive, so they are in place when the
        // manager becomes active.
        help.active = false;
        GUIText helpText = help.AddComponent<GUIText>();
        help.AddComponent<HelpManager>().messages = new[] { "Hit", "Jump", "Use the|stone" };
        help.active = true;
        AnimatedText typed = Add<GUIText>("HelpText").gameObject.AddComponent<AnimatedText>();
        typed.tx = new[] { "Hello", "Stones" };
        GUIText scroll = Add<GUIText>("Scroll");
        scroll.gameObject.AddComponent<ScollText>();

        Host.Run(1f);
        // With x = 2, the shown text is the third message, with its '|' replaced by a newline.
        help.SendMessage("ShowText", new Vector2(2, 10));
        typed.SendMessage("ShowText", 1);
        scroll.SendMessage("DisplayMessage", "Bridge down");
        Assert.Equal("Use the\nstone", helpText.text);
        Host.Run(0.13f);
        Assert.Equal("St", typed.guiText.text);
        Host.Run(0.9f);
        Assert.Equal(0.1f, help.transform.position.y, 3);
        Assert.Equal("Stones", typed.guiText.text);

        help.SendMessage("HideText");
        Host.Run(1f);
        Assert.Equal(0f, help.transform.position.y, 3);
        help.SendMessage("ShowText", new Vector2(2, 10));
        // After HideText, a new ShowText starts from an empty text instead of the old message.
        Assert.Equal(string.Empty, helpText.text);

        Assert.StartsWith("Valod, pupul utes.", scroll.text);
        Assert.EndsWith("\nBridge down\n", scroll.text);
        Host.Run(2.5f);
        Assert.Equal("Bridge down\n", scroll.text);
        Host.Run(1f);
        Assert.Equal(string.Empty, scroll.text);
    }
}
