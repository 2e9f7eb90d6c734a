/*
 * The example host: plays the part of the game that loads the mod, since no game runs here. It
 * builds the stand-in world, adds the plug-in as the loader would, runs one frame for each line of
 * standard input and prints what the player would see. README.md lists the words a line may hold.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using BepInEx;
using easyInputs;
using GorillaLocomotion;
using Photon.Pun;
using PublicSecretServiceMenuByRenrotia;
using PublicSecretServiceMenuByRenrotia.Menu;
using UnityEngine;
using UnityEngine.UI;

// Each constructor sets its class's static Instance, which the menu code reads for the hands and
// for sound, so both objects must exist before the first frame runs.
GorillaTagger tagger = new GameObject("GorillaTagger").AddComponent<GorillaTagger>();
Player player = new GameObject("Player").AddComponent<Player>();
player.leftHandTransform.position = tagger.leftHandTriggerCollider.transform.position = new Vector3(-0.3f, 1f, 0.3f);
player.rightHandTransform.position = tagger.rightHandTriggerCollider.transform.position = new Vector3(0.3f, 1f, 0.3f);
PhotonNetwork.IsConnected = PhotonNetwork.InRoom = true;

BepInPlugin info = typeof(Plugin).GetCustomAttribute<BepInPlugin>();
Console.WriteLine($"Loading [{info.Name} {info.Version}]");
new GameObject("BepInEx_Manager").AddComponent<Plugin>();

string line;
while ((line = Console.ReadLine()) != null)
{
    // A null separator splits on any whitespace and RemoveEmptyEntries drops the gaps, so an empty
    // line gives no words yet still runs a frame with nothing held.
    string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
    // Nothing carries over between lines: the board stays open only while each line says "menu".
    bool menu = false, grip = false, primary = false, secondary = false;
    float delta = 1f / 60f;
    GameObject touched = null;
    for (int i = 0; i < words.Length; i++)
    {
        switch (words[i])
        {
            case "menu": menu = true; break;
            case "grip": grip = true; break;
            case "primary": primary = true; break;
            case "secondary": secondary = true; break;
            case "wait":
                // Number moves i past the word it read, even one that fails to parse, so "wait x
                // menu" reports the error and still holds menu.
                if (Number(words, ref i, out float seconds)) delta = seconds;
                else Console.WriteLine("wait takes a number of seconds");
                break;
            case "move":
                // The reads stop at the first failure, so "move 1 a 2" consumes 1 and a and then
                // reports 2 as an unknown word.
                if (Number(words, ref i, out float x) && Number(words, ref i, out float y) && Number(words, ref i, out float z))
                    player.rightHandTransform.position = tagger.rightHandTriggerCollider.transform.position = new Vector3(x, y, z);
                else Console.WriteLine("move takes three numbers");
                break;
            case "touch":
                string name = i + 1 < words.Length ? words[++i] : "";
                // Any public static MenuLoader field holding a live object with a BoxCollider
                // counts, so "touch CameraButton" works while "touch menu" is refused because Draw
                // removes the board's collider.
                if (typeof(MenuLoader).GetField(name)?.GetValue(null) is GameObject button && button != null && button.GetComponent<BoxCollider>() != null) touched = button;
                else Console.WriteLine($"no button {name} on the board");
                break;
            default: Console.WriteLine($"unknown word: {words[i]}"); break;
        }
    }

    // The holding hand is read before the frame, so a frame that switches hands changes which
    // secondary "menu" holds only from the next line on.
    bool rightHolds = MenuLoader.Menupos == "RHand";
    EasyInputs.SetHeld(EasyHand.RightHand, grip, primary, secondary || menu && rightHolds);
    EasyInputs.SetHeld(EasyHand.LeftHand, false, false, menu && !rightHolds);
    Transform pressing = (rightHolds ? tagger.leftHandTriggerCollider : tagger.rightHandTriggerCollider).transform;
    // The pressing trigger point sits on the button's centre for this frame only and is put back
    // after it, so a touch never lasts into the next line.
    Vector3 rest = pressing.position;
    if (touched != null) pressing.position = touched.transform.position;
    Time.Advance(delta);
    pressing.position = rest;

    Transform canvas = MenuLoader.menu == null ? null : MenuLoader.canvasObj.transform;
    string board = canvas == null ? "closed" : "open [" + string.Join(", ", Enumerable.Range(0, canvas.childCount).Select(k => canvas.GetChild(k).GetComponent<Text>().text)) + "]";
    string sound = tagger.lastSoundIndex < 0 ? "none" : FormattableString.Invariant($"{tagger.lastSoundIndex} at {tagger.lastSoundVolume}");
    string vibration = tagger.lastVibrationDuration == 0f ? "none" : FormattableString.Invariant($"{(tagger.lastVibrationLeft ? "left" : "right")} {tagger.lastVibrationStrength} for {tagger.lastVibrationDuration} s");
    Console.WriteLine(FormattableString.Invariant($"t={Time.time:0.000} menu {board} | pagekey {MenuLoader.pagekey} page {MenuLoader.CurrentPage()}") +
        $" | Camera {On(MenuLoader.CameraMod)}, Button Sound {On(ButtonManager.SSButtonHit)}, Right Hand Menu {On(MenuLoader.RightHandMenu)}, Menupos {MenuLoader.Menupos}" +
        $" | {(PhotonNetwork.IsConnected ? "connected" : "disconnected")}, {(PhotonNetwork.InRoom ? "in a room" : "in no room")}" +
        $" | holder {Where(CameraManager.CameraHolder)}, camera {Where(CameraManager.CameraObject)} | sound {sound}, vibration {vibration}");
}

// On false, i is unchanged when no word is left but already past a word that does not parse; value
// is then 0.
static bool Number(string[] words, ref int i, out float value)
{
    value = 0f;
    return i + 1 < words.Length && float.TryParse(words[++i], NumberStyles.Float, CultureInfo.InvariantCulture, out value);
}

static string On(bool flag) => flag ? "on" : "off";

static string Where(GameObject obj) => obj == null ? "none" : "at " + obj.transform.position;
