// Drives the mod as the game does: the plug-in's Update runs frame by frame through the stand-in
// engine while the hands and buttons are set as a player would set them.
using System.Linq;
using easyInputs;
using GorillaLocomotion;
using Photon.Pun;
using PublicSecretServiceMenuByRenrotia;
using PublicSecretServiceMenuByRenrotia.Menu;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// xUnit builds a new instance for each test, so the fields below give each test its own tagger,
/// player and plug-in, while Dispose resets the static state that outlives them.
/// </summary>
public class MenuTests : System.IDisposable
{
    static readonly Vector3 LeftHand = new Vector3(-0.3f, 1f, 0.3f), RightHand = new Vector3(0.3f, 1f, 0.3f);
    readonly GorillaTagger tagger = new GameObject("GorillaTagger").AddComponent<GorillaTagger>();
    readonly Player player = new GameObject("Player").AddComponent<Player>();
    readonly GameObject mod = new GameObject("BepInEx_Manager");

    public MenuTests()
    {
        player.leftHandTransform.position = LeftHand;
        player.rightHandTransform.position = RightHand;
        PhotonNetwork.IsConnected = PhotonNetwork.InRoom = true;
        mod.AddComponent<Plugin>();
    }

    public void Dispose()
    {
        // Destroying the plug-in's object takes its Update out of Time.Advance, so a finished
        // test's plug-in cannot act during the next one.
        GameObject.Destroy(mod);
        GameObject.Destroy(MenuLoader.menu);
        GameObject.Destroy(CameraManager.CameraHolder);
        MenuLoader.menu = null;
        // Static menu, toggle and camera fields keep their values across tests, so each goes back
        // to its starting value here.
        MenuLoader.pagekey = 1;
        MenuLoader.PlayerPage = MenuLoader.ServerPage = MenuLoader.OPPage = MenuLoader.ClientPage = MenuLoader.SettingsPage = "1";
        MenuLoader.Menupos = "LHand";
        MenuLoader.CameraMod = MenuLoader.RightHandMenu = ButtonManager.SSButtonHit = false;
        CameraManager.SpawnedCamera = CameraManager.SpawnedCameraHolder = false;
    }

    /// <summary>
    /// One frame, wait seconds after the last: the holding hand's secondary is held when menu is
    /// set, the right controller's buttons as given, and the pressing hand is at touch if given.
    /// </summary>
    void Frame(Vector3? touch = null, bool menu = true, float wait = 0.3f, bool grip = false, bool primary = false, bool secondary = false)
    {
        bool right = MenuLoader.Menupos == "RHand";
        EasyInputs.SetHeld(EasyHand.RightHand, grip, primary, secondary || menu && right);
        EasyInputs.SetHeld(EasyHand.LeftHand, false, false, menu && !right);
        // Both trigger points return to rest every frame, so a touch lasts exactly one frame and
        // the other hand never presses.
        tagger.leftHandTriggerCollider.transform.position = LeftHand;
        tagger.rightHandTriggerCollider.transform.position = RightHand;
        if (touch != null)
        {
            (right ? tagger.leftHandTriggerCollider : tagger.rightHandTriggerCollider).transform.position = touch.Value;
        }
        // With the default 0.3 s between frames, consecutive Press calls fall past the cooldown
        // that a later test measures.
        Time.Advance(wait);
    }

    /// <summary>Touches the button, then lets the next frame rebuild the board.</summary>
    void Press(GameObject button)
    {
        Frame(At(button));
        Frame();
    }

    static Vector3 At(GameObject button) => button.transform.position;
    static Color Colour(GameObject button) => button.GetComponent<Renderer>().material.color;
    static void Near(Vector3 expected, Vector3 actual) => Assert.True((expected - actual).magnitude < 1e-4f, $"{actual} is not at {expected}");

    [Fact]
    public void HoldingSecondaryOpensTheBoardAndLettingGoRemovesIt()
    {
        Frame();
        Near(LeftHand, At(MenuLoader.menu));
        GameObject[] buttons = { MenuLoader.PlayerButton, MenuLoader.ServerButton, MenuLoader.OPButton, MenuLoader.ClientButton, MenuLoader.SettingsButton, MenuLoader.CameraButton, MenuLoader.PageLeftButton, MenuLoader.PageRightButton, MenuLoader.LeaveButton, MenuLoader.JoinButton };
        Assert.All(buttons, button => Assert.Same(MenuLoader.menu.transform, button.transform.parent));
        Transform canvas = MenuLoader.canvasObj.transform;
        Near(LeftHand, canvas.position);
        // The canvas holds one label per labelled button in drawing order: the five categories,
        // then Camera, the only toggle on Player page 1; the arrows, Leave and Join add none.
        Assert.Equal(new[] { "Player", "Server", "OP", "Client", "Settings", "Camera" }, Enumerable.Range(0, canvas.childCount).Select(i => canvas.GetChild(i).GetComponent<Text>().text));

        Frame(menu: false);
        // The canvas reference taken earlier now compares equal to null, because destroying the
        // board destroys its children with it.
        Assert.True(MenuLoader.menu == null && MenuLoader.CameraButton == null && canvas == null);
    }

