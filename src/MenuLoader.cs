/*
 * Holds the menu and runs it once a frame. While the holding hand's secondary button is held, the
 * board is built at that hand (Draw), follows it, and every button on it is drawn and checked for
 * presses through ButtonManager; letting go destroys the board. Each button keeps its own field
 * here, passed by ref, so the buttons of a destroyed board are rebuilt on the next call.
 */
using easyInputs;
using GorillaLocomotion;
using System;
using UnityEngine;

namespace PublicSecretServiceMenuByRenrotia.Menu
{
    public class MenuLoader
    {
        public static GameObject menu;
        public static GameObject canvasObj;
        public static Material BackColorMat = new Material(Shader.Find("Standard")) { color = new Color(0.05f, 0.05f, 0.12f, 1f) };
        /// <summary>
        /// The hand that holds the menu: "RHand" holds it in the right hand, any other value in the
        /// left; ButtonManager presses with the other hand.
        /// </summary>
        public static string Menupos = "LHand";

        /// <summary>The category shown: 1 Player, 2 Server, 3 OP, 4 Client, 5 Settings.</summary>
        public static int pagekey = 1;
        public static string PlayerPage = "1";
        public static string ServerPage = "1";
        public static string OPPage = "1";
        public static string ClientPage = "1";
        public static string SettingsPage = "1";

        // toggles
        public static bool CameraMod;
        public static bool RightHandMenu;

        // buttons
        public static GameObject PlayerButton;
        public static GameObject ServerButton;
        public static GameObject OPButton;
        public static GameObject ClientButton;
        public static GameObject SettingsButton;
        public static GameObject CameraButton;
        public static GameObject ButtonSoundButton;
        public static GameObject RightHandMenuButton;
        public static GameObject PageLeftButton;
        public static GameObject PageRightButton;
        public static GameObject LeaveButton;
        public static GameObject JoinButton;

        /// <summary>
        /// The board's size. The canvas undoes it, so labels are placed in world units from the
        /// board's centre while buttons are placed in the board's own units.
        /// </summary>
        static readonly Vector3 BoardScale = new Vector3(0.1f, 0.27f, 0.4f);
        /// <summary>Toggle lines that fit down the board, 0.13 apart from z 0.4.</summary>
        const int LinesPerPage = 7;

        static MenuLoader()
        {
            ButtonManager.ButtonClicked = new Color(0.6f, 0.1f, 0.1f, 1f);
            ButtonManager.ButtonNotClicked = new Color(0.25f, 0.25f, 0.3f, 1f);
        }

        /// <summary>Called once a frame by the plug-in.</summary>
        public static void LoadMenu()
        {
            if (CameraMod)
            {
                CameraManager.LoadCameraMod(); // runs whether the menu is open or not
            }

            if (EasyInputs.GetSecondaryButtonDown(Menupos == "RHand" ? EasyHand.RightHand : EasyHand.LeftHand))
            {
                if (menu == null)
                {
                    Draw();
                }
                HoldAtHand();
                DrawButtons();
            }
            else if (menu != null)
            {
                GameObject.Destroy(menu);
                menu = null;
            }
        }

        /// <summary>
        /// Builds the board and its canvas at the holding hand; the buttons are built on their next
        /// draw.
        /// </summary>
        public static void Draw()
        {
            menu = GameObject.CreatePrimitive(PrimitiveType.Cube);
            UnityEngine.Object.Destroy(menu.GetComponent<BoxCollider>());
            menu.GetComponent<Renderer>().material = BackColorMat;
            menu.transform.localScale = BoardScale;
            HoldAtHand();

            canvasObj = new GameObject("Canvas");
            canvasObj.AddComponent<Canvas>().renderMode = RenderMode.WorldSpace;
            canvasObj.transform.parent = menu.transform;
            canvasObj.transform.localPosition = Vector3.zero;
            canvasObj.transform.localRotation = Quaternion.identity;
            canvasObj.transform.localScale = new Vector3(1f / BoardScale.x, 1f / BoardScale.y, 1f / BoardScale.z);
        }

        /// <summary>The page string of the category shown.</summary>
        public static ref string CurrentPage()
        {
            switch (pagekey)
            {
                case 2: return ref ServerPage;
                case 3: return ref OPPage;
                case 4: return ref ClientPage;
                case 5: return ref SettingsPage;
                default: return ref PlayerPage;
            }
        }

        static void HoldAtHand()
        {
            Transform hand = Menupos == "RHand" ? Player.Instance.rightHandTransform : Player.Instance.leftHandTransform;
            menu.transform.position = hand.position;
            menu.transform.rotation = hand.rotation;
        }

        static void DrawButtons()
        {
            DrawCategory(ref PlayerButton, 0, "Player");
            DrawCategory(ref ServerButton, 1, "Server");
            DrawCategory(ref OPButton, 2, "OP");
            DrawCategory(ref ClientButton, 3, "Client");
            DrawCategory(ref SettingsButton, 4, "Settings");

            // Server, OP and Client hold no toggles yet.
            if (pagekey == 1)
            {
                DrawToggle(ref CameraButton, 1, PlayerPage, 0, "Camera", ref CameraMod);
            }
            else if (pagekey == 5)
            {
                DrawToggle(ref ButtonSoundButton, 1, SettingsPage, 0, "Button Sound", ref ButtonManager.SSButtonHit);
                bool wasRightHandMenu = RightHandMenu;
                DrawToggle(ref RightHandMenuButton, 2, SettingsPage, 0, "Right Hand Menu", ref RightHandMenu);
                if (RightHandMenu != wasRightHandMenu)
                {
                    Menupos = RightHandMenu ? "RHand" : "LHand";
                }
            }

            ref string page = ref CurrentPage();
            int number = int.Parse(page);
            ButtonManager.DrawModPageButton(ref PageLeftButton, "L", ref page, Math.Max(number - 1, 1).ToString());
            ButtonManager.DrawModPageButton(ref PageRightButton, "R", ref page, (number + 1).ToString());
            ButtonManager.DrawQuickLeaveButton(ref LeaveButton);
            ButtonManager.DrawQuickJoinButton(ref JoinButton);
        }

        static float LineZ(int line) => 0.4f - 0.13f * line;

        static void DrawCategory(ref GameObject button, int index, string text)
        {
            ButtonManager.DrawPageButton(ref button, LineZ(index) * BoardScale.z, LineZ(index), text, index + 1);
        }

        /// <summary>Draws the toggle only on its page: line n of a category is on page n / LinesPerPage + 1.</summary>
        static void DrawToggle(ref GameObject button, int row, string page, int line, string text, ref bool flag)
        {
            if (page == (line / LinesPerPage + 1).ToString())
            {
                float z = LineZ(line % LinesPerPage);
                ButtonManager.DrawModButton(ref button, row, z * BoardScale.z, z, text, ref flag, line);
            }
        }
    }
}
