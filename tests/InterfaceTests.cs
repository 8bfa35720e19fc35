/*
 * Drives the interface components in a Host scene: the ToggleButton pair of the group that
 * Program.BuildToggleGroup makes, a Tooltip and the version label. Pointer handlers are called by
 * hand with an empty PointerEventData. Private serialized fields are filled through SceneFile.Set
 * or read through Host.Field before host.Run activates the root, so each component starts with its
 * wiring in place.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using static SceneFile;

public class InterfaceTests
{
    [Fact]
    public void ToggleButtonsSelectOnClickAndTheGroupKeepsOne()
    {
        using Host host = new Host();
        ToggleGroup group = Program.BuildToggleGroup(host.Root);
        ToggleButton left = Find<ToggleButton>(group, "Left");
        ToggleButton right = Find<ToggleButton>(group, "Right");
        // The label turns red before the first frame, so the later red check shows that unpressing
        // gives back the colour the label had before, not a fixed one.
        Find<Text>(right, "Label").color = Color.red;
        string events = "";
        Host.Field<UnityEvent>(left, "OnToggleDisable").AddListener(() => events += "left off ");
        Host.Field<UnityEvent>(right, "OnToggleEnable").AddListener(() => events += "right on ");
        Host.Field<UnityEvent>(right, "OnToggleDisable").AddListener(() => events += "right off ");
        host.Run();
        // After the first frame the group has left pressed, and its image is black.
        Assert.True(left.Pressed);
        Assert.Equal(Color.black, left.GetComponent<Image>().color);

        // Clicking right moves the selection: left's image turns white, and right's image turns
        // black with a white label.
        right.OnPointerClick(new PointerEventData());
        Assert.Equal((false, true), (left.Pressed, right.Pressed));
        Assert.Equal((Color.white, Color.black, Color.white), (left.GetComponent<Image>().color, right.GetComponent<Image>().color, Find<Text>(right, "Label").color));

        // A second click unpresses right and leaves no button pressed. The events string shows
        // that only right's own enable and disable were raised, and never left's OnToggleDisable
        // when the group unpressed it.
        right.OnPointerClick(new PointerEventData());
        Assert.False(right.Pressed);
        Assert.Equal(Color.red, Find<Text>(right, "Label").color);
        Assert.Equal("right on right off ", events);
    }

    [Fact]
    public void PressedButtonStaysWhenUntogglingIsNotAllowed()
    {
        using Host host = new Host();
        ToggleButton left = Find<ToggleButton>(Program.BuildToggleGroup(host.Root), "Left");
        // Set before host.Run, so the value is in place when the button starts.
        Set(left, "_userCanUntoggle", false);
        host.Run();

        left.Click();
        Assert.True(left.Pressed);
    }

    [Fact]
    public void TooltipShowsWhileThePointerIsOver()
    {
        using Host host = new Host();
        Tooltip tooltip = Add<Tooltip>(host.Root, "Area");
        // The tip is a child of the area and is hidden once the scene runs.
        GameObject tip = Make(tooltip.gameObject, "Tip");
        Set(tooltip, "_tooltip", tip);
        host.Run();
        Assert.False(tip.activeSelf);

        tooltip.OnPointerEnter(new PointerEventData());
        Assert.True(tip.activeSelf);
        tooltip.OnPointerExit(new PointerEventData());
        Assert.False(tip.activeSelf);
    }

    [Fact]
    public void VersionLabelShowsProductIdAndVersion()
    {
        using Host host = new Host();
        SoftwareInformations informations = ScriptableObject.CreateInstance<SoftwareInformations>();
        informations.productID = "ID-7";
        informations.softwareVersion = "2.3";
        UIDVersionSetter setter = Add<UIDVersionSetter>(host.Root, "Version");
        Text label = setter.gameObject.AddComponent<Text>();
        Set(setter, "_softwareInformations", informations);
        Set(setter, "_UIDAndVersion", label);
        host.Run();

        // Worked example: productID "ID-7" and softwareVersion "2.3" are joined as "ID-7 v2.3".
        Assert.Equal("ID-7 v2.3", label.text);
    }
}