    [Fact]
    public void TouchingAToggleFlipsItsFlagAndColourInBothRows()
    {
        Frame();
        // Press runs the touching frame and a rebuild, so CameraButton here is the new board's
        // button and its colour follows the flag.
        Press(MenuLoader.CameraButton);
        Assert.True(MenuLoader.CameraMod);
        Assert.Equal(ButtonManager.ButtonClicked, Colour(MenuLoader.CameraButton));
        Press(MenuLoader.CameraButton);
        Assert.False(MenuLoader.CameraMod);
        Assert.Equal(ButtonManager.ButtonNotClicked, Colour(MenuLoader.CameraButton));

        // The Right Hand Menu toggle is drawn only while pagekey is 5, so Settings is touched
        // first.
        Press(MenuLoader.SettingsButton);
        Press(MenuLoader.RightHandMenuButton);
        Assert.True(MenuLoader.RightHandMenu);
        Assert.Equal(ButtonManager.ButtonClicked, Colour(MenuLoader.RightHandMenuButton));
    }

    [Fact]
    public void TouchingACategoryShowsItFromItsFirstPage()
    {
        // Every page starts at "3" so the test can tell that touching one category resets all five
        // pages, not only its own.
        MenuLoader.PlayerPage = MenuLoader.ServerPage = MenuLoader.OPPage = MenuLoader.ClientPage = MenuLoader.SettingsPage = "3";
        Frame();
        Press(MenuLoader.SettingsButton);
        Assert.Equal(5, MenuLoader.pagekey);
        Assert.All(new[] { MenuLoader.PlayerPage, MenuLoader.ServerPage, MenuLoader.OPPage, MenuLoader.ClientPage, MenuLoader.SettingsPage }, page => Assert.Equal("1", page));
        Assert.True(MenuLoader.ButtonSoundButton != null && MenuLoader.RightHandMenuButton != null && MenuLoader.CameraButton == null);
    }

    [Fact]
    public void PageArrowsMoveThePageButNeverBelowOne()
    {
        Frame();
        Press(MenuLoader.PageRightButton);
        Assert.Equal("2", MenuLoader.PlayerPage);
        Assert.True(MenuLoader.CameraButton == null);
        Press(MenuLoader.PageLeftButton);
        Assert.Equal("1", MenuLoader.PlayerPage);
        Assert.True(MenuLoader.CameraButton != null);
        Press(MenuLoader.PageLeftButton);
        Assert.Equal("1", MenuLoader.PlayerPage);
    }

    [Fact]
    public void LeaveDisconnectsAndJoinJoinsARandomRoom()
    {
        Frame();
        Press(MenuLoader.LeaveButton);
        Assert.False(PhotonNetwork.IsConnected || PhotonNetwork.InRoom);
        Press(MenuLoader.JoinButton);
        Assert.True(PhotonNetwork.InRoom);
    }

    [Fact]
    public void ButtonSoundPlaysOnlyWhileOn()
    {
        Frame();
        Press(MenuLoader.SettingsButton);
        Press(MenuLoader.ButtonSoundButton); // still off while this press is taken
        Assert.Equal(-1, tagger.lastSoundIndex);

        // The next press is the first taken with the flag on; the expected vibration is for the
        // right controller, the pressing hand while the menu is held on the left.
        Press(MenuLoader.PlayerButton);
        Assert.Equal((53, 0.15f), (tagger.lastSoundIndex, tagger.lastSoundVolume));
        Assert.Equal((false, 0.2f, 0.3f), (tagger.lastVibrationLeft, tagger.lastVibrationStrength, tagger.lastVibrationDuration));
    }

    [Fact]
    public void CameraFollowsGripPrimaryAndSecondary()
    {
        Frame();
        Press(MenuLoader.CameraButton);
        // CameraMod runs with the board closed, and holding grip places the holder and camera at
        // the right hand.
        Frame(menu: false, grip: true);
        GameObject holder = CameraManager.CameraHolder, camera = CameraManager.CameraObject;
        Near(RightHand, At(holder));
        Near(RightHand, At(camera));
        Assert.Equal(("MainCamera", 120f), (camera.tag, camera.GetComponent<Camera>().fieldOfView));

        player.rightHandTransform.position = new Vector3(0.5f, 1.2f, 0.6f);
        // A 90° turn about y points the hand's forward, (0, 0, 1), along +x, so a camera forward
        // along -x is the opposite way.
        player.rightHandTransform.rotation = Quaternion.Euler(0f, 90f, 0f);
        Frame(menu: false, grip: true);
        Near(player.rightHandTransform.position, At(holder));
        Near(new Vector3(-1f, 0f, 0f), camera.transform.rotation * new Vector3(0f, 0f, 1f)); // faces away from the hand
        Assert.True(CameraManager.CameraHolder == holder && CameraManager.CameraObject == camera);

        Frame(menu: false, primary: true);
        Frame(menu: false, primary: true);
        Frame(menu: false, secondary: true); // only the holder is left: nothing happens
        Assert.True(CameraManager.CameraObject == null && CameraManager.CameraHolder == holder);

        Frame(menu: false, grip: true);
        Assert.True(CameraManager.CameraObject != null && CameraManager.CameraObject.transform.parent == holder.transform);
        Near(new Vector3(-1f, 0f, 0f), CameraManager.CameraObject.transform.rotation * new Vector3(0f, 0f, 1f)); // a new camera in a turned holder too
        Frame(menu: false, secondary: true);
        Assert.True(CameraManager.CameraHolder == null && CameraManager.CameraObject == null);
    }

    [Fact]
    public void RightHandMenuHoldsTheMenuInTheRightHandAndPressesWithTheLeft()
    {
        Frame();
        Press(MenuLoader.SettingsButton);
        Press(MenuLoader.ButtonSoundButton);
        Press(MenuLoader.RightHandMenuButton);
        // Turning on Right Hand Menu moves Menupos, and the rebuild places the board at the right
        // hand.
        Assert.Equal("RHand", MenuLoader.Menupos);
        Near(RightHand, At(MenuLoader.menu));

        // Holding only the left secondary now closes the board, since the left hand no longer
        // holds it.
        EasyInputs.SetHeld(EasyHand.RightHand, false, false, false);
        EasyInputs.SetHeld(EasyHand.LeftHand, false, false, true);
        Time.Advance(0.02f);
        Assert.True(MenuLoader.menu == null);

        Frame();
        // The right trigger point touches the toggle while the right secondary stays held from the
        // frame before; the flag stays on, so the holding hand cannot press.
        tagger.rightHandTriggerCollider.transform.position = At(MenuLoader.RightHandMenuButton);
        Time.Advance(0.3f);
        Assert.True(MenuLoader.RightHandMenu);
        // Pressing with the left hand turns the toggle off and moves the menu back, and the
        // recorded vibration is for the left controller, the one that pressed.
        Press(MenuLoader.RightHandMenuButton);
        Assert.Equal(("LHand", true), (MenuLoader.Menupos, tagger.lastVibrationLeft));
    }

    /// <summary>
    /// The Camera touch starts the cooldown; the Page Right touch 0.2 s later is ignored and the
    /// one 0.3 s later goes through, so the cooldown spans every button and ends between 0.2 and
    /// 0.3 s.
    /// </summary>
    [Fact]
    public void APressBlocksEveryButtonUntilTheCooldownHasPassed()
    {
        Frame();
        Frame(At(MenuLoader.CameraButton));
        Frame(wait: 0.1f);
        Frame(At(MenuLoader.PageRightButton), wait: 0.1f);
        Assert.Equal("1", MenuLoader.PlayerPage);
        Frame(At(MenuLoader.PageRightButton), wait: 0.1f);
        Assert.Equal("2", MenuLoader.PlayerPage);
    }

    [Fact]
    public void APressRedrawsTheBoardAndNoOtherButtonFiresThatFrame()
    {
        Frame();
        GameObject board = MenuLoader.menu;
        Vector3 server = At(MenuLoader.ServerButton), op = At(MenuLoader.OPButton);
        // Server, which DrawButtons draws before OP, takes the press; by the end of the frame the
        // old board is destroyed and a new one is in place.
        Frame(new Vector3((server.x + op.x) / 2f, (server.y + op.y) / 2f, (server.z + op.z) / 2f)); // within reach of both
        Assert.Equal(2, MenuLoader.pagekey);
        Assert.True(board == null && MenuLoader.menu != null);
    }

    [Fact]
    public void OnlyAHandWithinReachOfAnOpenBoardPresses()
    {
        Frame();
        Vector3 button = At(MenuLoader.CameraButton);
        // A hand 0.011 beyond the face is out of reach, while 0.009 beyond presses further down,
        // so the reach lies between the two.
        Frame(button + new Vector3(0.0045f + 0.011f, 0f, 0f)); // the button's face is 0.0045 from its centre
        // Even at the button's centre nothing presses once the board is closed.
        Frame(button, menu: false);
        Assert.False(MenuLoader.CameraMod);

        Frame();
        Frame(button + new Vector3(0.0045f + 0.009f, 0f, 0f));
        Assert.True(MenuLoader.CameraMod);
    }
}
